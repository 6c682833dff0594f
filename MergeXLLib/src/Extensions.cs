using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SpreadsheetGear;

namespace MergeXLLib
{
	public static class Extensions
	{
		/// <summary>
		/// Expands environment variables such as %XL_APPROOT% and makes the path full.
		/// </summary>
		public static string ToCanonicalPath(this string path)
		{
			return Path.GetFullPath(Environment.ExpandEnvironmentVariables(path));
		}

		/// <summary>
		/// The range that just covers the cells holding a value or a formula; the first cell where
		/// there is none.
		/// </summary>
		public static IRange TrueUsedRange(this IWorksheet worksheet)
		{
			var used = worksheet.UsedRange.Cells.Cast<IRange>().Where(c => c.Value != null || c.HasFormula).ToArray();
			if (used.Length == 0)
				return worksheet.Cells[0, 0];

			return worksheet.Cells[used.Min(c => c.Row), used.Min(c => c.Column), used.Max(c => c.Row), used.Max(c => c.Column)];
		}

		/// <summary>
		/// The child's value as the default's type, or the default where the child is missing.
		/// </summary>
		public static T ElementDefault<T>(this XElement element, string name, T defaultValue)
		{
			var child = element.Element(name);
			return child == null ? defaultValue : (T)Convert.ChangeType(child.Value, typeof(T), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Deletes every worksheet whose name is not given.
		/// </summary>
		public static void KeepOnlyWorksheets(this IWorksheets worksheets, IEnumerable<string> names)
		{
			foreach (var sheet in worksheets.Cast<IWorksheet>().Where(s => !names.Contains(s.Name)).ToArray())
			{
				sheet.Delete();
			}
		}

		/// <summary>
		/// Serializes without the xsi and xsd namespace declarations.
		/// </summary>
		public static XElement SerializeAsXElement(this XmlSerializer serializer, object o)
		{
			var doc = new XDocument();
			using (var writer = doc.CreateWriter())
			{
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add("", "");
				serializer.Serialize(writer, o, namespaces);
			}
			return doc.Root;
		}
	}

	/// <summary>
	/// Hands each report on to an action; a null action reports nothing.
	/// </summary>
	public class Progress<T> : IProgress<T>
	{
		private Action<T> action;

		public Progress(Action<T> action)
		{
			this.action = action;
		}

		public void Report(T value)
		{
			if (action != null)
				action(value);
		}
	}
}
