/*
 * Declares the blueprint-editor operations, all keyed by sheet name: loading blueprints, giving
 * cells a BlueprintCell type, naming rows and columns from index maps, and copying, pasting,
 * querying and shifting groups of cells.
 */
using System.Collections.Generic;

namespace MergeXLLib.UI
{
  public interface IBlueprintWindow
  {
    void LoadBlueprints();
    void SetCells(string sheetName, IEnumerable<Cell> cells, BlueprintCell? cellType = null);
    void SetRowName(string sheetName, int column, IDictionary<int, string> rowNameMap);
    void SetColumnName(string sheetName, int row, IDictionary<int, string> columnNameMap);
    void CopyCells(string sheetName, IEnumerable<Cell> cells);
    void PasteCells(string sheetName);
    BlueprintCell? GetCellTypes(string sheetName, IEnumerable<Cell> cells);
    void ShiftCells(string sheetName, IEnumerable<Cell> cells, int horizontalShift, int verticalShift);
  }
}
