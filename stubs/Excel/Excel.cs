// Stand-in for Microsoft.Office.Interop.Excel: Excel is a host program, so this holds only the
// types and members that the repo's code calls, as interfaces like the interop's own. Nothing
// implements them here; without COM (Mono) no Excel instance can be made.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlUpdateLinks { xlUpdateLinksNever }
    public enum XlPasteType { xlPasteFormulas }
    public enum XlPasteSpecialOperation { xlPasteSpecialOperationNone }
    public enum XlFileFormat { xlExcel8, xlWorkbookDefault, xlOpenXMLWorkbookMacroEnabled }
    public enum XlSaveAsAccessMode { xlNoChange }

    public interface Application
    {
        Workbooks Workbooks { get; }
        int CutCopyMode { get; set; }
        object Run(object macro);
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string filename, object updateLinks = null);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }
        Worksheet ActiveSheet { get; }
        /// <summary>The workbook's VBA project (VBIDE), late bound.</summary>
        dynamic VBProject { get; }
        void Save();
        void SaveAs(object filename, object fileFormat = null, object password = null, object writeResPassword = null,
            object readOnlyRecommended = null, object createBackup = null, XlSaveAsAccessMode accessMode = XlSaveAsAccessMode.xlNoChange,
            object conflictResolution = null, object addToMru = null, object textCodepage = null, object textVisualLayout = null, object local = null);
        void Close(object saveChanges = null, object filename = null, object routeWorkbook = null);
    }

    public interface Sheets : IEnumerable
    {
        Worksheet this[object index] { get; }
        Worksheet Add();
    }

    public interface Worksheet
    {
        string Name { get; set; }
        bool ProtectContents { get; }
        /// <summary>Indexed by an A1-style address.</summary>
        Range Range { get; }
        /// <summary>Indexed by 1-based row and column.</summary>
        Range Cells { get; }
        void Unprotect(object password = null);
        void Protect();
        void Activate();
    }

    public interface Range
    {
        Range this[object address] { get; }
        Range this[object row, object column] { get; }
        void Copy(object destination = null);
        void PasteSpecial(XlPasteType paste, XlPasteSpecialOperation operation, object skipBlanks = null, object transpose = null);
        void Select();
        void ClearContents();
    }
}
