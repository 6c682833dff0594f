using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MergeXLLib;
using MergeXLLib.UI;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using IRange = SpreadsheetGear.IRange;

namespace MergeXL.Controls
{
	public partial class ControlBlueprintEditor : UserControl, IBlueprintWindowView
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		private SpreadsheetGear.IWorkbook workbook = null;
		private IBlueprintWindow bpWindow = null;
		private string selectedSheetName = "";

		private IEnumerable<Cell> copiedCells = Enumerable.Empty<Cell>();
		
		#region Constructor and destructor

		public ControlBlueprintEditor()
		{
			// Necessary call for Windows Forms Designer support.
			InitializeComponent();

			if (DesignMode) { return; } // Don't execute any code in Visual Studio Designer

			// Remember to set the image list for the status strip so the cell icons can be used
			statusStripBluePrint.ImageList = imageListCellTypes;
			// This key must match a name in imageListCellTypes.
			toolStripStatusLabelCell.ImageKey = "Clear";
			bpWindow = new BlueprintWindow(this);
			bpWindow.LoadBlueprints();
		}

		/// <summary>
		/// Reset the workbook to cause it to release all resources so can be garbage collected
		/// </summary>
		public void UnloadBlueprint()
		{
			if (workbook != null)
			{
				// Close runs under the view's lock because the view still displays this workbook.
				workbookViewMain.GetLock(); // Acquire synchronization lock
				workbook.Close(); // Release all resources
				workbookViewMain.ReleaseLock(); // Release synchronization lock
			}
		}
		#endregion

		#region Blueprint editor events

