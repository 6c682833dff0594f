/*
 * Slices two generated workbooks with CrossSection.SliceAndWrite and reads the output back to
 * check its layout: first grouped by account and file, then by period column with rotation. Read
 * flattens a rectangle of the output's Balance sheet into text and appends its used range.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SpreadsheetGear;

namespace MergeXLLib
{
	[TestFixture]
	public class CrossSectionSliceTests
	{
		/// <summary>
		/// Two workbooks (cell r,c holds 10r+c, plus 100 in B), accounts rows 2 and 1, periods
		/// columns 1 and 2; By File, then rotated By Column.
		/// </summary>
		[Test]
		public void SliceAndWrite()
		{
			var folder = Directory.CreateDirectory(Path.Combine(UI.Tests.TestRoot, "slice")).FullName;
			var books = new[] { "A", "B" }.Select((n, k) =>
			{
				var wb = Factory.GetWorkbook();
				wb.Worksheets[0].Name = "Balance";
				for (int r = 1; r <= 2; r++)
					for (int c = 1; c <= 2; c++)
						wb.Worksheets[0].Cells[r, c].Value = 100 * k + 10 * r + c;
				var path = Path.Combine(folder, n + ".xls");
				wb.SaveAs(path, FileFormat.Excel8);
				return new WorkbookVertex(null) { DisplayName = n, WorkbookPath = path };
			}).ToArray();
			var bp = new Blueprint("Balance")
			{
				RowNameMap = new Dictionary<int, string> { { 1, "Cash" }, { 2, "Debt" } },
				ColumnNameMap = new Dictionary<int, string> { { 1, "Y1" }, { 2, "Y2" } },
			};
			var cs = new CrossSection
			{
				OutputPath = Path.Combine(folder, "out.xlsx"),
				SheetNames = new[] { "Balance" },
				Workbooks = books,
				Grouping = CrossSectionGrouping.AccountFile,
				Rows = new Dictionary<string, IEnumerable<int>> { { "Balance", new[] { 2, 1 } } },
				Columns = new Dictionary<string, IEnumerable<int>> { { "Balance", new[] { 1, 2 } } },
			};

			// Rows lists Debt (2) before Cash (1), and the output keeps that order within each
			// workbook.
			CrossSection.SliceAndWrite(cs, new[] { bp }, null, null);
			// Row 0 holds the column names after two label columns; each later row is workbook,
			// account, Y1 value, Y2 value, e.g. A,Debt,21,22 from sheet row 2 of A.
			Assert.AreEqual(",,Y1,Y2;A,Debt,21,22;A,Cash,11,12;B,Debt,121,122;B,Cash,111,112 $A$1:$D$5", Read(cs.OutputPath, 5, 4));

			cs.Grouping = CrossSectionGrouping.PeriodColumn;
			cs.IsRotated = true;
			CrossSection.SliceAndWrite(cs, new[] { bp }, null, null);
			// Rotated: the accounts become columns and each period and workbook pair becomes a
			// row, e.g. Y1,B,121,111 holds column 1 of B for Debt, then for Cash.
			Assert.AreEqual(",,Debt,Cash;Y1,A,21,11;Y1,B,121,111;Y2,A,22,12;Y2,B,122,112 $A$1:$D$5", Read(cs.OutputPath, 5, 4));
		}

		/// <summary>
		/// Also checks that the output has one sheet only; null cells join as empty text.
		/// </summary>
		private static string Read(string path, int rows, int columns)
		{
			var wb = Factory.GetWorkbook(path);
			Assert.AreEqual(1, wb.Worksheets.Count);
			var sheet = wb.Worksheets["Balance"];
			return string.Join(";", Enumerable.Range(0, rows).Select(r =>
				string.Join(",", Enumerable.Range(0, columns).Select(c => sheet.Cells[r, c].Value)))) + " " + sheet.UsedRange.Address;
		}
	}
}
