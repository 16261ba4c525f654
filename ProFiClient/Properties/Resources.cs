/*
 * Serves the tool strip's images as 16×16 bitmaps through static properties that share one getter.
 */
using System.Drawing;

namespace calvoDor.ProFi.Properties
{
    /// <summary>
    /// Images of the result tool strip; the pictures are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Every read creates a new bitmap, so no two callers share an instance and each may
        /// dispose its own.
        /// </summary>
        private static Bitmap Blank { get { return new Bitmap(16, 16); } }

        internal static Bitmap filtr { get { return Blank; } }
        internal static Bitmap filter_off { get { return Blank; } }
        internal static Bitmap select1 { get { return Blank; } }
        internal static Bitmap select2 { get { return Blank; } }
        internal static Bitmap deselect { get { return Blank; } }
        internal static Bitmap excel { get { return Blank; } }
        internal static Bitmap butSearch_Image { get { return Blank; } }
    }
}
