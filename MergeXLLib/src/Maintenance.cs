using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ionic.Zip;
using NUnit.Framework;
using NLog;
using SpreadsheetGear;
using Factory = SpreadsheetGear.Factory;
using ValueType = SpreadsheetGear.ValueType;


namespace MergeXLLib
{
	/// <summary>
	/// Implementation of maintenance operations
	/// </summary>
	public static partial class Maintenance
	{
		#region Private data

		private static Logger logger = LogManager.GetCurrentClassLogger();

		#endregion

		#region Public static methods

		/// <summary>
		/// Verifies a workbook against a single sheet from the blueprint
		/// </summary>
		/// <param name="inputSheet">Sheet from the input workbook we're verifying</param>
		/// <param name="blueprintCells">A list of cells from the blueprint, <b>including</b> non-verification cells</param>
		/// <param name="blueprintSheet">Sheet from the blueprint workbook</param>
		/// <returns>A list of errors if the sheet is not valid.  It should be empty otherwise.</returns>
		public static IEnumerable<VerifyError> VerifyWorksheet(IWorksheet inputSheet, IEnumerable<Cell> blueprintCells, IWorksheet blueprintSheet)
		{
			logger.Trace("VerifyWorksheet");

			var errors = new List<VerifyError>();

			foreach (var c in blueprintCells)
			{
				// We know local cells won't match
				if (c.Type == BlueprintCell.Local)
					continue;

				// Cells are addressed by the blueprint cell's row and column, so both sheets are
				// read at the same position.
				var bc = blueprintSheet.Cells[c.Row, c.Column];
				var ic = inputSheet.Cells[c.Row, c.Column];
				// Formatting through string.Format turns a null value into an empty string, so
				// empty cells compare as "".
				var iv = string.Format("{0}", ic.Value).Trim();

				// If the blueprint has a formula, make sure the input has a matching one
				if (bc.HasFormula)
				{
					// A formula cell is checked only by formula text; its computed value is never
					// compared.
					if (!ic.HasFormula)
					{
						errors.Add(new VerifyError(VerifyErrorType.FormulaMissing, inputSheet.Name, bc.Column, bc.Row, bc.Formula, ic.Value));
					}
					else if (ic.Formula != bc.Formula)
					{
						errors.Add(new VerifyError(VerifyErrorType.FormulaWrong, inputSheet.Name, bc.Column, bc.Row, bc.Formula, ic.Formula));
					}
				}
				else
				{
					// Doesn't have a forumla.  Check the type of data required.
					if (c.Type == BlueprintCell.Data)
					{
						// Blank data cells are allowed; only non-empty values that are not numbers
						// are reported.
						if (!string.IsNullOrEmpty(iv) && (ic.ValueType != ValueType.Number))
						{
							errors.Add(new VerifyError(VerifyErrorType.NonNumericData, inputSheet.Name, bc.Column, bc.Row, ic.Value));
						}
					}
					else
					{
						// It should match the corresponding cell in the blueprint
						var bv = string.Format("{0}", bc.Value).Trim();
						// Values are compared as trimmed text, so 1 and "1" match, while leading
						// or trailing spaces are ignored.
						if (bv != iv)
						{
							errors.Add(new VerifyError(VerifyErrorType.CellContentsWrong, inputSheet.Name,
																				 bc.Column, bc.Row, bc.Value, ic.Value));
						}
					}
				}
			}

			return errors;
		}

		/// <summary>
		/// Verifies the sheets of a workbook against a blueprint
		/// </summary>
		/// <param name="inputWorkbook">Workbook to verify</param>
		/// <param name="blueprints">Enumeration of blueprints to verify against</param>
		/// <param name="templateWorkbook">Workbook containing formulas and empty sheets where the blueprints come from</param>
		/// <returns>Enumeration of verification errors - empty if the workbook is verified</returns>
		public static IEnumerable<VerifyError> VerifyWorkbook(IWorkbook inputWorkbook, IEnumerable<Blueprint> blueprints, IWorkbook templateWorkbook)
		{
			logger.Trace("VerifyWorkbook");

			var result = new List<VerifyError>();

			logger.Info("Verifying workbook {0}", inputWorkbook.FullName);

			// Check each blueprint/worksheet
			foreach (var bp in blueprints)
			{
				logger.Debug("Verifying sheet {0}", bp.Name);

				var blueprintSheet = templateWorkbook.Worksheets[bp.Name];
				// NUnit's Assert is used as a runtime check, so a missing template sheet throws an
				// assertion exception instead of returning an error.
				Assert.IsNotNull(blueprintSheet, "Missing sheet {0} in blueprint workbook", bp.Name);

				// Convert the blueprint sheet to a dictionary of Cell values keyed by packed (column,row) so we don't include empty values when comparing
				var blueprintCells = blueprintSheet.TrueUsedRange().Cells.Cast<IRange>()
					.Select(c => new Cell(c.Column, c.Row)).ToDictionary(c => Cell.Pack(c.Column, c.Row), c => c);

				// Overlay the blueprint on top of it
				foreach (var c in bp.Cells())
				{
					var xy = Cell.Pack(c.Column, c.Row);
					if (blueprintCells.ContainsKey(xy))
					{
						// The blueprint's type wins over the default while keeping the existing
						// Cell object; a cell used in the blueprint but empty in the template is
						// added.
						blueprintCells[xy].Type = c.Type;
					}
					else
					{
						blueprintCells[xy] = c;
					}
				}

				// A missing input sheet becomes a reported error, unlike a missing template sheet,
				// which throws.
				var sheet = inputWorkbook.Worksheets[bp.Name];
				if (sheet == null)
				{
					var error = new VerifyError(VerifyErrorType.WorksheetMissing, bp.Name);
					result.Add(error);

					logger.Trace("New error: {0}", error);
				}
				else
					result.AddRange(VerifyWorksheet(sheet, blueprintCells.Values, blueprintSheet));
			}

			return result;
		}

