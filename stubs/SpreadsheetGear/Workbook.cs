// Stand-in for SpreadsheetGear, which no registry serves: a workbook over an NPOI workbook.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using N = NPOI.SS.UserModel;

namespace SpreadsheetGear
{
    /// <summary>An NPOI workbook; it is its own Worksheets and Sheets list.</summary>
    internal class Workbook : IWorkbook, IWorksheets, ISheets
    {
        internal N.IWorkbook Book;
        FileFormat format;
        readonly Dictionary<N.ISheet, Worksheet> sheets = new Dictionary<N.ISheet, Worksheet>();
        Dictionary<(short, short, FillPattern), ICellStyle> styles = new Dictionary<(short, short, FillPattern), ICellStyle>();
        Dictionary<short, short> baseStyle = new Dictionary<short, short>();
        IFormulaEvaluator evaluator;
        DataFormatter formatter;

        internal Workbook(N.IWorkbook book, string fullName)
        {
            Book = book;
            FullName = fullName;
            format = book is HSSFWorkbook ? FileFormat.Excel8 : FileFormat.OpenXMLWorkbook;
        }

        public string FullName { get; private set; }
        public IWorksheets Worksheets => this;
        public ISheets Sheets => this;
        public IWorksheet ActiveWorksheet => Get(Book.ActiveSheetIndex);
        public ISheet ActiveSheet => ActiveWorksheet;
        public int Count => Book.NumberOfSheets;
        IWorksheet IWorksheets.this[int index] => Get(index);
        ISheet ISheets.this[int index] => Get(index);
        IWorksheet IWorksheets.this[string name] => Get(Book.GetSheet(name));
        ISheet ISheets.this[string name] => Get(Book.GetSheet(name));
        public IEnumerator GetEnumerator() => Enumerable.Range(0, Count).Select(Get).ToList().GetEnumerator();

        internal IFormulaEvaluator Evaluator => evaluator ?? (evaluator = Book.GetCreationHelper().CreateFormulaEvaluator());
        internal DataFormatter Formatter => formatter ?? (formatter = new DataFormatter());

        Worksheet Get(int index) => Get(Book.GetSheetAt(index));

        Worksheet Get(N.ISheet sheet)
        {
            if (sheet == null) return null;
            if (!sheets.TryGetValue(sheet, out var w)) sheets[sheet] = w = new Worksheet(this, sheet);
            return w;
        }

        /// <summary>Forgets computed values after a cell changed; a new evaluator after the sheets changed.</summary>
        internal void Changed(bool sheetsChanged = false)
        {
            if (sheetsChanged) evaluator = null;
            else evaluator?.ClearAllCachedResultValues();
        }

        public IWorksheet Add()
        {
            int n = Count + 1;
            while (Book.GetSheet("Sheet" + n) != null) n++;
            Changed(true);
            return Get(Book.CreateSheet("Sheet" + n));
        }

        internal void Remove(Worksheet sheet)
        {
            Book.RemoveSheetAt(sheet.Index);
            sheets.Remove(sheet.Sheet);
            Changed(true);
        }

        /// <summary>The style of a cell with the fill changed, shared per base style, colour and pattern.</summary>
        internal ICellStyle Style(ICellStyle current, short color, FillPattern pattern)
        {
            if (!baseStyle.TryGetValue(current.Index, out short b)) b = current.Index;
            var bs = Book.GetCellStyleAt(b);
            if (pattern == FillPattern.NoFill) color = IndexedColors.Automatic.Index;
            if (bs.FillPattern == pattern && (pattern == FillPattern.NoFill || bs.FillForegroundColor == color)) return bs;
            if (!styles.TryGetValue((b, color, pattern), out var s))
            {
                s = Book.CreateCellStyle();
                s.CloneStyleFrom(bs);
                s.FillForegroundColor = color;
                s.FillPattern = pattern;
                styles[(b, color, pattern)] = s;
                baseStyle[s.Index] = b;
            }
            return s;
        }

        public void Save() => SaveAs(FullName, format);

        public void SaveAs(string filename, FileFormat fileFormat)
        {
            if (fileFormat != format) Convert(fileFormat);
            using (var file = File.Create(filename)) Book.Write(file);
            FullName = Path.GetFullPath(filename);
        }

        /// <summary>Moves the sheets' cell values, formulas and fills into a new NPOI workbook of the other kind.</summary>
        void Convert(FileFormat fileFormat)
        {
            // Only values, formulas, solid fills, protection and the active sheet are carried
            // over; fonts, number formats, borders, column widths and merged cells are lost,
            // whereas SpreadsheetGear saves the whole workbook in either format.
            var to = new Workbook(fileFormat == FileFormat.Excel8 ? new HSSFWorkbook() : (N.IWorkbook)new XSSFWorkbook(), FullName);
            var from = Enumerable.Range(0, Count).Select(Get).ToList();
            // Every sheet first, so formulas can refer to any of them.
            foreach (var w in from) to.Book.CreateSheet(w.Name);
            foreach (var w in from)
            {
                var t = to.Get(w.Index);
                foreach (CellRange c in w.Cells)
                {
                    var d = (CellRange)t.Cells[c.Row, c.Column];
                    c.Copy(d, PasteType.Formulas, PasteOperation.None, true, false);
                    if (c.Pattern == Pattern.Solid) d.ColorIndex = c.ColorIndex;
                }
                if (w.ProtectContents) t.Protect(null);
                w.Sheet = t.Sheet;
            }
            to.Book.SetActiveSheet(Book.ActiveSheetIndex);
            Book = to.Book;
            format = fileFormat;
            sheets.Clear();
            foreach (var w in from) sheets[w.Sheet] = w;
            styles = to.styles;
            baseStyle = to.baseStyle;
            evaluator = null;
            formatter = null;
        }

        /// <summary>The file was read into memory when opened, so only the evaluator's cache is let go; a view may still show the cells.</summary>
        public void Close()
        {
            evaluator = null;
        }
    }
}
