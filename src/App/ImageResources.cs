/*
 * Supplies the plug-in's 16 by 16 images. Each property read creates a new transparent bitmap, so
 * every caller gets its own Bitmap object.
 */
using System.Drawing;

namespace App
{
    /// <summary>
    /// The plug-in's 16 by 16 images, blank placeholders.
    /// </summary>
    static class ImageResources
    {
        static Bitmap Blank() {
            return new Bitmap(16, 16);
        }

        public static Bitmap Refresh_grey_16x => Blank();
        public static Bitmap Edit_grey_16x => Blank();
        public static Bitmap Settings_16x => Blank();
        public static Bitmap DatabaseOffline_16x => Blank();
        public static Bitmap StatusOK_16x => Blank();
        public static Bitmap StatusUpdate_16x => Blank();
        public static Bitmap StatusHelp_16x => Blank();
    }
}
