using System.Collections.Generic;

namespace MergeXLLib.UI
{
  /// <summary>
  /// User interface functionality.  Exposed to both the GUI and testing
  /// projects.
  /// </summary>
  public interface IMainWindow
  {
    string AppName { get; set; }
    string AppFilePath { get; set; }

    #region Application Management

    void NewApp();
    /// <summary>
    /// filePath defaults to null; a path that does not exist is reported as an error.
    /// </summary>
    void OpenApp(string filePath = null);
    bool SaveApp(bool saveAs = false);
    bool CloseApp();

    #endregion

    #region Workbook Management

    void SelectWorkbook(WorkbookVertex wbVertex);
    /// <summary>
    /// Returns null when the workbook is rejected, such as a non-consolidated workbook at the top
    /// level. Without forceTopLevel the new workbook goes under the selected one.
    /// </summary>
    WorkbookVertex AddWorkbook(bool isConsolidated, bool forceTopLevel = false);
    /// <summary>
    /// Returns true once deletion is confirmed.
    /// </summary>
    bool RemoveWorkbook(WorkbookVertex wbVertex = null, bool onlyChildren = false);
    void ViewWorkbook(string filePath = null);
    void ChangeWorkbookProperties(WorkbookVertex wbVertex = null);
    IEnumerable<WorkbookVertex> AddExistingFiles(IEnumerable<string> filePaths = null);
    /// <summary>
    /// A null wbNewParent makes wbVertex a top-level workbook; a workbook that loses a source
    /// becomes Outdated until the next merge.
    /// </summary>
    bool MoveWorkbook(WorkbookVertex wbVertex, WorkbookVertex wbNewParent);
    WorkbookStatus GetWorkbookStatus(WorkbookVertex wbVertex);

    #endregion

    #region Merge Commands

    /// <summary>
    /// Runs in the background; call WaitForTasks before reading results or statuses.
    /// </summary>
    void Merge();
    void CancelMerge();
    /// <summary>
    /// Accepts an empty sequence as well as null.
    /// </summary>
    void Verify(IEnumerable<WorkbookVertex> workbooks = null);
    void CancelVerify();

    #endregion

    #region Blueprints Tab

    void EditBlueprint();
    void ChangeBlueprintLocation();

    #endregion

    #region Cross-Sections Tab

    void EditCrossSections();

    #endregion

    #region User Input

    void InputFromFile();

    /// <summary>
    /// Conform the current collection of loaded workbooks to their blueprints.
    /// </summary>
    /// <param name="workbooks"> [optional] Workbooks to conform. </param>
    void ConformWorkbooks(IEnumerable<WorkbookVertex> workbooks = null);

    #endregion

    #region Tasks

    /// <summary>
    /// Wait for background tasks.
    /// </summary>
    void WaitForTasks();

    #endregion
  }
}
