// Stand-in for SpreadsheetGear, which no registry serves: opens and makes workbooks through NPOI.
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace SpreadsheetGear
{
    public static class Factory
    {
        /// <summary>A new workbook with one worksheet, "Sheet1".</summary>
        public static IWorkbook GetWorkbook()
        {
            // XSSF keeps formula text as it was set.
            var book = new XSSFWorkbook();
            book.CreateSheet("Sheet1");
            return new Workbook(book, "Book1");
        }

        /// <summary>Opens an .xls or .xlsx file.</summary>
        public static IWorkbook GetWorkbook(string filename)
        {
            // Read into memory so the file is not kept open.
            var path = Path.GetFullPath(filename);
            return new Workbook(WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(path))), path);
        }
    }
}
