// Stand-in for SpreadsheetGear, which no registry serves: a worksheet over an NPOI sheet.
using System;
using N = NPOI.SS.UserModel;

namespace SpreadsheetGear
{
    /// <summary>
    /// Presents an NPOI sheet through the worksheet interface: name, index, selection, protection
    /// and cell ranges are read from or written to the sheet and its owning workbook, and renaming
    /// also calls Changed(true) on that workbook.
    /// </summary>
    internal class Worksheet : IWorksheet
    {
        internal readonly Workbook Wb;
        internal N.ISheet Sheet;

        internal Worksheet(Workbook workbook, N.ISheet sheet)
        {
            Wb = workbook;
            Sheet = sheet;
        }

        internal int MaxRows => Wb.Book.SpreadsheetVersion.MaxRows;
        internal int MaxColumns => Wb.Book.SpreadsheetVersion.MaxColumns;

        public string Name
        {
            get => Sheet.SheetName;
            set { Wb.Book.SetSheetName(Index, value); Wb.Changed(true); }
        }

        public int Index => Wb.Book.GetSheetIndex(Sheet);
        public IWorkbook Workbook => Wb;
        public void Select()
        {
            Wb.Book.SetActiveSheet(Index);
            Wb.Book.SetSelectedTab(Index);
        }

        public void Delete() => Wb.Remove(this);
        public IRange Cells => new CellRange(this, 0, 0, MaxRows, MaxColumns);
        public IRange Range => Cells;

        /// <summary>The rectangle of all cells that exist; A1 when there are none.</summary>
        public IRange UsedRange
        {
            get
            {
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = -1, c2 = -1;
                foreach (N.IRow row in Sheet)
                {
                    if (row.FirstCellNum < 0 || row.LastCellNum <= row.FirstCellNum) continue;
                    r1 = Math.Min(r1, row.RowNum);
                    r2 = Math.Max(r2, row.RowNum);
                    c1 = Math.Min(c1, row.FirstCellNum);
                    c2 = Math.Max(c2, row.LastCellNum - 1);
                }
                return r2 < 0 ? new CellRange(this, 0, 0, 1, 1) : new CellRange(this, r1, c1, r2 - r1 + 1, c2 - c1 + 1);
            }
        }

        public bool ProtectContents => Sheet.Protect;
        /// <summary>A null password protects without one.</summary>
        public void Protect(string password) => Sheet.ProtectSheet(password ?? "");
        public void Unprotect(string password) => Sheet.ProtectSheet(null);
    }
}
