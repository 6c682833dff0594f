/*
 * Checks that Maintenance.RunMacro runs generated VBA on a saved workbook and writes the result to
 * a separate file. Two 25×25 sheets of random integers are saved in Excel 8 format, and a macro
 * inserting one whole row on each sheet is run. Rows above the insertion must be unchanged, and
 * rows below must be shifted down by one.
 */
using System;
using System.CodeDom.Compiler;
using System.Text;
using SpreadsheetGear;
using NUnit.Framework;

namespace MergeXLLib.Excel
{
	[TestFixture, Category("Excel")]
	public class MaintenanceTests
	{
		[Test]
		public void SimpleMacro()
		{
			TempFileCollection inputTempFiles = new TempFileCollection();
			TempFileCollection outputTempFiles = new TempFileCollection();
			string inputPath = inputTempFiles.AddExtension("xls");
			string outputPath = outputTempFiles.AddExtension("xls");
			IWorkbook book = Factory.GetWorkbook();
			string[] worksheetNames = { "Sheet1", "Sheet2" };
			Random r = new Random();
			int size = 25;
			foreach (var s in worksheetNames)
			{
				var sheet = book.Worksheets[s];
				// The default workbook may lack a sheet of this name, so any missing sheet is
				// added and renamed.
				if (sheet == null)
				{
					sheet = book.Worksheets.Add();
					sheet.Name = s;
				}
				for (int row = 0; row < size; ++row)
				{
					for (int col = 0; col < size; ++col)
					{
						sheet.Cells[row, col].Value = r.Next();
					}
				}
			}
			book.SaveAs(inputPath, FileFormat.Excel8);
			string macroName = string.Format("{0}MaintenanceMacro", Application.AppName);
			// 25 / 2 = 12, a zero-based row; the macro uses "A13" because Excel's A1 references
			// count from 1.
			int insertRowStart = size / 2;
			var codeBuilder = new StringBuilder(string.Format("Sub {0}()\n", macroName));
			foreach (string s in worksheetNames)
			{
				codeBuilder.AppendFormat("Worksheets(\"{0}\").Range(\"A{1}\").EntireRow.Insert\n",
					s, insertRowStart + 1);
			}
			codeBuilder.Append("End Sub");
			string code = codeBuilder.ToString();
			Maintenance.RunMacro(Tests.ExcelApp, macroName, code, inputPath, "Sheet1", outputPath);
			IWorkbook resultBook = Factory.GetWorkbook(outputPath);
			foreach (var ws in worksheetNames)
			{
				// Original values come from the in-memory book. The macro's result is read back
				// from outputPath.
				var originalSheet = book.Worksheets[ws];
				var resultSheet = resultBook.Worksheets[ws];
				Assert.IsNotNull(resultSheet, "Sheet missing: {0}", ws);
				// Rows 0–11 must match exactly; the inserted row 12 is blank and skipped.
				for (int row = 0; row < insertRowStart; ++row)
				{
					for (int col = 0; col < size; ++col)
					{
						Assert.AreEqual(originalSheet.Cells[row, col].Value,
							resultSheet.Cells[row, col].Value,
							"Value mismatch at {0}", Cell.ToExcelName(col, row));
					}
				}
				for (int row = insertRowStart + 1; row < size; ++row)
				{
					for (int col = 0; col < size; ++col)
					{
						// Result row r holds original row r − 1, so result rows 13–24 hold
						// original rows 12–23.
						Assert.AreEqual(originalSheet.Cells[row - 1, col].Value,
							resultSheet.Cells[row, col].Value,
							"Value mismatch at {0}", Cell.ToExcelName(col, row));
					}
				}
			}
			inputTempFiles.Delete();
			outputTempFiles.Delete();
		}
	}
}
