/*
 * NUnit tests for Maintenance.VerifyWorkbook. One loads a sample application from an old-format
 * file and expects each non-consolidated workbook to verify cleanly against the template. The
 * other builds a random blueprint and a matching template sheet and checks that the template
 * verifies cleanly against itself. It then writes an input sheet in which cells are randomly right
 * or wrong, recording the error each wrong cell should cause. Finally it compares that list with
 * the errors VerifyWorkbook reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.IO;

using NUnit.Framework;

using SpreadsheetGear;

using QuickGraph;

namespace MergeXLLib
{
	[TestFixture]
	public class MaintenanceTests
	{
		public static string AppTestPath = Path.Combine(UI.Tests.TestRoot, "share", "Contoso Partners");
		/// <summary>
		/// The generator is unseeded, so each run builds a different layout and a failure may not
		/// repeat.
		/// </summary>
		static Random rand = new Random();

		[Test]
		public void VerifyWashingtonGroup()
		{
			Environment.SetEnvironmentVariable(Application.AppRootName, ApplicationTests.AppTestPath);
			Application app = Application.FromOldApp(Path.Combine(AppTestPath, String.Format("Contoso Partners Old.{0}", Application.AppExtension)));

			IWorkbook templateWorkbook = Factory.GetWorkbook(app.TemplateWorkbookPath.ToCanonicalPath());
			foreach (WorkbookVertex workbook in app.Workbooks)
			{
				// Consolidated workbooks are not verified.
				if (workbook.IsConsolidated)
				{
					continue;
				}

				string workbookPath = workbook.WorkbookPath.ToCanonicalPath();
				IWorkbook inputWorkbook = Factory.GetWorkbook(workbookPath);
				var verifyErrors = Maintenance.VerifyWorkbook(inputWorkbook, app.Blueprints, templateWorkbook);
				CollectionAssert.IsEmpty(verifyErrors, "Errors in workbook {0}", workbookPath);
			}
		}

		[Test]
		public void VerifyBroken()
		{
			// Each of the 100 attempts places a data cell with a chance of one half, so a run has
			// about 50 data cells.
			int numCells = 100;
			int sizeIndicies = 10;
			var blueprint = new Blueprint("Data");
			for (int i = 0; i < sizeIndicies; i++)
			{
				// The name maps are keyed 1 to sizeIndicies, matching the i + 1 indexes used here.
				// RowName cells are later looked up by cell.Row and ColumnName cells by
				// cell.Column.
				blueprint[0, i + 1] = BlueprintCell.RowName;
				blueprint[i + 1, 0] = BlueprintCell.ColumnName;
			}
			for (int i = 0; i < numCells; i++)
			{
				if (rand.Next() % 2 == 0)
				{
					// Next(2, 100) gives 2 to 99. Both indexes are therefore at least 2, and a
					// data cell never lands on a name cell, which always has one index of 0. A
					// slot picked twice is just set again.
					blueprint[rand.Next(2, 100), rand.Next(2, 100)] = BlueprintCell.Data;
				}
			}
			blueprint.ColumnNameMap = Enumerable.Range(1, sizeIndicies).ToDictionary(i => i, i => String.Format("Column {0}", i));
			blueprint.RowNameMap = Enumerable.Range(1, sizeIndicies).ToDictionary(i => i, i => String.Format("Row {0}", i));

			IWorkbook templateWorkbook = Factory.GetWorkbook();
			IWorksheet templateSheet = templateWorkbook.Worksheets.Add();
			templateSheet.Name = blueprint.Name;
			foreach (var cell in blueprint.Cells())
			{
				switch (cell.Type)
				{
					case BlueprintCell.ColumnName:
						templateSheet.Cells[cell.Row, cell.Column].Value = blueprint.ColumnNameMap[cell.Column];
						break;
					case BlueprintCell.RowName:
						templateSheet.Cells[cell.Row, cell.Column].Value = blueprint.RowNameMap[cell.Row];
						break;
					// Each template data cell gets either a random number or the fixed formula
					// that the FormulaWrong and FormulaMissing errors below expect.
					case BlueprintCell.Data:
						if (rand.Next() % 2 == 0)
						{
							templateSheet.Cells[cell.Row, cell.Column].Value = rand.Next();
						}
						else
						{
							templateSheet.Cells[cell.Row, cell.Column].Formula = "=$A1 + $B1";
						}
						break;
				}
			}

			// With the template verified against itself, any error here would point at the
			// verifier rather than the input.
			CollectionAssert.IsEmpty(Maintenance.VerifyWorkbook(templateWorkbook, new[] { blueprint }, templateWorkbook));

			IWorkbook inputWorkbook = Factory.GetWorkbook();
			IWorksheet inputSheet = inputWorkbook.Worksheets.Add();
			inputSheet.Name = blueprint.Name;
			List<VerifyError> expectedErrors = new List<VerifyError>();
			// Each blueprint cell is written either correctly or with a deliberate mismatch. Each
			// mismatch adds the VerifyError that VerifyWorkbook is expected to report for it.
			foreach (Cell cell in blueprint.Cells())
			{
				switch (cell.Type)
				{
					case BlueprintCell.ColumnName:
						var colName = blueprint.ColumnNameMap[cell.Column];
						if (rand.Next() % 2 == 0)
						{
							inputSheet.Cells[cell.Row, cell.Column].Value = colName;
						}
						else
						{
							inputSheet.Cells[cell.Row, cell.Column].Value = "WRONG";
							expectedErrors.Add(new VerifyError(VerifyErrorType.CellContentsWrong, inputSheet.Name, cell.Column, cell.Row, colName, "WRONG"));
						}
						break;
					case BlueprintCell.RowName:
						var rowName = blueprint.RowNameMap[cell.Row];
						if (rand.Next() % 2 == 0)
						{
							inputSheet.Cells[cell.Row, cell.Column].Value = rowName;
						}
						else
						{
							inputSheet.Cells[cell.Row, cell.Column].Value = "WRONG";
							expectedErrors.Add(new VerifyError(VerifyErrorType.CellContentsWrong, inputSheet.Name, cell.Column, cell.Row, rowName, "WRONG"));
						}
						break;
					case BlueprintCell.Data:
						// The template cell decides the expected error. A formula cell given a
						// different formula expects FormulaWrong, and one given plain text expects
						// FormulaMissing. A value cell given text expects NonNumericData, which
						// takes no expected-value argument.
						if (templateSheet.Cells[cell.Row, cell.Column].HasFormula)
						{
							if (rand.Next() % 2 == 0)
							{
								inputSheet.Cells[cell.Row, cell.Column].Formula = "=$Q2 + $Z10";
								expectedErrors.Add(new VerifyError(VerifyErrorType.FormulaWrong, inputSheet.Name, cell.Column, cell.Row, "=$A1 + $B1", "=$Q2 + $Z10"));
							}
							else
							{
								inputSheet.Cells[cell.Row, cell.Column].Value = "WRONG";
								expectedErrors.Add(new VerifyError(VerifyErrorType.FormulaMissing, inputSheet.Name, cell.Column, cell.Row, "=$A1 + $B1", "WRONG"));
							}
						}
						else
						{
							if (rand.Next() % 2 == 0)
							{
								inputSheet.Cells[cell.Row, cell.Column].Value = rand.Next();
							}
							else
							{
								inputSheet.Cells[cell.Row, cell.Column].Value = "WRONG";
								expectedErrors.Add(new VerifyError(VerifyErrorType.NonNumericData, inputSheet.Name, cell.Column, cell.Row, "WRONG"));
							}
						}
						break;
				}
			}

			var resultErrors = Maintenance.VerifyWorkbook(inputWorkbook, new[] { blueprint }, templateWorkbook);
			// Counts are checked first. The lists are then matched by ToString text, ignoring
			// order, so two errors count as equal here when their text matches.
			Assert.AreEqual(expectedErrors.Count, resultErrors.Count(), "Different number of errors than expected");
			CollectionAssert.AreEquivalent(expectedErrors.Select(e => e.ToString()).ToArray(), resultErrors.Select(e => e.ToString()).ToArray(), "Verify errors don't match");
		}
	}
}
