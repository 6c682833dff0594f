using System;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using NLog;
using MergeXLLib.Excel;

namespace MergeXLLib.UI {
    using Excel = Microsoft.Office.Interop.Excel;

    public class MacroMaintenanceWindow : IMacroMaintenanceWindow {

        private Excel.Application excelApp;

        public string MacroName {
            get { return "Macro1"; }
        }

        public Excel.Application ExcelApp {
            get {
                return excelApp;
            }
            set {
                excelApp = value;
            }
        }

        private Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reference to the MVP UI view.
        /// </summary>
        private IMacroMaintenanceWindowView view = null;

        private CancellationTokenSource macroTokenSource = null;
        private CancellationToken macroToken = CancellationToken.None;
        private TempFileCollection tempFiles = null;
        private string macroWorkbookPath = null;
        private string startSheet = null;

        public MacroMaintenanceWindow(IMacroMaintenanceWindowView view) {
            this.view = view;
        }

        public void EditTemplateWorkbook() {
            logger.Trace("EditTemplateWorkbook");
            // Needs both a template path and at least one blueprint.
            if (string.IsNullOrEmpty(Cube.App.TemplateWorkbookPath) || !Cube.App.HasBlueprints) {
                view.DisplayError("A blueprint is required for macro maintenance");
                return;
            }
            var workbook = ExcelApp.Workbooks.Open(Cube.App.TemplateWorkbookPath.ToCanonicalPath());
            tempFiles = new TempFileCollection();
            // The .xlsm extension matches the macro-enabled format used for the save.
            macroWorkbookPath = tempFiles.AddExtension("xlsm");
            workbook.SaveAs(macroWorkbookPath, Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled);
            // Closed here, so the copy opened for editing below is not locked.
            workbook.Close(false);
            // Records the starting sheet before the user opens the copy to edit its macro.
            startSheet = Maintenance.GetActiveSheet(ExcelApp, macroWorkbookPath);
            System.Diagnostics.Process.Start(macroWorkbookPath);
        }

        public void MacroMaintenance() {
            logger.Trace("MacroMaintenance");
            // EditTemplateWorkbook must run first, because it sets both values.
            if (string.IsNullOrEmpty(macroWorkbookPath) || string.IsNullOrEmpty(startSheet)) {
                view.DisplayError("You must edit the blueprint workbook before running maintenance");
                return;
            }

            // Create a CancellationTokenSource and its token for this operation so the 
            // view can cancel it.
            macroTokenSource = new CancellationTokenSource();
            macroToken = macroTokenSource.Token;
            // Holds the distinct workbook paths, with the template added last and not
            // deduplicated. The count sets the progress total.
            var workbookPaths = Cube.App.Workbooks.Select(wb => wb.WorkbookPath).Distinct().Concat(new string[] { Cube.App.TemplateWorkbookPath }).ToArray();

            // Use the view interface to periodically report execution progress.
            Action<object> progressAction;
            view.BeginMaintenance(out progressAction, workbookPaths.Length);

            // The token only stops a task that has not started yet. Stopping during the run is up
            // to RunMacrosAndWrite.
            var macroTask = new Task(() => {
                Maintenance.RunMacrosAndWrite(ExcelApp, MacroName, macroWorkbookPath, startSheet, workbookPaths, macroToken, new MergeXLLib.Progress<object>(progressAction));
                Cube.App.RefreshColumnAndRowNames();
            }, macroToken);
            // Runs on the synchronization context current here, so MacroMaintenance must be called
            // from the UI thread.
            macroTask.ContinueWith((task) => {
                view.EndMaintenance(macroToken.IsCancellationRequested || task.Exception != null);  // Notify the view that maintenance has completed on the main thread.
                if (task.Exception != null) {
                    logger.ErrorException("MacroMaintenance", task.Exception);
                    view.DisplayError(task.Exception);
                }

                // The temporary macro workbook is deleted once the run ends, whether it succeeded,
                // failed or was cancelled, so the next run needs the template edited again.
                if (tempFiles != null) {
                    tempFiles.Delete();
                    tempFiles = null;
                }
                macroWorkbookPath = null;
                startSheet = null;
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Start the maintenance task.
            macroTask.Start();
        }

        public void CancelMacroMaintenance() {
            logger.Trace("CancelMacroMaintenance");
            // Request cancellation of the async task.
            if (macroTokenSource != null) {
                macroTokenSource.Cancel();
            }
        }
    }
}
