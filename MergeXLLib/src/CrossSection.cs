using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NLog;
using SpreadsheetGear;

namespace MergeXLLib
{
	/// <summary>
	/// Chosen rows (accounts) and columns (periods) of some blueprint sheets, taken from chosen
	/// workbooks and laid out in one output workbook.
	/// </summary>
	public class CrossSection
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public string DisplayName { get; set; }
		public string OutputPath { get; set; }
		public IEnumerable<string> SheetNames { get; set; }
		public CrossSectionGrouping Grouping { get; set; }
		public bool IsRotated { get; set; }
		public bool HasUnderlay { get; set; }
		public string UnderlayPath { get; set; }
		public IEnumerable<WorkbookVertex> Workbooks { get; set; }

		/// <summary>
		/// Sheet name to the chosen column indices.
		/// </summary>
		public IDictionary<string, IEnumerable<int>> Columns { get; set; }

		/// <summary>
		/// Sheet name to the chosen row indices.
		/// </summary>
		public IDictionary<string, IEnumerable<int>> Rows { get; set; }

		public CrossSection()
		{
			DisplayName = "";
			OutputPath = "";
			UnderlayPath = "";
			SheetNames = Enumerable.Empty<string>();
			Workbooks = Enumerable.Empty<WorkbookVertex>();
			Columns = new Dictionary<string, IEnumerable<int>>();
			Rows = new Dictionary<string, IEnumerable<int>>();
		}

		/// <summary>
		/// Writes the cross-section's output workbook: a sheet per blueprint of SheetNames, onto
		/// the underlay through the writer or into a new workbook. The template is not needed:
		/// the names come from the blueprints.
		/// </summary>
		public static void SliceAndWrite(CrossSection section, IEnumerable<Blueprint> blueprints, string templatePath, IWorkbookWriter writer)
		{
			logger.Trace("SliceAndWrite");

			var workbook = Factory.GetWorkbook();
			var sheets = new List<IWorksheet>();
			foreach (var bp in blueprints.Where(b => section.SheetNames.Contains(b.Name)))
			{
				// The new workbook's default sheet takes the first blueprint sheet.
				var sheet = sheets.Count == 0 ? workbook.Worksheets[0] : workbook.Worksheets.Add();
				sheet.Name = bp.Name;
				section.Slice(bp.Name, bp.ColumnNameMap, bp.RowNameMap, sheet, 0, 0);
				sheets.Add(sheet);
			}

			var outputPath = section.OutputPath.ToCanonicalPath();
			logger.Debug("Writing cross-section {0} to {1}", section.DisplayName, outputPath);
			if (section.HasUnderlay)
				writer.WriteWithTemplate(section.UnderlayPath, sheets, outputPath);
			else
				workbook.SaveAs(outputPath, Path.GetExtension(outputPath).ToLower() == ".xls" ? FileFormat.Excel8 : FileFormat.OpenXMLWorkbook);
			workbook.Close();
		}

		/// <summary>
		/// Lays out the chosen cells of one sheet of every workbook with its top left corner at
		/// (row, column) of the output sheet. Unrotated, the Account groupings give a row per
		/// account and workbook, with label columns (group, other) and a header row of periods; the
		/// Period groupings give a column per period and workbook, with label rows and a header
		/// column of accounts. Nothing is done where the sheet has no rows or no columns chosen.
		/// </summary>
		public void Slice(string sheetName, IDictionary<int, string> columnNames, IDictionary<int, string> rowNames, IWorksheet outputSheet, int row, int column)
		{
			logger.Trace("Slice");

			IEnumerable<int> accounts, periods;
			if (!Rows.TryGetValue(sheetName, out accounts) || !Columns.TryGetValue(sheetName, out periods) || !accounts.Any() || !periods.Any())
			{
				logger.Debug("No rows or columns chosen in sheet {0}", sheetName);
				return;
			}

			Func<IDictionary<int, string>, int, string> name = (map, i) => map.ContainsKey(i) ? map[i] : "";
			var books = Workbooks.Select(wb => new { wb.DisplayName, Book = Factory.GetWorkbook(wb.WorkbookPath.ToCanonicalPath()) }).ToArray();
			bool byPeriod = Grouping == CrossSectionGrouping.PeriodColumn || Grouping == CrossSectionGrouping.PeriodFile;
			bool byFile = Grouping == CrossSectionGrouping.AccountFile || Grouping == CrossSectionGrouping.PeriodFile;
			var keys = byPeriod ? periods : accounts;
			var across = byPeriod ? accounts : periods;
			var keyNames = byPeriod ? columnNames : rowNames;

			// A line per key (account or period) and workbook, grouped by key or by workbook.
			var lines = byFile
				? books.SelectMany(b => keys.Select(k => new { Labels = new[] { b.DisplayName, name(keyNames, k) }, Key = k, Sheet = b.Book.Worksheets[sheetName] }))
				: keys.SelectMany(k => books.Select(b => new { Labels = new[] { name(keyNames, k), b.DisplayName }, Key = k, Sheet = b.Book.Worksheets[sheetName] }));
			Action<int, int, object> put = (i, j, value) =>
				(byPeriod != IsRotated ? outputSheet.Cells[row + j, column + i] : outputSheet.Cells[row + i, column + j]).Value = value;

			int n = 2;
			foreach (var a in across)
				put(0, n++, name(byPeriod ? rowNames : columnNames, a));
			int line = 1;
			foreach (var l in lines)
			{
				put(line, 0, l.Labels[0]);
				put(line, 1, l.Labels[1]);
				n = 2;
				foreach (var a in across)
					put(line, n++, (byPeriod ? l.Sheet.Cells[a, l.Key] : l.Sheet.Cells[l.Key, a]).Value);
				line++;
			}
			foreach (var b in books)
				b.Book.Close();
		}

