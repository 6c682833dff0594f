/*
 * Declares the cross-section operations: adding, selecting, deleting, calculating and viewing
 * sections, setting their sheet rows, columns and workbooks, and WaitForTasks for background work.
 */
using System.Collections.Generic;

namespace MergeXLLib.UI
{
  /// <summary>
  /// User interface functionality.
  /// </summary>
  public interface ICrossSectionWindow
  {
    CrossSection AddNew();
    void Select(CrossSection section = null);
    void Delete();
    void Calculate();
    void View();
    void UpdateDetails();
    void SetRows(string sheetName, IEnumerable<int> rows);
    void SetColumns(string sheetName, IEnumerable<int> columns);
    void SetWorkbooks(IEnumerable<WorkbookVertex> workbooks);

    /// <summary>
    /// Wait for background tasks.
    /// </summary>
    void WaitForTasks();
  }
}
