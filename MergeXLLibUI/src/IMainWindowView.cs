/*
 * Declares the contract a main window view must fulfil, extending the error display of
 * IDisplayErrorView. It covers prompts and messages, file and path dialogs, a recent-files list, a
 * tree and list of WorkbookVertex items, asynchronous progress reporting and opening several
 * editors.
 */
namespace MergeXLLib.UI
{
    using System;
    using System.Collections.Generic;

    public interface IMainWindowView: IDisplayErrorView
    {
        MainWindow.SaveChangesResponse AskSaveChanges(String appName);
        void SetStatus(MainWindow.StatusIcon icon, String format, params Object[] args);
        void SetTitle(String title);
        /// <summary>
        /// The chosen path is returned through the out parameter alongside the Boolean result.
        /// </summary>
        Boolean GetAppFilePath(String appName, out String filePath);
        Boolean BrowseForApp(out String filePath);
        Boolean ConfirmDelete(WorkbookVertex wbVertex, Boolean onlyChildren);
        String GetNewWorkbookPath();
        Boolean UpdateWorkbookProperties(WorkbookVertex wbVertex);
        IEnumerable<String> GetExistingWorkbookPaths();
        /// <summary>
        /// The nullable result gives callers three possible outcomes: true, false or null.
        /// </summary>
        Nullable<Boolean> MakeExistingPathsRelative();
        void AddRecentFile(String filePath);
        void RemoveRecentFile(String filePath);
        void ClearTree();
        void ClearList();
        /// <summary>
        /// wbParent defaults to null, so omitting it passes no parent.
        /// </summary>
        void AddToTree(WorkbookVertex wbVertex, WorkbookVertex wbParent = null);
        void RemoveFromTree(WorkbookVertex wbVertex);
        void SelectInTree(WorkbookVertex wbVertex);
        void MoveInTree(WorkbookVertex wbVertex, WorkbookVertex wbNewParent);
        void LoadTree(IEnumerable<WorkbookVertex> rootWorkbooks);
        void RefreshTree();
        void LoadList(WorkbookVertex wbVertex);
        void RefreshList();
        /// <summary>
        /// The progress callback is handed back through the out parameter; the cancel action and
        /// progress maximum are optional and default to null.
        /// </summary>
        void BeginAsync(out Action<Object> progressAction, Action cancelAction = null, Int32? progressMaximum = null);
        void EndAsync();
        void InvokeOnThread(Action action);
        void ShowVerifyErrors(IDictionary<String, IEnumerable<VerifyError>> errors);
        void ShowCrossSectionEditor();
        Boolean GetBlueprintPath(out String blueprintPath);
        void ShowBlueprintEditor();
        void ShowInputFromFile();
        void ShowMessage(String format, params Object[] args);
    }
}
