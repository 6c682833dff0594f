/*
 * Tests for CrossSection cover three things: equality through CrossSectionComparer, the XML round
 * trip, and slicing a sheet that has no row or column lists. The equality test builds two
 * cross-sections with the same contents. It then changes one property at a time and puts it back
 * before the next change. The round-trip test writes a cross-section to an XElement and reads it
 * back. The last test loads an app file from the test folder and passes as long as Slice does not
 * throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;

namespace MergeXLLib
{
	/// <summary>
	/// Tests for the CrossSection class
	/// </summary>
	[TestFixture]
	public class CrossSectionTests
	{
		/// <summary>
		/// All tests compare through this one shared comparer instead of calling Equals on
		/// CrossSection.
		/// </summary>
		private CrossSectionComparer comparer = new CrossSectionComparer();

		/// <summary>
		/// Verifies the behavior of two empty CrossSections
		/// </summary>
		/// <remarks>
		/// Two empty CrossSections should be equal
		/// </remarks>
		[Test]
		public void EmptyEquality()
		{
			// Two default-constructed instances must compare equal, whatever their unset
			// collections hold.
			Assert.IsTrue(comparer.Equals(new CrossSection(), new CrossSection()));
		}

		/// <summary>
		/// Verifies equality and inequality of some simple CrossSections
		/// </summary>
		[Test]
		public void SimpleEqualityAndInequality()
		{
			// Both cross-sections use this same vertex array, so Workbooks holds the same
			// instances on each side.
			var vertices = new[]
			               	{
			               		new WorkbookVertex(null) {Id = "1"},
			               		new WorkbookVertex(null) {Id = "2"},
			               	};

			// Columns and Rows are keyed by sheet name. Each key in this setup also appears in
			// SheetNames.
			var c = new CrossSection
			        	{
			        		DisplayName = "test.xls",
			        		Grouping = CrossSectionGrouping.AccountFile,
			        		HasUnderlay = true,
			        		IsRotated = false,
			        		UnderlayPath = string.Format("{0}/underlay.xls", Application.AppRoot),
			        		OutputPath = string.Format("{0}/test.xls", Application.AppRoot),
			        		SheetNames = new[] {"Sheet1", "Sheet2"},
			        		Workbooks = vertices,
			        		Columns = new Dictionary<string, IEnumerable<int>>()
			        		          	{
			        		          		{"Sheet1", new[] {1, 2, 8, 4}},
			        		          		{"Sheet2", new[] {5, 26, 47}},
			        		          	},
			        		Rows = new Dictionary<string, IEnumerable<int>>()
			        		       	{
			        		       		{"Sheet1", new[] {8, 9, 10}},
			        		       		{"Sheet2", new[] {15, 23, 77}},
			        		       	}
			        	};

			Assert.IsTrue(comparer.Equals(c, c), "Cross-section should be equal to itself");

			// SheetNames, Columns and Rows get fresh arrays and dictionaries with equal contents.
			// So this equality only holds if the comparer compares those collections by content,
			// not by reference.
			var c2 = new CrossSection
			         	{
			         		DisplayName = c.DisplayName,
			         		Grouping = c.Grouping,
			         		HasUnderlay = c.HasUnderlay,
			         		IsRotated = c.IsRotated,
			         		UnderlayPath = c.UnderlayPath,
			         		OutputPath = c.OutputPath,
			         		SheetNames = new[] {"Sheet1", "Sheet2"},
			         		Workbooks = vertices,
			         		Columns = new Dictionary<string, IEnumerable<int>>()
			         		          	{
			         		          		{"Sheet1", new[] {1, 2, 8, 4}},
			         		          		{"Sheet2", new[] {5, 26, 47}},
			         		          	},
			         		Rows = new Dictionary<string, IEnumerable<int>>()
			         		       	{
			         		       		{"Sheet1", new[] {8, 9, 10}},
			         		       		{"Sheet2", new[] {15, 23, 77}},
			         		       	}
			         	};

			Assert.IsTrue(comparer.Equals(c, c2), "Cross-sections should be equal");

			// Each block makes exactly one property differ and asserts inequality. It then
			// restores the value, so each block tests a single difference.
			c2.DisplayName = "test2.xls";
			Assert.IsFalse(comparer.Equals(c, c2), "DisplayName has changed");
			c2.DisplayName = c.DisplayName;

			c2.Grouping = CrossSectionGrouping.AccountRow;
			Assert.IsFalse(comparer.Equals(c, c2), "Grouping has changed");
			c2.Grouping = c.Grouping;

			c2.HasUnderlay = !c.HasUnderlay;
			Assert.IsFalse(comparer.Equals(c, c2), "HasUnderlay has changed");
			c2.HasUnderlay = c.HasUnderlay;

			c2.IsRotated = !c.IsRotated;
			Assert.IsFalse(comparer.Equals(c, c2), "IsRotated has changed");
			c2.IsRotated = c.IsRotated;

			c2.UnderlayPath = c.UnderlayPath + "2";
			Assert.IsFalse(comparer.Equals(c, c2), "UnderlayPath has changed");
			c2.UnderlayPath = c.UnderlayPath;

			// Concat yields a lazy sequence of three names, while c still has two.
			c2.SheetNames = c.SheetNames.Concat(new[] {"Sheet3"});
			Assert.IsFalse(comparer.Equals(c, c2), "SheetNames has changed");
			c2.SheetNames = c.SheetNames;

			c2.Workbooks = c.Workbooks.Concat(new[] {new WorkbookVertex(null) {Id = "3"}});
			Assert.IsFalse(comparer.Equals(c, c2), "Workbooks has changed");
			c2.Workbooks = c.Workbooks;

			// This removes a key from c2's own dictionary, which is separate from c's. The restore
			// on the next line then makes c2 share c's dictionary.
			c2.Columns.Remove(c2.Columns.Keys.First());
			Assert.IsFalse(comparer.Equals(c, c2), "Columns has changed");
			c2.Columns = c.Columns;

			// c2.Rows is still c2's own dictionary here, so removing a key leaves c untouched.
			c2.Rows.Remove(c2.Rows.Keys.First());
			Assert.IsFalse(comparer.Equals(c, c2), "Rows has changed");
			c2.Rows = c.Rows;

			// By this point c2 shares c's SheetNames, Workbooks, Columns and Rows objects.
			Assert.IsTrue(comparer.Equals(c, c2), "Should be equal at the end");
		}

		/// <summary>
		/// Verifies consistency of XML (de)serialization
		/// </summary>
		[Test]
		public void XmlRoundTrip()
		{
			var vertices = new[]
			               	{
			               		new WorkbookVertex(null) {Id = "1"},
			               		new WorkbookVertex(null) {Id = "2"},
			               	};

			var c = new CrossSection
			        	{
			        		DisplayName = "test.xls",
			        		Grouping = CrossSectionGrouping.AccountFile,
			        		HasUnderlay = true,
			        		IsRotated = false,
			        		UnderlayPath = string.Format("{0}/underlay.xls", Application.AppRoot),
			        		OutputPath = string.Format("{0}/test.xls", Application.AppRoot),
			        		SheetNames = new[] {"Sheet1", "Sheet2"},
			        		Workbooks = vertices,
			        		Columns = new Dictionary<string, IEnumerable<int>>()
			        		          	{
			        		          		{"Sheet1", new[] {1, 2, 8, 4}},
			        		          		{"Sheet2", new[] {5, 26, 47}},
			        		          	},
			        		Rows = new Dictionary<string, IEnumerable<int>>()
			        		       	{
			        		       		{"Sheet1", new[] {8, 9, 10}},
			        		       		{"Sheet2", new[] {15, 23, 77}},
			        		       	}
			        	};

			var c2 = new CrossSection();
			// The map turns vertex Ids ("1", "2") back into the same instances, so Workbooks can
			// compare equal after reading.
			c2.FromXElement(c.ToXElement(), vertices.ToDictionary(wv => wv.Id, wv => wv));

			Assert.IsTrue(comparer.Equals(c, c2), "Cross-sections should be equal");
		}

		/// <summary>
		/// Verifies the behavior when there are sheets but no rows or columns in the original CrossSection
		/// </summary>
		/// <remarks>
		/// Previously, this would result in an NPE because the Columns and Rows dictionaries would be null.
		/// </remarks>
		[Test]
		public void MissingColumnsAndRows()
		{
			// The environment variable named by Application.AppRootName is set to the test folder
			// before the app file is loaded from it.
			Environment.SetEnvironmentVariable(Application.AppRootName, ApplicationTests.AppTestPath);
			var app = Application.FromOldApp(Path.Combine(ApplicationTests.AppTestPath, string.Format("Washington Group Old.{0}", Application.AppExtension)));
			// First throws if the loaded app has no cross-section with this display name.
			var cs = app.CrossSections.First(_ => _.DisplayName == "Cities.xls");
			// The added sheet has no entry in this cross-section's Columns or Rows dictionaries.
			cs.SheetNames = cs.SheetNames.Concat(new[] {"Balance Sheet"}).ToArray();
			// There is no assertion here: the test passes as long as this call does not throw.
			cs.Slice("Balance Sheet", new Dictionary<int, string>(), new Dictionary<int, string>(), null, 0, 4);
		}
	}
}
