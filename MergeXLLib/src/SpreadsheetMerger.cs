using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using SpreadsheetGear;

namespace MergeXLLib
{
	/// <summary>
	/// Merges the data cells of every consolidated workbook's sources into it.
	/// </summary>
	public static class SpreadsheetMerger
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Merges every consolidated workbook, deepest first, so a consolidated source is read after
		/// this merge wrote it. Cancelling stops it between workbooks with OperationCanceledException;
		/// a missing source file stops it with FileNotFoundException.
		/// </summary>
		public static void MergeAndWrite(Application app, IWorkbookWriter writer, IProgress<object> progress, CancellationToken token = default(CancellationToken))
		{
			logger.Trace("MergeAndWrite");
			var merged = new HashSet<WorkbookVertex>();
			foreach (var wb in app.TopLevelWorkbooks().ToArray())
			{
				Merge(app, wb, writer, progress, token, merged);
			}
		}

		/// <summary>
		/// Merges the workbook's consolidated sources, then writes onto the template the sum of its
		/// sources' data cells per blueprint sheet; a credit sheet counts negative.
		/// </summary>
		private static void Merge(Application app, WorkbookVertex wb, IWorkbookWriter writer, IProgress<object> progress, CancellationToken token, ISet<WorkbookVertex> merged)
		{
			if (!wb.IsConsolidated || !merged.Add(wb))
				return;

			foreach (var source in wb.Sources.ToArray())
			{
				Merge(app, source, writer, progress, token, merged);
			}

			token.ThrowIfCancellationRequested();
			var path = wb.WorkbookPath.ToCanonicalPath();
			logger.Info("Merging workbook {0}", path);

			var books = new Dictionary<string, IWorkbook>();
			var result = Factory.GetWorkbook();
			var sheets = new List<IWorksheet>();
			foreach (var bp in app.Blueprints)
			{
				logger.Debug("Merging sheet {0}", bp.Name);
				var sheet = result.Worksheets.Add();
				sheet.Name = bp.Name;
				sheets.Add(sheet);

				// Each source sheet with its sign
				var sources = new List<Tuple<IWorksheet, double>>();
				var sv = wb.SpreadsheetVertices.FirstOrDefault(s => s.BlueprintName == bp.Name);
				foreach (var s in sv == null ? Enumerable.Empty<SpreadsheetVertex>() : app.Sources(sv))
				{
					var sourceSheet = Open(s.WorkbookVertex.WorkbookPath, books).Worksheets[s.SpreadsheetName];
					if (sourceSheet == null)
						logger.Warn("Missing sheet {0} in {1}", s.SpreadsheetName, s.WorkbookVertex.WorkbookPath);
					else
						sources.Add(Tuple.Create(sourceSheet, s.IsCredit ? -1.0 : 1.0));
				}

				foreach (var c in bp.Cells(BlueprintCell.Data))
				{
					// Text and empty cells add nothing
					sheet.Cells[c.Row, c.Column].Value = sources.Sum(s =>
					{
						var v = s.Item1.Cells[c.Row, c.Column].Value;
						return v is double ? (double)v * s.Item2 : 0;
					});
				}
			}

			writer.WriteWithTemplate(app.TemplateWorkbookPath, sheets, path);
			wb.Properties.LastCalculated = DateTime.Now;

			if (progress != null)
				progress.Report(path);
		}

		/// <summary>
		/// Opens each source file once per merged workbook.
		/// </summary>
		private static IWorkbook Open(string workbookPath, IDictionary<string, IWorkbook> books)
		{
			var path = workbookPath.ToCanonicalPath();
			IWorkbook book;
			if (!books.TryGetValue(path, out book))
			{
				if (!File.Exists(path))
				{
					logger.Error("Missing source workbook {0}", path);
					throw new FileNotFoundException(string.Format("Source workbook not found: {0}", path), path);
				}
				books[path] = book = Factory.GetWorkbook(path);
			}
			return book;
		}
	}
}