		/// <summary>
		/// Verifies multiple workbooks
		/// </summary>
		/// <param name="workbookPaths">List of workbook to verify</param>
		/// <param name="blueprints">Enumeration of blueprints to verify against</param>
		/// <param name="templatePath">Path to the workbook containing formulas and empty sheets where the blueprints come from</param>
		/// <param name="progress"></param>
		/// <returns>Enumeration of workbooks and verification errors for each - empty enumeration if the workbook is verified</returns>
		public static IDictionary<string, IEnumerable<VerifyError>> VerifyWorkbooks(IEnumerable<string> workbookPaths,
		                                                                            IEnumerable<Blueprint> blueprints,
		                                                                            string templatePath,
		                                                                            IProgress<object> progress = null)
		{
			logger.Trace("VerifyWorkbooks");

			var result = new Dictionary<string, IEnumerable<VerifyError>>();

			// Load the template into memory only once
			templatePath = templatePath.ToCanonicalPath();
			var templateWorkbook = Factory.GetWorkbook(templatePath);
			// Results are keyed by canonical path, so two inputs that resolve to the same file
			// keep only the last result.
			foreach (var p in workbookPaths.Select(p => p.ToCanonicalPath()))
			{
				if (File.Exists(p))
				{
					var workbook = Factory.GetWorkbook(p);
					result[p] = VerifyWorkbook(workbook, blueprints, templateWorkbook);
				}
				else
				{
					// A missing file yields one workbook-level error rather than an absent entry,
					// so every requested path appears in the result.
					result[p] = new[] {new VerifyError(VerifyErrorType.WorkbookMissing)};
				}

				if (progress != null)
					progress.Report(p);
			}

			return result;
		}

		/// <summary>
		/// Conforms the contents of a workbook to match a blueprint by creating a new workbook with only the correct sheets
		/// </summary>
		/// <param name="inputWorkbook">Workbook to conform</param>
		/// <param name="blueprints">Enumeration of Blueprints describing each sheet</param>
		/// <param name="blueprintWorkbook">Workbook containing sheets defined in blueprints</param>
		/// <returns>A new workbook containing only sheets identified in the list of blueprints</returns>
		public static IWorkbook Conform(IWorkbook inputWorkbook, IEnumerable<Blueprint> blueprints, IWorkbook blueprintWorkbook)
		{
			logger.Trace("Conform");

			logger.Info("Conforming {0} to blueprint", inputWorkbook.FullName);

			var result = Factory.GetWorkbook();
			foreach (var bp in blueprints)
			{
				logger.Debug("Conforming sheet {0}", bp.Name);
				var blueprintSheet = blueprintWorkbook.Worksheets[bp.Name];
				Assert.IsNotNull(blueprintSheet, "Missing sheet {0} in blueprint workbook", bp.Name);

				var sheet = inputWorkbook.Worksheets[bp.Name];
				Assert.IsNotNull(sheet, "Missing sheet {0} in input workbook", bp.Name);

				// Sheets are added in blueprint order; the default sheet created with the workbook
				// is removed afterwards.
				var newSheet = result.Worksheets.Add();
				newSheet.Name = bp.Name;

				foreach (var c in bp.Cells())
				{
					switch (c.Type)
					{
						case BlueprintCell.ColumnName:
							// Column and row names come from the blueprint maps, so a missing map
							// entry throws KeyNotFoundException.
							newSheet.Cells[c.Row, c.Column].Value = bp.ColumnNameMap[c.Column];
							break;

						case BlueprintCell.RowName:
							newSheet.Cells[c.Row, c.Column].Value = bp.RowNameMap[c.Row];
							break;

						case BlueprintCell.Data:
							var ic = sheet.Cells[c.Row, c.Column];
							// Formula data cells are left empty in the result; only literal values
							// are copied.
							if (!ic.HasFormula)
							{
								newSheet.Cells[c.Row, c.Column].Value = ic.Value;
							}
							break;

						case BlueprintCell.Local:
							// Local cells keep the input's own formula text rather than the
							// template's.
							newSheet.Cells[c.Row, c.Column].Formula = sheet.Cells[c.Row, c.Column].Formula;
							break;
					}
				}
			}

			// Remove any extra sheets from the new workbook
			result.Worksheets.KeepOnlyWorksheets(blueprints.Select(bp => bp.Name));

			return result;
		}

