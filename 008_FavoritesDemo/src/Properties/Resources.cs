namespace FavoritesDemo.Properties
{
    /// <summary>The plug-in's images.</summary>
    internal static class Resources
    {
        /// <summary>The panel's and menu item's image: a blank placeholder.</summary>
        internal static System.Drawing.Bitmap asterisk => new System.Drawing.Bitmap(16, 16);
    }
}
