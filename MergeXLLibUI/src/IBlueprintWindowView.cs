using System.Collections.Generic;

namespace MergeXLLib.UI
{
  /// <summary>
  /// Interface for classes that can show a blueprint editor window.
  /// </summary>
  public interface IBlueprintWindowView
  {
    /// <summary>
    /// Load the workbook with the given file path.
    /// </summary>
    /// <param name="filePath"> Location of Excel file. </param>
    void LoadWorkbook(string filePath);

    /// <summary>
    /// Select the worksheet with the given name.
    /// </summary>
    /// <param name="sheetName"> Name of worksheet to select. </param>
    void SelectSheet(string sheetName);

    /// <summary>
    /// Color the group of cells with the proper color for the type.
    /// </summary>
    /// <param name="cells"> Cell range of cells. </param>
    /// <param name="cellType"> Blueprint cell type. </param>
    void ColorCells(IEnumerable<Cell> cells, BlueprintCell? cellType = null);

    /// <summary>
    /// Highlight or remove highlight for the given sheet.
    /// </summary>
    /// <param name="sheetName"> Name of the worksheet. </param>
    /// <param name="isDesignated"> Whether or not the sheet represents a designated table. </param>
    void SetSheetDesignated(string sheetName, bool isDesignated);

    /// <summary>
    /// Clear any colors that exist on the sheet.
    /// </summary>
    /// <param name="sheetName"> Name of the worksheet. </param>
    void ClearColors(string sheetName);
  }
}