		private void toolStripButtonClear_Click(object sender, EventArgs e)
        {
			bpWindow.SetCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), BlueprintCell.Clear);
        }

		private void toolStripButtonCopy_Click(object sender, EventArgs e)
		{
			bpWindow.CopyCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection));
		}

		private void toolStripButtonPaste_Click(object sender, EventArgs e)
		{
			bpWindow.PasteCells(selectedSheetName);
		}

        private void toolStripButtonData_Click(object sender, EventArgs e)
        {
            bpWindow.SetCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), BlueprintCell.Data);
        }

        private void toolStripButtonLocal_Click(object sender, EventArgs e)
        {
            bpWindow.SetCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), BlueprintCell.Local);
        }

		private void toolStripButtonRowName_Click(object sender, EventArgs e)
		{
			var column = workbookViewMain.RangeSelection.Column; // Use index of first column for column of the row names
			// This scans the whole used height of that column, not just the selected rows, so
			// every non-empty cell in the column is passed.
			bpWindow.SetRowName(selectedSheetName, column, GetRowsWithText(workbookViewMain.RangeSelection, column));
		}

		private void toolStripButtonColumnName_Click(object sender, EventArgs e)
		{
			var row = workbookViewMain.RangeSelection.Row; // Use index of first row for row of the column names
			bpWindow.SetColumnName(selectedSheetName, row, GetColumnsWithText(workbookViewMain.RangeSelection,row));
		}

		void workbookViewMain_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
		{
			// The button handlers send this name to bpWindow, so it must follow the tab shown.
			selectedSheetName = e.Sheet.Name;
		}
		private void toolStripMenuItemShiftUp_Click(object sender, EventArgs e)
		{
			// The offsets are column then row, so up is (0, -1).
			bpWindow.ShiftCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), 0, -1);
		}

		private void toolStripMenuItemShiftDown_Click(object sender, EventArgs e)
		{
			bpWindow.ShiftCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), 0, 1);
		}

		private void toolStripMenuItemShiftLeft_Click(object sender, EventArgs e)
		{
			bpWindow.ShiftCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), -1, 0);
		}

		private void toolStripMenuItemShiftRight_Click(object sender, EventArgs e)
		{
			bpWindow.ShiftCells(selectedSheetName, RangeToCells(workbookViewMain.RangeSelection), 1, 0);
		}

        /// <summary>
        /// The control must sit directly on a Form, or this cast and Close call fail.
        /// </summary>
        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
			((Form)Parent).Close();
		}

		private void WorkbookViewMain_RangeSelectionChanged(object sender, RangeSelectionChangedEventArgs e)
		{
			if (DesignMode) { return; } // Don't execute any code in Visual Studio Designer
			logger.Trace("WorkbookViewMain_RangeSelectionChanged");

			// Get the cell of the selection
			toolStripStatusLabelCell.ImageKey = "Clear"; // Default to clear
			toolStripStatusLabelCell.Text = "Clear";
			IRange range = this.workbookViewMain.RangeSelection;
			if (range != null)
			{
				// A null result means the selected cells hold more than one type, which is shown
				// as Mixed. This reads the active worksheet, not selectedSheetName.
				var cellType = bpWindow.GetCellTypes(workbookViewMain.ActiveWorksheet.Name, RangeToCells(range));
				if (cellType != null)
				{
					toolStripStatusLabelCell.Text = cellType.ToString();
					// The enum name doubles as the image key, so the image list keys must stay
					// equal to the BlueprintCell names.
					toolStripStatusLabelCell.ImageKey = cellType.ToString();
				}
				else
				{
					toolStripStatusLabelCell.Text = "Mixed";
					toolStripStatusLabelCell.ImageKey = null; // No image for mixed
				}
			}
		}
		#endregion

		#region IBlueprintWindowView

		/// <summary>
		/// Load the workbook
		/// </summary>
		public void LoadWorkbook(string filePath)
		{
			logger.Trace("LoadWorkbook");
			workbook = SpreadsheetGear.Factory.GetWorkbook(filePath.ToCanonicalPath());
			foreach (SpreadsheetGear.IWorksheet worksheet in workbook.Worksheets)
			{
				// Passing null gives no password.
				worksheet.Unprotect(null); // No password

				// Add worksheet to the list view
				listViewSheets.Items.Add(worksheet.Name);
			}

			// Add the workbook to the control
			workbookViewMain.ActiveWorkbook = workbook;

			// Cell selection changed event
			workbookViewMain.RangeSelectionChanged += new RangeSelectionChangedEventHandler(WorkbookViewMain_RangeSelectionChanged);
		}

		/// <summary>
		/// Select a sheet and bring it to the front
		/// </summary>
		public void SelectSheet(string sheetName)
		{
			logger.Trace("SelectSheet");
			// Changing the active sheet runs under the view's lock.
			workbookViewMain.GetLock(); // Acquire synchronization lock
			workbookViewMain.ActiveSheet = workbook.Sheets[sheetName];
			workbookViewMain.ReleaseLock(); // Release synchronization lock
		}

		/// <summary>
		/// Color a set of cells and a range
		/// </summary>
		public void ColorCells(IEnumerable<Cell> cells, BlueprintCell? cellType = null)
        {
			logger.Trace("ColorCells");
			workbookViewMain.GetLock(); // Acquire synchronization lock
			// This colours the workbook's active worksheet, so the target sheet must be selected
			// before calling.
			SpreadsheetGear.IWorksheet worksheet = workbook.ActiveWorksheet;
			if (cellType != null)
			{
				int colorIdx = cellType.Value.ToColorIndex();
				// For Clear the pattern is removed, so no fill shows even though a colour index is
				// set.
				Pattern pattern = cellType == BlueprintCell.Clear ? Pattern.None : Pattern.Solid;
				foreach (var c in cells)
				{
					worksheet.Cells[c.Row, c.Column].Interior.ColorIndex = colorIdx;
					worksheet.Cells[c.Row, c.Column].Interior.Pattern = pattern;
				}
			}
			else
			{
				foreach (var c in cells)
				{
					// Without a cellType, each cell takes the colour of its own Type.
					worksheet.Cells[c.Row, c.Column].Interior.ColorIndex = c.Type.ToColorIndex();
					worksheet.Cells[c.Row, c.Column].Interior.Pattern = Pattern.Solid;
				}
			}
			workbookViewMain.ReleaseLock(); // Release synchronization lock
		}

		/// <summary>
		/// Indicate a sheet has been designated on the sheets list view
		/// </summary>
		public void SetSheetDesignated(string sheetName, bool isDesignated)
        {
			logger.Trace("SetSheetDesignated");
			foreach (ListViewItem listViewItem in listViewSheets.Items)
			{
				// Only the first item with this text is changed.
				if (listViewItem.Text == sheetName)
				{
					if (isDesignated)
					{
						listViewItem.ForeColor = Color.Red;
						// A designated sheet shows red and bold. Otherwise black and the list's
						// own font restore the default look.
						listViewItem.Font = new Font(listViewSheets.Font, FontStyle.Bold);
					}
					else
					{
						listViewItem.ForeColor = Color.Black;
						listViewItem.Font = listViewSheets.Font;
					}
						
					break;
				}
			}
		}

		public void ClearColors(string sheetName)
        {
			logger.Trace("ClearColors");
			SpreadsheetGear.IWorksheet worksheet = workbook.Worksheets[sheetName];
			// This works on the named sheet, not the active one, and resets the fill of every
			// cell.
			worksheet.Cells.Interior.ColorIndex = -1;
			worksheet.Cells.Interior.Pattern = Pattern.None;
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Turn a range in to a set of cells and set them to clear cell type
		/// </summary>
		private IEnumerable<Cell> RangeToCells(IRange range)
        {
			// If the address of the range is the same as the address of the entire row and the entire column then use the true used range so the cells are only actual data cells
			if (range.Address == range.EntireRow.Address && range.Address == range.EntireColumn.Address)
            {
				// The address equals both the entire row and the entire column only when the whole
				// sheet is selected.
				range = range.Worksheet.TrueUsedRange(); // Use the entire used range
			}
			// If the address of the range is the same as the address of the entire row then use the true used range so the cells are only actual data cells
			else if (range.Address == range.EntireRow.Address)
            {
				IRange ur = range.Worksheet.TrueUsedRange();
				// The whole rows were selected, so keep those rows but clip the columns to the
				// used range. For example, rows 5 to 6 with a used range starting at column 2 and
				// 4 columns wide become Cells[5, 2, 6, 5].
				range = range.Worksheet.Cells[range.Row, ur.Column, range.Row + range.RowCount - 1, ur.Column + ur.ColumnCount - 1];
			}
			// If the address of the range is the same as the address of the entire column then use the true used range so the cells are only actual data cells
			else if (range.Address == range.EntireColumn.Address)
            {
				IRange ur = range.Worksheet.TrueUsedRange();
				// The whole columns were selected, so keep those columns but clip the rows to the
				// used range. For example, a used range starting at row 1 and 10 rows high gives
				// rows 1 to 10.
				range = range.Worksheet.Cells[ur.Row, range.Column, ur.Row + ur.RowCount - 1, range.Column + range.ColumnCount - 1];
			}
			List<Cell> cells = new List<Cell>();
			foreach (IRange cell in range.Cells)
			{
				// Cell takes the column before the row. Every cell is typed Clear here, and
				// callers pass the type to apply separately.
				cells.Add(new Cell(cell.Column, cell.Row, BlueprintCell.Clear));
			}
			return cells;
        }

		/// <summary>
		/// From a cell selection find all columns that have text
		/// </summary>
		private IDictionary<int, string> GetColumnsWithText(IRange range, int row)
		{
			// Use the TrueUsedRange, so only take data, not system columns
			Dictionary<int, string> columns = new Dictionary<int, string>();
			// This scans the given row across the used range's width; the selection only supplies
			// the worksheet. Keys are column indices and values are the trimmed text; empty and
			// whitespace-only cells are left out.
			IRange ur = range.Worksheet.TrueUsedRange();
			// Check if a column has text
			foreach (IRange cell in range.Worksheet.Cells[row, ur.Column, row, ur.Column + ur.ColumnCount - 1])
			{
				string text = cell.Value != null ? cell.Value.ToString().Trim() : null;
				if (!string.IsNullOrEmpty(text))
				{
					columns[cell.Column] = text;
				}
			}
			return columns;
		}

		/// <summary>
		/// From a cell selection find all rows that have text
		/// </summary>
		private IDictionary<int, string> GetRowsWithText(IRange range, int column)
		{
			// Use the TrueUsedRange, so only take data, not system rows
			Dictionary<int, string> rows = new Dictionary<int, string>();
			// This scans the given column down the used range's height, keyed by row index, and
			// skips blank cells.
			IRange ur = range.Worksheet.TrueUsedRange();
			// Check if a row has text
			foreach (IRange cell in range.Worksheet.Cells[ur.Row, column, ur.Row + ur.RowCount - 1, column])
			{
				string text = cell.Value != null ? cell.Value.ToString().Trim() : null;
				if (!string.IsNullOrEmpty(text))
				{
					rows[cell.Row] = text;
				}
			}
			return rows;
		}

		#endregion
	}
}
