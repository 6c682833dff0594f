/*
 * Writes output by loading a template workbook and pasting the values of each input sheet onto the
 * template sheet of the same name, adding that sheet when it is absent. It then clears any listed
 * cells and saves as .xls or .xlsx according to the output extension. addToExisting chooses
 * whether pasted values replace or add to the template values. NUnit asserts act as argument
 * checks and throw on a bad extension or an empty sequence of input sheets. ProtectWorksheets is a
 * separate step that reopens a saved workbook and protects each unprotected sheet, saving only if
 * one changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;
using System.IO;

using NUnit.Framework;

using SpreadsheetGear;

using NLog;

namespace MergeXLLib
{
	public class SpreadsheetGearWriter : IWorkbookWriter
	{
		static Logger logger = LogManager.GetCurrentClassLogger();

		public SpreadsheetGearWriter() { }

		public void WriteWithTemplate(string templateWorkbookPath, IEnumerable<IWorksheet> inputSheets, string outputWorkbookPath, bool addToExisting = false, IDictionary<IWorksheet, IEnumerable<Cell>> cellsToClear = null)
		{
			string outputFileExtension = Path.GetExtension(outputWorkbookPath).ToLower();
			// The extension is lowercased first, so ".XLSX" passes. A failing assert throws before
			// the template is loaded.
			Assert.IsTrue(outputFileExtension == ".xls" || outputFileExtension == ".xlsx", "Unsupported output file extension: {0}", outputFileExtension);

			logger.Info("Writing workbook to {0} with template {1}", outputWorkbookPath, templateWorkbookPath);
			templateWorkbookPath = templateWorkbookPath.ToCanonicalPath();
			logger.Debug("Loading template from {0}", templateWorkbookPath);
			IWorkbook workbook = Factory.GetWorkbook(templateWorkbookPath);

			// Only used to check afterwards that at least one input sheet was processed.
			HashSet<string> sheetNames = new HashSet<string>();
			
			// Add sums pasted values onto what the template cells already hold, while None
			// replaces them.
			PasteOperation pasteOperation = addToExisting ? PasteOperation.Add : PasteOperation.None;

			foreach (IWorksheet inputSheet in inputSheets)
			{
				// Input sheets are unprotected in place, so callers get them back changed.
				inputSheet.Unprotect(null);
				sheetNames.Add(inputSheet.Name);
				// A null result means the template lacks the sheet, which the code below handles.
				IWorksheet templateSheet = workbook.Worksheets[inputSheet.Name];
				if (templateSheet == null)
				{
					logger.Debug("Adding missing sheet {0}", inputSheet.Name);
					templateSheet = workbook.Worksheets.Add();
					templateSheet.Name = inputSheet.Name;
				}
				templateSheet.Unprotect(null);
				var usedRange = inputSheet.TrueUsedRange();
				// The destination covers the same cells as the used range; both corners are
				// inclusive.
				var destRange = templateSheet.Cells[usedRange.Row, usedRange.Column,
					usedRange.Row + usedRange.RowCount - 1, usedRange.Column + usedRange.ColumnCount - 1];
				// Only values are pasted and blank input cells are skipped, so template content
				// under blanks survives. For example, a used range starting at row 2, column 1
				// with 3 rows and 4 columns fills rows 2 to 4 and columns 1 to 4.
				usedRange.Copy(destRange, PasteType.Values, pasteOperation, true, false);

				// Clearing runs after the paste, so listed cells end up empty even if the input
				// had values there. Lookup is by the input sheet object, not its name.
				if (cellsToClear != null && cellsToClear.ContainsKey(inputSheet))
				{
					foreach (var cell in cellsToClear[inputSheet])
					{
						templateSheet.Cells[cell.Row, cell.Column].ClearContents();
					}
				}
			}
			CollectionAssert.IsNotEmpty(sheetNames, "No valid sheet names");

			// Only .xls and .xlsx get past the earlier check, so anything not .xls here is .xlsx.
			FileFormat saveFormat = outputFileExtension == ".xls" ? FileFormat.Excel8 : FileFormat.OpenXMLWorkbook;
			string canonicalOutputPath = outputWorkbookPath.ToCanonicalPath();
			logger.Debug("Saving workbook to {0} with format {1}", canonicalOutputPath, saveFormat);
			workbook.SaveAs(canonicalOutputPath, saveFormat);
			workbook.Close();
		}

		public void ProtectWorksheets(string workbookPath)
		{
			logger.Trace("ProtectWorksheets");

			workbookPath = workbookPath.ToCanonicalPath();
			logger.Debug("Protecting worksheets for workbook: {0}", workbookPath);
			IWorkbook workbook = Factory.GetWorkbook(workbookPath);
			// Saving only on change leaves already protected workbooks untouched on disk.
			bool workbookChanged = false;
			foreach (IWorksheet worksheet in workbook.Worksheets)
			{
				if (!worksheet.ProtectContents)
				{
					// Protection is applied without a password.
					worksheet.Protect(null);
					workbookChanged = true;
				}
			}

			if (workbookChanged)
			{
				workbook.Save();
			}
			workbook.Close();
		}
	}
}
