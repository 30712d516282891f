namespace AldaVio.Rules.Events.Properties
{
    /// <summary>The plug-in's images.</summary>
    internal static class Resources
    {
        /// <summary>The rules toggle's glyph: a blank placeholder.</summary>
        internal static System.Drawing.Bitmap Run_Rules_Now => new System.Drawing.Bitmap(16, 16);
    }
}
