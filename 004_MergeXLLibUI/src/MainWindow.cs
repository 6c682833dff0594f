using System;
using System.Collections.Generic;

namespace MergeXLLib.UI
{
    /// <summary>
    /// Presenter of the main window.
    /// </summary>
    public class MainWindow : IMainWindow
    {
        public enum SaveChangesResponse { Save, DontSave, Cancel }

        public enum StatusIcon { Info, Warning, Error }

        private IMainWindowView view;

        public MainWindow(IMainWindowView view) { this.view = view; }

        public string AppName { get; set; }
        public string AppFilePath { get; set; }
        public void NewApp() { throw new NotImplementedException(); }
        public void OpenApp(string filePath = null) { throw new NotImplementedException(); }
        public bool SaveApp(bool saveAs = false) { throw new NotImplementedException(); }
        public bool CloseApp() { throw new NotImplementedException(); }
        public void SelectWorkbook(WorkbookVertex wbVertex) { throw new NotImplementedException(); }
        public WorkbookVertex AddWorkbook(bool isConsolidated, bool forceTopLevel = false) { throw new NotImplementedException(); }
        public bool RemoveWorkbook(WorkbookVertex wbVertex = null, bool onlyChildren = false) { throw new NotImplementedException(); }
        public void ViewWorkbook(string filePath = null) { throw new NotImplementedException(); }
        public void ChangeWorkbookProperties(WorkbookVertex wbVertex = null) { throw new NotImplementedException(); }
        public IEnumerable<WorkbookVertex> AddExistingFiles(IEnumerable<string> filePaths = null) { throw new NotImplementedException(); }
        public bool MoveWorkbook(WorkbookVertex wbVertex, WorkbookVertex wbNewParent) { throw new NotImplementedException(); }
        public WorkbookStatus GetWorkbookStatus(WorkbookVertex wbVertex) { throw new NotImplementedException(); }
        public void Merge() { throw new NotImplementedException(); }
        public void CancelMerge() { throw new NotImplementedException(); }
        public void Verify(IEnumerable<WorkbookVertex> workbooks = null) { throw new NotImplementedException(); }
        public void CancelVerify() { throw new NotImplementedException(); }
        public void EditBlueprint() { throw new NotImplementedException(); }
        public void ChangeBlueprintLocation() { throw new NotImplementedException(); }
        public void EditCrossSections() { throw new NotImplementedException(); }
        public void InputFromFile() { throw new NotImplementedException(); }
        public void ConformWorkbooks(IEnumerable<WorkbookVertex> workbooks = null) { throw new NotImplementedException(); }
        public void WaitForTasks() { throw new NotImplementedException(); }
    }
}
