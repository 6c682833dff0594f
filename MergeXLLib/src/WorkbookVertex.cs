using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace MergeXLLib
{
	/// <summary>
	/// A workbook in the application's tree. The properties marked XmlAttribute are what the graph
	/// file keeps; the rest comes from application.xml.
	/// </summary>
	public class WorkbookVertex
	{
		private Application app;
		private IEnumerable<SpreadsheetVertex> spreadsheetVertices = Enumerable.Empty<SpreadsheetVertex>();

		[XmlAttribute]
		public string Id { get; set; }

		[XmlAttribute]
		public string DisplayName { get; set; }

		[XmlAttribute]
		public string WorkbookPath { get; set; }

		/// <summary>
		/// Shared by every vertex of the same file.
		/// </summary>
		public WorkbookProperties Properties { get; set; }

		public bool IsConsolidated
		{
			get { return Properties.IsConsolidated; }
			set { Properties.IsConsolidated = value; }
		}

		public string Code
		{
			get { return Properties.Code; }
			set { Properties.Code = value; }
		}

		/// <summary>
		/// The workbooks merged into this one.
		/// </summary>
		public IEnumerable<WorkbookVertex> Sources
		{
			get { return app.Sources(this); }
		}

		/// <summary>
		/// The workbook this one is merged into.
		/// </summary>
		public IEnumerable<WorkbookVertex> Targets
		{
			get { return app.Targets(this); }
		}

		public IEnumerable<SpreadsheetVertex> SpreadsheetVertices
		{
			get { return spreadsheetVertices; }
			set { spreadsheetVertices = value ?? Enumerable.Empty<SpreadsheetVertex>(); }
		}

		public WorkbookVertex(Application app)
		{
			this.app = app;
		}

		/// <summary>
		/// False where the name holds a character that a file name can't hold.
		/// </summary>
		public static bool IsValidName(string name)
		{
			return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}
	}

	/// <summary>
	/// One blueprint sheet of a workbook in the application's tree.
	/// </summary>
	public class SpreadsheetVertex
	{
		private WorkbookVertex workbookVertex;

		[XmlAttribute]
		public string Id { get; set; }

		[XmlAttribute]
		public string SpreadsheetName { get; set; }

		[XmlAttribute]
		public string BlueprintName { get; set; }

		[XmlAttribute]
		public string WorkbookId { get; set; }

		/// <summary>
		/// A credit sheet counts negative in a merge.
		/// </summary>
		[XmlAttribute]
		public bool IsCredit { get; set; }

		/// <summary>
		/// Setting it sets WorkbookId; the graph file keeps only the Id.
		/// </summary>
		public WorkbookVertex WorkbookVertex
		{
			get { return workbookVertex; }
			set
			{
				workbookVertex = value;
				WorkbookId = value.Id;
			}
		}

		public SpreadsheetVertex()
		{
		}

		public SpreadsheetVertex(string name)
		{
			SpreadsheetName = name;
		}
	}

	/// <summary>
	/// What application.xml keeps of a workbook file, under the element "workbook".
	/// </summary>
	[XmlRoot("workbook")]
	public class WorkbookProperties
	{
		public string WorkbookPath { get; set; }
		public string Code { get; set; }
		public bool IsConsolidated { get; set; }

		/// <summary>
		/// The time of the last merge into this workbook; MinValue where it was never merged.
		/// </summary>
		public System.DateTime LastCalculated { get; set; }
	}
}
