/*
 * Writes worksheet data into a copy of a template workbook through an Excel automation instance,
 * and can protect the sheets of a saved workbook. WriteWithTemplate works in two passes: it first
 * copies each input sheet's used range as formulas into a temporary .xls built with
 * SpreadsheetGear, then opens that file and the template in Excel and pastes each range to the
 * same address on the template sheet of the same name. The copyRanges dictionary carries each
 * sheet's range address from the first pass to the second. COM objects are released explicitly as
 * each step finishes.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using SpreadsheetGear;
using System.Linq;
using System.IO;
using NLog;
using Microsoft.CSharp.RuntimeBinder;
using NUnit.Framework;

namespace MergeXLLib.Excel {
    using Excel = Microsoft.Office.Interop.Excel;

    public class ExcelWorkbookWriter: IWorkbookWriter {

        /// <summary>
        /// When this is null, both public methods return at once and do nothing.
        /// </summary>
        Excel.Application excelApp = null;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public ExcelWorkbookWriter(Excel.Application excelApp) {
            this.excelApp = excelApp;
        }

        public void WriteWithTemplate(string templateWorkbookPath, IEnumerable<IWorksheet> inputSheets, string outputWorkbookPath, bool addToExisting = false, IDictionary<IWorksheet, IEnumerable<Cell>> cellsToClear = null) {
            logger.Trace("WriteWithTemplate");
            if (excelApp == null) {
                return;
            }
            var ext = Path.GetExtension(outputWorkbookPath).ToLower();
            // The extension is lowercased first, so ".XLSX" passes; the same value picks the save
            // format near the end.
            Assert.IsTrue(ext == ".xls" || ext == ".xlsx", "Unsupported output file extension: {0}", ext);
            templateWorkbookPath = templateWorkbookPath.ToCanonicalPath();
            outputWorkbookPath = outputWorkbookPath.ToCanonicalPath();
            var tempFiles = new TempFileCollection();
            var tempWorkbookPath = tempFiles.AddExtension("xls");
            logger.Trace("Writing input data to temporary workbook: {0}", tempWorkbookPath);

            // Copy input sheets to temporary workbook
            var workbook = Factory.GetWorkbook();
            Dictionary<string, string> copyRanges = new Dictionary<string, string>();
            // addToExisting makes only this first SpreadsheetGear copy additive; the later Excel
            // paste always uses no operation.
            PasteOperation pasteOperation = addToExisting ? PasteOperation.Add : PasteOperation.None;
            foreach (var inputSheet in inputSheets) {
                var sheet = workbook.Worksheets[inputSheet.Name];
                if (sheet == null) {
                    sheet = workbook.Worksheets.Add();
                    sheet.Name = inputSheet.Name;
                }
                var used = inputSheet.TrueUsedRange();
                var upperLeft = Cell.ToExcelName(used.Column, used.Row);
                // The lower-right corner is the last used cell, e.g. Column 2 with ColumnCount 3
                // gives last column 4, and Row 0 with RowCount 5 gives last row 4.
                var lowerRight = Cell.ToExcelName(used.Column + used.ColumnCount - 1, used.Row + used.RowCount - 1);
                var copyRange = string.Format("{0}:{1}", upperLeft, lowerRight);
                // Keyed by sheet name, so a later input sheet with the same name replaces the
                // address and writes into the same temporary sheet.
                copyRanges[inputSheet.Name] = copyRange;
                inputSheet.Range[copyRange].Copy(sheet.Range[copyRange], PasteType.Formulas, pasteOperation, true, false);
            }
            workbook.SaveAs(tempWorkbookPath, FileFormat.Excel8);

            Excel.Workbook template = excelApp.Workbooks.Open(templateWorkbookPath);
            Excel.Workbook tempWorkbook = excelApp.Workbooks.Open(tempWorkbookPath, Excel.XlUpdateLinks.xlUpdateLinksNever);
            foreach (var inputSheet in inputSheets) {
                logger.Trace(inputSheet.Name);
                inputSheet.Unprotect(null);
                // This lookup relies on the first pass having created a sheet with this exact
                // name.
                Excel.Worksheet tempSheet = tempWorkbook.Worksheets[inputSheet.Name];
                tempSheet.Unprotect(Missing.Value);
                Excel.Worksheet templateSheet = null;
                try {
                    templateSheet = template.Worksheets[inputSheet.Name];
                } catch {
                    logger.Debug("Adding missing sheet {0}", inputSheet.Name);
                    templateSheet = template.Worksheets.Add();
                    templateSheet.Name = inputSheet.Name;
                }
                templateSheet.Unprotect(Missing.Value);
                var copyRange = copyRanges[inputSheet.Name];
                logger.Trace("Copying range {0}", copyRange);
                Excel.Range sourceRange = tempSheet.Range[copyRange];
                Excel.Range targetRange = templateSheet.Range[copyRange];
                sourceRange.Copy();
                // true skips blank source cells, so they leave the template's cells as they are;
                // false means no transpose.
                targetRange.PasteSpecial(Excel.XlPasteType.xlPasteFormulas, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, true, false);
                // The copy goes through the clipboard, and resetting CutCopyMode ends copy mode
                // before the next sheet is handled.
                excelApp.CutCopyMode = 0;
                if (cellsToClear != null && cellsToClear.ContainsKey(inputSheet)) foreach (var cell in cellsToClear[inputSheet]) {
                        // Excel's Cells indexer is 1-based, so each coordinate is offset by one,
                        // e.g. Row 0, Column 0 clears A1.
                        dynamic range = templateSheet.Cells[cell.Row + 1, cell.Column + 1];
                        range.ClearContents();
                    }
                templateSheet.Activate();
                // Each sheet is left with A1 selected when the template is saved.
                templateSheet.Range["A1"].Select();
                // Each COM reference is released fully and then nulled, so that no reference is
                // kept to the object afterwards.
                Marshal.FinalReleaseComObject(sourceRange);
                sourceRange = null;
                Marshal.FinalReleaseComObject(targetRange);
                targetRange = null;
                Marshal.FinalReleaseComObject(templateSheet);
                templateSheet = null;
                Marshal.FinalReleaseComObject(tempSheet);
                tempSheet = null;
            }
            tempWorkbook.Close(false, Missing.Value, Missing.Value);
            Marshal.FinalReleaseComObject(tempWorkbook);
            tempWorkbook = null;
            if (File.Exists(outputWorkbookPath)) {
                File.Delete(outputWorkbookPath);  // If this fails, maybe there's another FileStream open.
            }
            // .xls saves in the Excel 97-2003 format; .xlsx uses Excel's default workbook format.
            var fileFormat = ext == ".xls" ? Excel.XlFileFormat.xlExcel8 : Excel.XlFileFormat.xlWorkbookDefault;
            template.SaveAs(outputWorkbookPath, fileFormat, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            template.Close(Missing.Value, Missing.Value, Missing.Value);
            Marshal.FinalReleaseComObject(template);
            template = null;
            tempFiles.Delete();  // Don't bother with catch; just let the parent view handle the exception.
        }

        public void ProtectWorksheets(string workbookPath) {
            logger.Trace("ProtectWorksheets");
            if (excelApp == null) {
                return;
            }

            // Canonicalize the workbook path.
            workbookPath = workbookPath.ToCanonicalPath();

            // Protect the worksheets.
            logger.Debug("Protecting worksheets for workbook: {0}", workbookPath);
            Excel.Workbook workbook = excelApp.Workbooks.Open(workbookPath);
            bool isDirty = false;
            foreach (Excel.Worksheet worksheet in workbook.Worksheets) {
                // Only sheets whose contents are not already protected are protected (with no
                // password), and isDirty records that a save is needed.
                if (!worksheet.ProtectContents) {
                    worksheet.Protect();
                    isDirty = true;
                }
            }
            if (isDirty) {
                workbook.Save();
            }
            // Closed without saving because any change was already saved just above.
            workbook.Close(false);
            Marshal.FinalReleaseComObject(workbook);
            workbook = null;
        }
    }
}
