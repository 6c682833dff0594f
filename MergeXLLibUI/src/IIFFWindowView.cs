using System;
using System.Collections.Generic;

namespace MergeXLLib.UI
{
  /// <summary>
  /// Input-from-file view; errors go through the inherited DisplayError overloads.
  /// </summary>
  public interface IIFFWindowView : IDisplayErrorView
  {
    /// <summary>
    /// The view, not the caller, supplies the progress callback, through the out parameter.
    /// </summary>
    void BeginIFF(out Action<object> progressAction, int? progressMaximum = null);
    /// <summary>
    /// Called once when input finishes, with total and skipped item counts.
    /// </summary>
    void EndIFF(int numTotalItems, int numSkippedItems, string suspenseFilePath);

    /// <summary>
    /// Edit the whole row map, including only the types of rows given in the parameter.
    /// </summary>
    /// <param name="blueprintRows"> Blueprint row indexes that should be placed in the user control. </param>
    /// <param name="existingRowMap"> Existing row map from header names to blueprint row names. </param>
    /// <param name="newRowMap"> New row map that includes user changes. </param>
    /// <returns> True if changes were made, false if cancelled. </returns>
    bool UpdateRowMap(IEnumerable<int> blueprintRows, IDictionary<string, IList<int>> existingRowMap,
      out IDictionary<string, IList<int>> newRowMap);

    /// <summary>
    /// Edit the whole column map.
    /// </summary>
    /// <param name="dataColumnCount"> Number of columns of data in the spreadsheet. </param>
    /// <param name="blueprintColumns"> Blueprint column names. </param>
    /// <param name="existingColumnMap"> Existing column map from spreadsheet column IDs to blueprint column names. </param>
    /// <param name="newColumnMap"> New column map that includes user changes. </param>
    bool UpdateColumnMap(int dataColumnCount, IDictionary<int, string> blueprintColumns,
      IDictionary<int, int> existingColumnMap, out IDictionary<int, int> newColumnMap);

    /// <summary>
    /// Alert the user that IFF was cancelled, and give the time that the IFF ran.
    /// </summary>
    void IFFCancelled();
  }
}
