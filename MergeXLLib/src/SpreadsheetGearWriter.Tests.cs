/*
 * NUnit fixture for the SpreadsheetGear workbook writer, with its test path under the shared test
 * root.
 */
using System.IO;

using NUnit.Framework;

using SpreadsheetGear;
using QuickGraph;

namespace MergeXLLib
{
	[TestFixture]
	public class SpreadsheetGearWriterTests
	{
		public static string AppTestPath = Path.Combine(UI.Tests.TestRoot, "share", "Contoso Partners");

		[Test]
		public void Test1()
		{
		}
	}
}