		/// <summary>
		/// Workbooks are named by their vertex Id.
		/// </summary>
		public XElement ToXElement()
		{
			Func<string, IDictionary<string, IEnumerable<int>>, XElement> indices = (name, map) =>
				new XElement(name, map.Select(kv => new XElement("sheet", new XAttribute("name", kv.Key),
					kv.Value.Select(i => new XElement("i", i)))));

			return new XElement("crossSection",
				new XElement("name", DisplayName),
				new XElement("outputPath", OutputPath),
				new XElement("grouping", (int)Grouping),
				new XElement("rotated", IsRotated),
				new XElement("underlay", HasUnderlay),
				new XElement("underlayPath", UnderlayPath),
				new XElement("sheets", SheetNames.Select(s => new XElement("sheet", s))),
				new XElement("workbooks", Workbooks.Select(wb => new XElement("workbook", wb.Id))),
				indices("columns", Columns),
				indices("rows", Rows));
		}

		/// <summary>
		/// Workbook Ids that are not in the map are logged and dropped.
		/// </summary>
		public CrossSection FromXElement(XElement element, IDictionary<string, WorkbookVertex> workbooks)
		{
			Func<string, IDictionary<string, IEnumerable<int>>> indices = name =>
				element.Element(name).Elements("sheet").ToDictionary(s => s.Attribute("name").Value,
					s => (IEnumerable<int>)s.Elements("i").Select(i => (int)i).ToArray());

			DisplayName = element.Element("name").Value;
			OutputPath = element.Element("outputPath").Value;
			Grouping = (CrossSectionGrouping)(int)element.Element("grouping");
			IsRotated = (bool)element.Element("rotated");
			HasUnderlay = (bool)element.Element("underlay");
			UnderlayPath = element.Element("underlayPath").Value;
			SheetNames = element.Element("sheets").Elements("sheet").Select(s => s.Value).ToArray();
			var ids = element.Element("workbooks").Elements("workbook").Select(w => w.Value).ToArray();
			foreach (var id in ids.Where(id => !workbooks.ContainsKey(id)))
			{
				logger.Warn("Missing workbook id {0} in cross-section {1}", id, DisplayName);
			}
			Workbooks = ids.Where(workbooks.ContainsKey).Select(id => workbooks[id]).ToArray();
			Columns = indices("columns");
			Rows = indices("rows");
			return this;
		}
	}

	/// <summary>
	/// Compares every field by content: sequences in order, workbooks by Id.
	/// </summary>
	public class CrossSectionComparer : IEqualityComparer<CrossSection>
	{
		public bool Equals(CrossSection x, CrossSection y)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			return x.DisplayName == y.DisplayName
				&& x.OutputPath == y.OutputPath
				&& x.Grouping == y.Grouping
				&& x.IsRotated == y.IsRotated
				&& x.HasUnderlay == y.HasUnderlay
				&& x.UnderlayPath == y.UnderlayPath
				&& x.SheetNames.SequenceEqual(y.SheetNames)
				&& x.Workbooks.Select(wb => wb.Id).SequenceEqual(y.Workbooks.Select(wb => wb.Id))
				&& IndicesEqual(x.Columns, y.Columns)
				&& IndicesEqual(x.Rows, y.Rows);
		}

		public int GetHashCode(CrossSection obj)
		{
			return (obj.DisplayName ?? "").GetHashCode();
		}

		private static bool IndicesEqual(IDictionary<string, IEnumerable<int>> x, IDictionary<string, IEnumerable<int>> y)
		{
			return x.Count == y.Count
				&& x.All(kv => y.ContainsKey(kv.Key) && kv.Value.SequenceEqual(y[kv.Key]));
		}
	}
}
