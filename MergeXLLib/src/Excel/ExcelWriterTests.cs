/*
 * Exercises the merge-and-write path against the "Washington Group" sample in a writable copy of
 * the test share, using the shared Excel instance from Tests.ExcelApp.
 * MergeAndWriteWashingtonGroup loads the app, removes old consolidated outputs, merges, then
 * compares every blueprint Data cell of each written sheet with a reference workbook.
 * TopLevelFolderOnly and CrossSectionWriteWashingtonGroup drive the same work through the window
 * classes, with Moq views supplying what dialogs would return. The last two tests have no asserts,
 * so they pass as long as nothing throws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using SpreadsheetGear;
using NLog;
using NLog.Config;
using NLog.Targets;
using Moq;
using NUnit.Framework;
using MergeXLLib.UI;

namespace MergeXLLib.Excel
{
	[TestFixture, Category("Excel")]
	public class ExcelWriterTests
	{
		public static string WashingtonGroupWritePath = Path.Combine(Tests.TestRoot,
			"share", "Washington Group Writable");
		[SetUp]
		public void Setup()
		{
			// Installs a plain SynchronizationContext on the test thread before each test, so
			// SynchronizationContext.Current is not null while the test runs.
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
		}
		[Test]
		public void MergeAndWriteWashingtonGroup()
		{
			// Points the variable named by Application.AppRootName at the writable folder, so
			// workbook paths that refer to it expand into that folder via
			// ExpandEnvironmentVariables.
			Environment.SetEnvironmentVariable(Application.AppRootName,
				WashingtonGroupWritePath);
			Application loadApp = Application.FromOldApp(Path.Combine(WashingtonGroupWritePath,
				string.Format("Washington Group.{0}", Application.AppExtension)));
			// Deletes existing consolidated outputs first, so the comparison below cannot pass on
			// files left by an earlier run.
			foreach (var wb in loadApp.Workbooks)
			{
				if (wb.IsConsolidated)
				{
					string path = Environment.ExpandEnvironmentVariables(
						wb.WorkbookPath);
					if (File.Exists(path))
					{
						File.Delete(path);
					}
				}
			}
			var writer = new ExcelWorkbookWriter(Tests.ExcelApp);
			// Merge & write
			SpreadsheetMerger.MergeAndWrite(loadApp, writer, null);
			// Check consolidated sheets
			var blueprints = loadApp.Blueprints.ToDictionary(b => b.Name, b => b);
			foreach (var wb in loadApp.Workbooks)
			{
				// Only consolidated workbooks are produced by the merge, so only they are checked.
				if (!wb.IsConsolidated) { continue; }
				string outputPath = Environment.ExpandEnvironmentVariables(
					wb.WorkbookPath);
				// actualBook is the file just written. expectedBook is the reference copy with the
				// same file name under ApplicationTests.AppTestPath.
				var actualBook = Factory.GetWorkbook(outputPath);
				var expectedBook = Factory.GetWorkbook(Path.Combine(ApplicationTests.AppTestPath,
					Path.GetFileName(outputPath)));
				foreach (IWorksheet actualSheet in actualBook.Worksheets)
				{
					// Finds the vertex that produced this sheet by name; FirstOrDefault yields
					// null when none matches, which the assert reports.
					var sv = wb.SpreadsheetVertices
						.Where(vertex => vertex.SpreadsheetName == actualSheet.Name)
						.FirstOrDefault();
					Assert.IsNotNull(sv, "No vertex for sheet {0}", actualSheet.Name);
					var expectedSheet = expectedBook.Worksheets[actualSheet.Name];
					Assert.IsNotNull(expectedSheet, "Worksheet does not exist");
					Assert.IsTrue(blueprints.ContainsKey(sv.BlueprintName),
						"Blueprint missing");
					// Only cells the blueprint marks as Data are compared, so labels and formulas
					// elsewhere on the sheet may differ freely.
					foreach (var cell in blueprints[sv.BlueprintName].Cells(
						BlueprintCell.Data))
					{
						// The casts to double throw if either cell is empty or non-numeric, which
						// also fails the test.
						Assert.AreEqual(
							(double)expectedSheet.Cells[cell.Row, cell.Column].Value,
							(double)actualSheet.Cells[cell.Row, cell.Column].Value,
							"Mismatched cell data in {0} {1} at {2} ({3}, {4})",
							wb.WorkbookPath, actualSheet.Name, cell.ToExcelName(),
							cell.Column, cell.Row);
					}
				}
			}
		}
		[Test]
		public void TopLevelFolderOnly()
		{
			var mainView = new Mock<IMainWindowView>();
			var mainWindow = new MainWindow(mainView.Object);
			// Cube.Writer is static state shared with the UI classes, so it must be set before
			// NewApp and the later MergeAndWrite use it.
			UI.Cube.Writer = new ExcelWorkbookWriter(Tests.ExcelApp);
			mainWindow.NewApp();
			// Must be set up before AddWorkbook, which asks the view for the new workbook's path.
			mainView.Setup(v => v.GetNewWorkbookPath()).Returns(
				Path.Combine(WashingtonGroupWritePath, "Washington Group.xls"));
			mainWindow.AddWorkbook(true, true);
			// Setup blueprint
			var blueprintPath = Path.Combine(WashingtonGroupWritePath, "Blueprint.xls");
			// Moq hands back the current value of blueprintPath as the out argument whenever
			// GetBlueprintPath is called.
			mainView.Setup(v => v.GetBlueprintPath(out blueprintPath)).Returns(true);
			var bpView = new Mock<IBlueprintWindowView>();
			var bpWindow = new BlueprintWindow(bpView.Object);
			// Runs when EditBlueprint opens the editor, marking the single cell (1, 8) on "Balance
			// Sheet" as Data.
			mainView.Setup(v => v.ShowBlueprintEditor()).Callback(()
				=> bpWindow.SetCells(
					"Balance Sheet",
					new Cell[] { new Cell(1, 8) },
					BlueprintCell.Data));
			mainWindow.EditBlueprint();
			// Merge & write
			SpreadsheetMerger.MergeAndWrite(
				UI.Cube.App, UI.Cube.Writer, null);
		}
		[Test]
		public void CrossSectionWriteWashingtonGroup()
		{
			// Each name gets ".xls" appended and must match a workbook's DisplayName; First throws
			// if any is missing.
			string[] cityNames = { "Capetown", "Rio de Janero" };
			string blueprintPath = Path.Combine(WashingtonGroupWritePath, "Blueprint.xls");
			string appFilePath = Path.Combine(WashingtonGroupWritePath,
				string.Format("Washington Group.{0}", Application.AppExtension));
			var csView = new Mock<ICrossSectionWindowView>();
			var csWindow = new CrossSectionWindow(csView.Object);
			// Setup blueprint
			var bpView = new Mock<IBlueprintWindowView>();
			var bpWindow = new BlueprintWindow(bpView.Object);
			// Four bands of three (1–3, 5–7, 9–11, 13–15) are crossed with the ranges 8–9, 14–22,
			// 28–31 and 34, which line up with the numbered row labels set below.
			bpWindow.SetCells(
				"Income Statement",
				Cell.Rectangle(1, 8, 3, 9, BlueprintCell.Data)
				.Concat(Cell.Rectangle(5, 8, 7, 9, BlueprintCell.Data))
				.Concat(Cell.Rectangle(9, 8, 11, 9, BlueprintCell.Data))
				.Concat(Cell.Rectangle(13, 8, 15, 9, BlueprintCell.Data))
				.Concat(Cell.Rectangle(1, 14, 3, 22, BlueprintCell.Data))
				.Concat(Cell.Rectangle(5, 14, 7, 22, BlueprintCell.Data))
				.Concat(Cell.Rectangle(9, 14, 11, 22, BlueprintCell.Data))
				.Concat(Cell.Rectangle(13, 14, 15, 22, BlueprintCell.Data))
				.Concat(Cell.Rectangle(1, 28, 3, 31, BlueprintCell.Data))
				.Concat(Cell.Rectangle(5, 28, 7, 31, BlueprintCell.Data))
				.Concat(Cell.Rectangle(9, 28, 11, 31, BlueprintCell.Data))
				.Concat(Cell.Rectangle(13, 28, 15, 31, BlueprintCell.Data))
				.Concat(Cell.Rectangle(1, 34, 3, 34, BlueprintCell.Data))
				.Concat(Cell.Rectangle(5, 34, 7, 34, BlueprintCell.Data))
				.Concat(Cell.Rectangle(9, 34, 11, 34, BlueprintCell.Data))
				.Concat(Cell.Rectangle(13, 34, 15, 34, BlueprintCell.Data)));
			bpWindow.SetRowName("Income Statement", 0, new Dictionary<int, string>
        	{
            	{ 7, "Revenue"},
            	{ 8, "Product - net sales"},
            	{ 9, "Service - net sales"},
            	{ 11, "Total Revenue"},
            	{ 13, "Costs and Expenses"},
            	{ 14, "Cost of goods sold"},
            	{ 15, "Cost of services sold"},
            	{ 16, "Direct selling cost"},
            	{ 17, "Research and Technical"},
            	{ 18, "Administrative"},
            	{ 19, "Interest"},
            	{ 20, "Depreciation"},
            	{ 21, "Amortization"},
            	{ 22, "Special items"},
            	{ 24, "Total Costs and Expenses"},
            	{ 26, "Operating Income"},
            	{ 28, "Extraordinary items"},
            	{ 29, "Investment income"},
            	{ 30, "Sale of equity securities"},
            	{ 31, "Equity in net of affl co.s"},
            	{ 33, "Income before taxes"},
            	{ 34, "Provision for taxes"},
            	{ 36, "Net Income"}
        	});
			bpWindow.SetColumnName("Income Statement", 5, new Dictionary<int, string>
			{
				{ 1, "January"},
				{ 2, "February"},
				{ 3, "March"},
				{ 4, "Actual"},
				{ 5, "April"},
				{ 6, "May"},
				{ 7, "June"},
				{ 8, "Actual"},
				{ 9, "August"},
				{ 10, "September"},
				{ 11, "Actual"},
				{ 12, "October"},
				{ 13, "November"},
				{ 14, "December"},
				{ 15, "Actual"},
				{ 16, "Year"},
			});
			// Add cross sections
			var csCities = new CrossSection
			{
				DisplayName = "Cities.xls",
				OutputPath = Path.Combine(Application.AppRoot, "Cities.xls"),
				SheetNames = new string[] { "Income Statement" },
				Grouping = CrossSectionGrouping.AccountFile
			};
			// Each listed sheet starts with empty column and row selections; SetColumns and
			// SetRows fill them after AddNew.
			csCities.Columns = csCities.SheetNames.ToDictionary(s => s, s => Enumerable.Empty<int>());
			csCities.Rows = csCities.SheetNames.ToDictionary(s => s, s => Enumerable.Empty<int>());
			// AddNew obtains the cross-section through this out parameter, as if entered in the
			// details dialog.
			csView.Setup(v => v.GetNewDetails(out csCities)).Returns(true);
			csWindow.AddNew();
			csWindow.SetColumns("Income Statement", new int[] { 1, 2, 3 });
			csWindow.SetRows("Income Statement", new int[] { 8, 9, 11 });
			csWindow.SetWorkbooks(cityNames.Select(
				    city => Cube.App.Workbooks.First(
					    wb => wb.DisplayName == string.Format("{0}.xls", city))));
			csWindow.Select(csCities);
			// WaitForTasks keeps the test from returning while work started after Calculate is
			// still pending.
			csWindow.Calculate();
			csWindow.WaitForTasks();
		}
	}
}
