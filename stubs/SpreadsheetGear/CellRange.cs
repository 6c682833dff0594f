// Stand-in for SpreadsheetGear, which no registry serves: a rectangle of cells of an NPOI sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace SpreadsheetGear
{
    /// <summary>A range and its interior; values, formulas and text are those of the top left cell.</summary>
    internal class CellRange : IRange, IInterior
    {
        readonly Worksheet ws;

        internal CellRange(Worksheet worksheet, int row, int column, int rowCount, int columnCount)
        {
            ws = worksheet;
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; }
        public int Column { get; }
        public int RowCount { get; }
        public int ColumnCount { get; }
        public IWorksheet Worksheet => ws;
        public IRange Cells => this;
        public IInterior Interior => this;
        public IRange this[int row, int column] => new CellRange(ws, Row + row, Column + column, 1, 1);

        public IRange this[int row1, int column1, int row2, int column2] =>
            new CellRange(ws, Row + Math.Min(row1, row2), Column + Math.Min(column1, column2), Math.Abs(row2 - row1) + 1, Math.Abs(column2 - column1) + 1);

        public IRange this[string address]
        {
            get
            {
                var a = CellRangeAddress.ValueOf(address);
                return this[a.FirstRow, a.FirstColumn, a.LastRow, a.LastColumn];
            }
        }

        public IRange EntireRow => new CellRange(ws, Row, 0, RowCount, ws.MaxColumns);
        public IRange EntireColumn => new CellRange(ws, 0, Column, ws.MaxRows, ColumnCount);

        public string Address
        {
            get
            {
                string Col(int c) => "$" + CellReference.ConvertNumToColString(c);
                if (Column == 0 && ColumnCount >= ws.MaxColumns) return "$" + (Row + 1) + ":$" + (Row + RowCount);
                if (Row == 0 && RowCount >= ws.MaxRows) return Col(Column) + ":" + Col(Column + ColumnCount - 1);
                var a = Col(Column) + "$" + (Row + 1);
                return RowCount == 1 && ColumnCount == 1 ? a : a + ":" + Col(Column + ColumnCount - 1) + "$" + (Row + RowCount);
            }
        }

        public IEnumerator GetEnumerator() => Each(true).GetEnumerator();

        /// <summary>
        /// The single cells row by row: all of them, or only those that exist (always so for a
        /// range of over a million cells, such as whole rows, columns or the sheet).
        /// </summary>
        internal IEnumerable<CellRange> Each(bool all)
        {
            if (all && (long)RowCount * ColumnCount <= 1000000)
            {
                for (int r = Row; r < Row + RowCount; r++)
                    for (int c = Column; c < Column + ColumnCount; c++)
                        yield return new CellRange(ws, r, c, 1, 1);
                yield break;
            }
            int last = Math.Min(ws.Sheet.LastRowNum, Row + RowCount - 1);
            for (int r = Math.Max(Row, ws.Sheet.FirstRowNum); r <= last; r++)
            {
                var row = ws.Sheet.GetRow(r);
                if (row == null) continue;
                foreach (var cell in row.Cells.ToList())
                    if (cell.ColumnIndex >= Column && cell.ColumnIndex < Column + ColumnCount)
                        yield return new CellRange(ws, r, cell.ColumnIndex, 1, 1);
            }
        }

        /// <summary>The top left cell; null where it does not exist and create is false.</summary>
        internal ICell Cell(bool create = false)
        {
            var row = ws.Sheet.GetRow(Row) ?? (create ? ws.Sheet.CreateRow(Row) : null);
            return row?.GetCell(Column) ?? (create ? row.CreateCell(Column) : null);
        }

        /// <summary>The value and its type; a formula's computed value, or its cached one where it does not compute.</summary>
        (object, CellType) Read()
        {
            var c = Cell();
            if (c == null) return (null, CellType.Blank);
            if (c.CellType == CellType.Formula)
            {
                try
                {
                    var v = ws.Wb.Evaluator.Evaluate(c);
                    switch (v?.CellType)
                    {
                        case CellType.Numeric: return (v.NumberValue, CellType.Numeric);
                        case CellType.String: return (v.StringValue, CellType.String);
                        case CellType.Boolean: return (v.BooleanValue, CellType.Boolean);
                        case CellType.Error: return (FormulaError.ForInt(v.ErrorValue).String, CellType.Error);
                        default: return (null, CellType.Blank);
                    }
                }
                catch (Exception)
                {
                }
            }
            switch (c.CellType == CellType.Formula ? c.CachedFormulaResultType : c.CellType)
            {
                case CellType.Numeric: return (c.NumericCellValue, CellType.Numeric);
                case CellType.String: return (c.StringCellValue, CellType.String);
                case CellType.Boolean: return (c.BooleanCellValue, CellType.Boolean);
                case CellType.Error: return (FormulaError.ForInt(c.ErrorCellValue).String, CellType.Error);
                default: return (null, CellType.Blank);
            }
        }

        public object Value
        {
            // Only the top left cell is read, even for a range of many cells; SpreadsheetGear
            // gives a two-dimensional array of the values for such a range.
            get => Read().Item1;
            set
            {
                // Only the top left cell is written; SpreadsheetGear sets every cell of the range
                // to the value.
                var c = Cell(value != null);
                if (c == null) return;
                // A value set on a formula cell would only replace its cached result.
                if (c.CellType == CellType.Formula || value == null) c.SetCellType(CellType.Blank);
                switch (value)
                {
                    case null: break;
                    case string s: c.SetCellValue(s); break;
                    case bool b: c.SetCellValue(b); break;
                    case DateTime d: c.SetCellValue(d); break;
                    default: c.SetCellValue(Convert.ToDouble(value)); break;
                }
                ws.Wb.Changed();
            }
        }

        public ValueType ValueType
        {
            get
            {
                switch (Read().Item2)
                {
                    case CellType.Numeric: return ValueType.Number;
                    case CellType.String: return ValueType.Text;
                    case CellType.Boolean: return ValueType.Logical;
                    case CellType.Error: return ValueType.Error;
                    default: return ValueType.Empty;
                }
            }
        }

        public bool HasFormula => Cell()?.CellType == CellType.Formula;

        public string Formula
        {
            get
            {
                if (HasFormula) return "=" + Cell().CellFormula;
                var v = Value;
                return v is bool b ? (b ? "TRUE" : "FALSE") : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            set
            {
                // Only the top left cell takes the formula or value; SpreadsheetGear sets it on
                // every cell of the range.
                if (value != null && value.StartsWith("="))
                {
                    Cell(true).SetCellFormula(value.Substring(1));
                    ws.Wb.Changed();
                }
                else if (string.IsNullOrEmpty(value)) Value = null;
                else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) Value = d;
                else if (bool.TryParse(value, out bool b)) Value = b;
                else Value = value;
            }
        }

        public string Text
        {
            get
            {
                var c = Cell();
                if (c == null) return "";
                try { return ws.Wb.Formatter.FormatCellValue(c, ws.Wb.Evaluator); }
                catch (Exception) { return ws.Wb.Formatter.FormatCellValue(c); }
            }
        }

        public void ClearContents()
        {
            foreach (var r in Each(false)) r.Cell().SetCellType(CellType.Blank);
            ws.Wb.Changed();
        }

        /// <summary>Copies to the destination's top left onwards; transpose is not done.</summary>
        public void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            var to = (CellRange)destination;
            foreach (var s in Each(true))
            {
                var t = (CellRange)to[s.Row - Row, s.Column - Column];
                if (pasteType == PasteType.Formulas && s.HasFormula)
                {
                    // The formula text goes over unchanged, relative references included;
                    // SpreadsheetGear's copy moves relative references by the offset from source
                    // to destination.
                    t.Formula = s.Formula;
                    continue;
                }
                var v = s.Value;
                if (v == null && skipBlanks) continue;
                t.Value = pasteOperation == PasteOperation.Add && v is double x && (t.Value ?? 0.0) is double y ? x + y : v;
            }
        }

        public int ColorIndex
        {
            get
            {
                var s = Cell()?.CellStyle;
                int i = s == null || s.FillPattern == FillPattern.NoFill ? -1 : s.FillForegroundColor - 7;
                return i >= 1 && i <= 56 ? i : -1;
            }
            set => Fill(value + 7, value < 1 ? FillPattern.NoFill : FillPattern.SolidForeground);
        }

        public Pattern Pattern
        {
            // Any fill pattern, such as a hatch, reads as Solid here; SpreadsheetGear reports the
            // actual pattern.
            get => (Cell()?.CellStyle.FillPattern ?? FillPattern.NoFill) == FillPattern.NoFill ? Pattern.None : Pattern.Solid;
            set => Fill(null, value == Pattern.Solid ? FillPattern.SolidForeground : FillPattern.NoFill);
        }

        /// <summary>Sets the fill of the cells; removing it touches only cells that exist.</summary>
        void Fill(int? color, FillPattern pattern)
        {
            foreach (var r in Each(pattern != FillPattern.NoFill))
            {
                var c = r.Cell(true);
                c.CellStyle = ws.Wb.Style(c.CellStyle, (short)(color ?? c.CellStyle.FillForegroundColor), pattern);
            }
        }
    }
}
