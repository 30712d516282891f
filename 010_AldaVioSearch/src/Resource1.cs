namespace AldaVio.Search
{
    /// <summary>The plug-in's images.</summary>
    internal static class Resource1
    {
        /// <summary>The panel's image: a blank placeholder.</summary>
        internal static System.Drawing.Bitmap Find_24x24 => new System.Drawing.Bitmap(24, 24);
    }
}
