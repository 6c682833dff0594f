// Stand-in for SpreadsheetGear, which no registry serves: the types and members that MergeXL calls.
// Rows and columns count from 0; the implementation hands the files and cells on to NPOI.
using System.Collections;

namespace SpreadsheetGear
{
    public enum FileFormat { Excel8, OpenXMLWorkbook }

    public enum PasteType { Values, Formulas }

    public enum PasteOperation { None, Add }

    public enum Pattern { None, Solid }

    public enum ValueType { Empty, Number, Text, Logical, Error }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        ISheets Sheets { get; }
        IWorksheet ActiveWorksheet { get; }
        ISheet ActiveSheet { get; }
        string FullName { get; }
        void Save();
        void SaveAs(string filename, FileFormat fileFormat);
        void Close();
    }

    public interface ISheets : IEnumerable
    {
        int Count { get; }
        ISheet this[int index] { get; }
        /// <summary>Null where no sheet has the name.</summary>
        ISheet this[string name] { get; }
    }

    public interface IWorksheets : IEnumerable
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        /// <summary>Null where no worksheet has the name.</summary>
        IWorksheet this[string name] { get; }
        IWorksheet Add();
    }

    public interface ISheet
    {
        string Name { get; set; }
        int Index { get; }
        IWorkbook Workbook { get; }
        void Select();
        void Delete();
    }

    public interface IWorksheet : ISheet
    {
        /// <summary>Every cell of the sheet.</summary>
        IRange Cells { get; }
        /// <summary>Indexed by an address such as "A1:C3".</summary>
        IRange Range { get; }
        IRange UsedRange { get; }
        bool ProtectContents { get; }
        void Protect(string password);
        void Unprotect(string password);
    }

    /// <summary>
    /// A rectangle of cells; enumerating it gives its single cells row by row. The indexers count
    /// from the range's top left cell.
    /// </summary>
    public interface IRange : IEnumerable
    {
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[string address] { get; }
        IRange Cells { get; }
        IWorksheet Worksheet { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        /// <summary>Absolute A1 address, such as "$A$1:$C$3"; whole rows are "$2:$3", whole columns "$B:$C".</summary>
        string Address { get; }
        IRange EntireRow { get; }
        IRange EntireColumn { get; }
        /// <summary>A number reads back as double, text as string, a formula cell as its computed value, an empty cell as null.</summary>
        object Value { get; set; }
        /// <summary>The formula with its '=' as it was set, or the value as text.</summary>
        string Formula { get; set; }
        bool HasFormula { get; }
        ValueType ValueType { get; }
        /// <summary>Displayed text of the top left cell.</summary>
        string Text { get; }
        IInterior Interior { get; }
        void ClearContents();
        void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose);
    }

    public interface IInterior
    {
        /// <summary>An index from 1 to 56 into a workbook's default palette; -1 for none.</summary>
        int ColorIndex { get; set; }
        Pattern Pattern { get; set; }
    }
}
