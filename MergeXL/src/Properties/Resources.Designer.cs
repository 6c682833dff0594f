using System.Drawing;
using System.Resources;

namespace MergeXL.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx, as Visual Studio writes it.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("MergeXL.Properties.Resources", typeof(Resources).Assembly));

        internal static Bitmap add => (Bitmap)ResourceManager.GetObject("add");
        internal static Bitmap cancel => (Bitmap)ResourceManager.GetObject("cancel");
        internal static Bitmap clear => (Bitmap)ResourceManager.GetObject("clear");
        internal static Bitmap close => (Bitmap)ResourceManager.GetObject("close");
        internal static Bitmap copy => (Bitmap)ResourceManager.GetObject("copy");
        internal static Bitmap dont_save => (Bitmap)ResourceManager.GetObject("dont_save");
        internal static Bitmap excel_spreadsheet => (Bitmap)ResourceManager.GetObject("excel_spreadsheet");
        internal static Bitmap paste => (Bitmap)ResourceManager.GetObject("paste");
        internal static Bitmap save => (Bitmap)ResourceManager.GetObject("save");
        internal static Bitmap shift_cells => (Bitmap)ResourceManager.GetObject("shift_cells");
        internal static Bitmap shift_down => (Bitmap)ResourceManager.GetObject("shift_down");
        internal static Bitmap shift_left => (Bitmap)ResourceManager.GetObject("shift_left");
        internal static Bitmap shift_right => (Bitmap)ResourceManager.GetObject("shift_right");
        internal static Bitmap shift_up => (Bitmap)ResourceManager.GetObject("shift_up");
    }
}
