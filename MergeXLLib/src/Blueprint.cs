using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MergeXLLib
{
	/// <summary>
	/// The kind of each marked cell of one template sheet, with the names of its rows and columns.
	/// </summary>
	public class Blueprint
	{
		private IDictionary<long, Cell> cells = new Dictionary<long, Cell>();
		private IDictionary<int, string> columnNameMap = new Dictionary<int, string>();
		private IDictionary<int, string> rowNameMap = new Dictionary<int, string>();

		public string Name { get; set; }

		/// <summary>
		/// Column index to the name read from the template.
		/// </summary>
		public IDictionary<int, string> ColumnNameMap
		{
			get { return columnNameMap; }
			set { columnNameMap = value ?? new Dictionary<int, string>(); }
		}

		/// <summary>
		/// Row index to the name read from the template.
		/// </summary>
		public IDictionary<int, string> RowNameMap
		{
			get { return rowNameMap; }
			set { rowNameMap = value ?? new Dictionary<int, string>(); }
		}

		public Blueprint() : this("")
		{
		}

		public Blueprint(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Clear where nothing is marked; setting Clear unmarks the cell.
		/// </summary>
		public BlueprintCell this[int column, int row]
		{
			get
			{
				Cell cell;
				return cells.TryGetValue(Cell.Pack(column, row), out cell) ? cell.Type : BlueprintCell.Clear;
			}
			set
			{
				if (value == BlueprintCell.Clear)
					cells.Remove(Cell.Pack(column, row));
				else
					cells[Cell.Pack(column, row)] = new Cell(column, row, value);
			}
		}

		/// <summary>
		/// Copies of the marked cells, row by row.
		/// </summary>
		public IEnumerable<Cell> Cells()
		{
			return cells.Values.OrderBy(c => c.Row).ThenBy(c => c.Column).Select(c => new Cell(c.Column, c.Row, c.Type)).ToArray();
		}

		public IEnumerable<Cell> Cells(BlueprintCell type)
		{
			return Cells().Where(c => c.Type == type).ToArray();
		}

		public XElement ToXElement()
		{
			return new XElement("blueprint",
				new XAttribute("name", Name),
				Cells().Select(c => new XElement("cell",
					new XAttribute("c", c.Column), new XAttribute("r", c.Row), new XAttribute("t", (int)c.Type))),
				new XElement("columnNames", ColumnNameMap.Select(kv => new XElement("name", new XAttribute("c", kv.Key), kv.Value))),
				new XElement("rowNames", RowNameMap.Select(kv => new XElement("name", new XAttribute("r", kv.Key), kv.Value))));
		}

		public Blueprint FromXElement(XElement element)
		{
			Name = element.Attribute("name").Value;
			foreach (var c in element.Elements("cell"))
			{
				this[(int)c.Attribute("c"), (int)c.Attribute("r")] = (BlueprintCell)(int)c.Attribute("t");
			}
			ColumnNameMap = element.Element("columnNames").Elements("name").ToDictionary(n => (int)n.Attribute("c"), n => n.Value);
			RowNameMap = element.Element("rowNames").Elements("name").ToDictionary(n => (int)n.Attribute("r"), n => n.Value);
			return this;
		}
	}
}