		/// <summary>
		/// Conforms an array of workbooks and writes the conformed results to a target file name
		/// </summary>
		/// <param name="workbookPaths">Paths to all the workbooks to read</param>
		/// <param name="blueprints">Blueprints to conform against</param>
		/// <param name="templateWorkbookPath">Template workbook to conform against</param>
		/// <param name="writer">Workbook level writer object for overwriting the existing workbooks</param>
		/// <param name="token">Cancellation token</param>
		/// <param name="progress">Callback to report progress</param>
		public static void ConformAndWrite(IEnumerable<string> workbookPaths, 
			IEnumerable<Blueprint> blueprints, 
			string templateWorkbookPath, 
			IWorkbookWriter writer, 
			CancellationToken token, 
			IProgress<object> progress = null)
		{
			logger.Trace("ConformAndWrite");

			// Load the input workbooks in parallel and conform them
			var paths = workbookPaths.Select(p => p.ToCanonicalPath());

			// Use a thread-safe dictionary
			var workbooks = new ConcurrentDictionary<string, IWorkbook>();
			// Conforming runs in parallel; cancellation is checked only after all workbooks
			// finish, not during this loop.
			Parallel.ForEach(paths, workbookPath =>
			{
				// We must create a workbook for each thread
				var templateWorkbook = Factory.GetWorkbook(templateWorkbookPath.ToCanonicalPath());
				var inputWorkbook = Factory.GetWorkbook(workbookPath);
				workbooks[workbookPath] = Conform(inputWorkbook, blueprints, templateWorkbook);

				if (progress != null)
					progress.Report(workbookPath);
			});

			if (token.IsCancellationRequested)
			{
				logger.Debug("Cancelled before temporary write");
				return;
			}

			// Write to temporary names 
			var tempFileCollections = new List<TempFileCollection>();
			var pathMap = new Dictionary<string, string>();
			try
			{
				foreach (var kv in workbooks)
				{
					var workbookPath = kv.Key;
					var workbook = kv.Value;
		
					// Make sure we can write to the workbook
					try
					{
						// Opening for write and closing at once checks access before any output is
						// produced; a locked file stops the whole run before originals are touched.
						using (File.OpenWrite(workbookPath)){}
					}
					catch (Exception ex)
					{
						logger.Error("Workbook is not writable: {0}", workbookPath);
						throw new WorkbookNotWritableException(workbookPath, ex);
					}

					var temps = new TempFileCollection();
					tempFileCollections.Add(temps);
					// Substring(1) drops the dot from the extension; a path with no extension makes
					// Substring throw.
					var tempName = temps.AddExtension(Path.GetExtension(workbookPath).Substring(1));

					logger.Debug("Writing workbook {0} to {1}", workbookPath, tempName);

					// No cells are cleared
					writer.WriteWithTemplate(templateWorkbookPath, workbook.Worksheets.Cast<IWorksheet>(), tempName, false, null);
					// The map runs from temporary file to original, so the copy loop below overwrites
					// each original with its conformed version.
					pathMap[tempName] = workbookPath;

					if (progress != null)
						progress.Report(workbookPath);
				}

				if (token.IsCancellationRequested)
				{
					logger.Debug("Cancelled before write");
					return;
				}

				// Rewrite the original ones 
				foreach (var kv in pathMap)
				{
					// Originals are replaced only after every temporary file was written, so a failure
					// while writing leaves every original unchanged.
					File.Copy(kv.Key, kv.Value, true);
				}
			}
			finally
			{
				// We need to make sure to delete the temp files that were created for the conform
				foreach (var temp in tempFileCollections)
				{
					// Temporary files are deleted also when the run is cancelled or fails after some
					// of them were written.
					temp.Delete();
				}
			}
		}

		#endregion 
	}
}
