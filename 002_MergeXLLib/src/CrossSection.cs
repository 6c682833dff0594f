using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NLog;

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
		/// Writes the cross-section's output workbook.
		/// </summary>
		public static void SliceAndWrite(CrossSection section, IEnumerable<Blueprint> blueprints, string templatePath, IWorkbookWriter writer)
		{
			throw new NotImplementedException();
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
