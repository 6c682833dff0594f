/*
 * Process-wide static state shared by the windows: the loaded application, its unsaved-changes
 * flag, the workbook writer and the optional main window.
 */
namespace MergeXLLib.UI
{
    // Static state of the app
    public static class Cube
    {
        public static Application App
        {
            get;
            set;
        }

        public static bool IsAppDirty
        {
            get;
            set;
        }

        public static IWorkbookWriter Writer
        {
            get;
            set;
        }

        public static IMainWindow MainWindow
        {
            get;
            set;
        }
    }
}
