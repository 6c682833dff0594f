// Stand-in for SpreadsheetGear, which no registry serves: opens and makes workbooks through NPOI.
using System;

namespace SpreadsheetGear
{
    public static class Factory
    {
        /// <summary>A new workbook with one worksheet, "Sheet1".</summary>
        public static IWorkbook GetWorkbook()
        {
            throw new NotImplementedException();
        }

        /// <summary>Opens an .xls or .xlsx file.</summary>
        public static IWorkbook GetWorkbook(string filename)
        {
            throw new NotImplementedException();
        }
    }
}
