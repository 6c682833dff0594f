/*
 * Tests for InputFromFile, which turns parsed IFFItem records into workbooks keyed by item code.
 * MakeWorkbooks gets the items, a Blueprint, the set of accepted codes, a map from value index to
 * column indexes and a map from account to row indexes. It returns the items it could not place,
 * the workbooks and the cells it cleared for each worksheet. Parse and GetDataColumnCount read
 * whitespace-separated text in which ':' starts a comment, and CommentStripperTextReader does that
 * stripping. The two file-based tests must set the environment variable named by
 * Application.AppRootName before calling Application.FromOldApp.
 */
using Ionic.Zip;
using NUnit.Framework;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace MergeXLLib
{
	/// <summary>
	///This is a test class for InputFromFileTest and is intended
	///to contain all InputFromFileTest Unit Tests
	///</summary>
	[TestFixture]
	public class InputFromFileTests
    {
        // path to a raw IFF folder
        public static string IFFFullTestPath = Path.Combine(UI.Tests.TestRoot, "share", "IFF");
        /// <summary>
        /// Folder for MakeIFFClear. Like IFFFullTestPath, it sits under UI.Tests.TestRoot in the
        /// "share" folder.
        /// </summary>
        public static string IFFClearTestPath = Path.Combine(UI.Tests.TestRoot, "share", "IFF Clear Test");

		/// <summary>
		/// Unseeded, so MakeSimple builds different codes, values and invalid items on each run.
		/// Its assertions are derived from the generated items, so they do not depend on particular
		/// random values.
		/// </summary>
		private Random rand = new Random();

		[Test]
		public void MakeNoItems()
		{
            // Empty input with an empty code set and empty maps must yield no unmapped items and
            // no workbooks.
            var items = Enumerable.Empty<IFFItem>();

			IEnumerable<IFFItem> unmappedItems;
			IDictionary<string, IWorkbook> resultWorkbooks;
            IDictionary<IWorksheet, IEnumerable<Cell>> resultCleared;

			var blueprint = new Blueprint ("Test");
			var mapping = new Dictionary<int, IEnumerable<int>>();
			var rowMap = new Dictionary<string, IList<int>>();

			InputFromFile.MakeWorkbooks (
                items, 
				blueprint, 
				new HashSet<string>(), 
				mapping, 
				rowMap, 
                IFFBeforeInputAction.ClearMappedData,
				out unmappedItems,
				out resultWorkbooks,
                out resultCleared);

			CollectionAssert.IsEmpty (unmappedItems);
			CollectionAssert.IsEmpty (resultWorkbooks);
		}

		/// <summary>
		/// Four items share one code, and each account appears twice. The expected cell values are
		/// therefore the two items' values added together.
		/// </summary>
		[Test]
		public void MakeMultipleMapped()
		{
			// all items are code1:
			const string goldenCode = "C1";

			var code1_1 = new IFFItem {
				LineNumber = 1,
				Account = "A1",
				Code = goldenCode,
				Values = new double[] { 1, 2, 3, 4 }
			};

			var code1_2 = new IFFItem {
				LineNumber = 2,
				Account = "A1",
				Code = goldenCode,
				Values = new double[] { 1, 2, 3, 4}
			};

			var code2_1 = new IFFItem {
				LineNumber = 3,
				Account = "A2",
				Code = goldenCode,
				Values = new double[] { 2, 3, 4, 5 }
			};

			var code2_2 = new IFFItem {
				LineNumber = 4,
				Account = "A2",
				Code = goldenCode,
				Values = new double[] { 2, 3, 4, 5 }
			};

			var items = new[] { 
				code1_1, 
				code1_2, 
				code2_1, 
				code2_2 
			};

			IEnumerable<IFFItem> unmappedItems;
			IDictionary<string, IWorkbook> resultWorkbooks;
            IDictionary<IWorksheet, IEnumerable<Cell>> resultCleared;

			var blueprint = new Blueprint ("Test");

			var mapping = new Dictionary<int, IEnumerable<int>>();
			// Identity column mapping: value index i goes to column i, for indexes 0 to 3.
			for(int i = 0; i < 4; i++)
				mapping.Add(i, new int[] { i });

			// Each account maps to two rows, so every value of an A1 item lands in rows 0 and 1,
			// and every value of an A2 item lands in rows 2 and 3.
			var rows = new Dictionary<string, IList<int>> {
				{ "A1", new List<int> { 0, 1 }},
				{ "A2", new List<int> { 2, 3 }}
			};

			InputFromFile.MakeWorkbooks (
                items, 
				blueprint, 
				new HashSet<string> { code1_1.Code },
				mapping, 
				rows, 
                IFFBeforeInputAction.ClearMappedData,
				out unmappedItems,
				out resultWorkbooks,
                out resultCleared);

			// check no unmapped values
			CollectionAssert.IsEmpty (unmappedItems);

			// check result workbooks
			CollectionAssert.IsNotEmpty (resultWorkbooks);
            // With ClearMappedData the cleared result must hold at least one worksheet, and the
            // first entry's cell list must be empty.
            CollectionAssert.IsNotEmpty(resultCleared);

            CollectionAssert.IsEmpty(resultCleared.First().Value);

			var wbook = resultWorkbooks [goldenCode];

			var worksheet = wbook.Worksheets [blueprint.Name];

			// Rows 0 and 1 hold A1's sums. For example, column 2 is 3 + 3 = 6, which is (2 + 1) *
			// 2.
			for(int i = 0; i < 2; i++)
			{
				for(int j = 0; j < 4; j++)
				{
					// Cell.ToExcelName takes the column first and then the row, and only labels
					// the failing cell.
					Assert.AreEqual (
						(j + 1) * 2,
						Convert.ToDouble (worksheet.Cells [i, j].Value), 
						Cell.ToExcelName(j, i));
				}
			}

			// Rows 2 and 3 hold A2's sums of 2 to 5. For example, column 0 is 2 + 2 = 4, which is
			// (0 + 2) * 2.
			for(int i = 2; i < 4; i++)
			{
				for(int j = 0; j < 4; j++) {
					Assert.AreEqual (
						( j + 2 ) * 2, 
						Convert.ToDouble (worksheet.Cells [i, j].Value), 
						Cell.ToExcelName(j, i));
				}
			}
		}

		[Test]
		public void MakeSimple()
		{
			int accountsCount = 100;
			// With 100 accounts, the first 10 items are made invalid.
			int invalidItemsCount = accountsCount / 10;

			int valuesPerItemCount = 10;
            int codesCount = 8;

			string invalidCode = "INVALID";
			string invalidAccount = "INVALID";

			const string sheetName = "Test";

			// TWO kinds of invalid items:
			// 1. code=INVALID
			// 2. account=INVALID

			var items = new List<IFFItem>();
			var unmapped = new List<IFFItem>();
			for(int account = 0; account < accountsCount; account++)
			{
                var item = new IFFItem 
				{
					Account = account.ToString(),
                    LineNumber = account,
                    Code = rand.Next(codesCount).ToString(),
					Values = 
						Enumerable.Range(0, valuesPerItemCount)
							.Select (j => rand.NextDouble()).ToArray()
				};

				// Each of these items breaks one key at random. An INVALID code is not in the code
				// set, and an INVALID account has no entry in the row map, so either way the item
				// must come back as skipped.
				if(account < invalidItemsCount) // add invalid items
				{
					if(rand.Next() % 2 == 0) // code
						item.Code = invalidCode;
					else
						item.Account = invalidAccount;
					
					unmapped.Add(item);
				}

				// Invalid items are still passed to MakeWorkbooks, so it must filter them itself.
				items.Add (item);
			}

			var mapping = new Dictionary<int, IEnumerable<int>>();
			for(int i = 0; i < valuesPerItemCount; i++)
				mapping[i] = new int[] { i };

			var rows = new Dictionary<string, IList<int>>();
			// Account n maps only to row n, so rows never overlap. Each valid item therefore fills
			// exactly valuesPerItemCount cells.
			for(int account = 0; account < accountsCount; account++)
				rows[account.ToString()] = new int[] { account };
	
			var blueprint = new Blueprint (sheetName);

			var codes = new HashSet<string> (Enumerable.Range (0, codesCount)
                .Select(i => i.ToString()));

			IEnumerable<IFFItem> skipped;
			IDictionary<string, IWorkbook> workbooks;
            IDictionary<IWorksheet, IEnumerable<Cell>> clearedUnused;

			// MAIN PART OF THE TEST!
			InputFromFile.MakeWorkbooks (
				items, 
				blueprint, 
				codes, 
				mapping, 
				rows, 
                IFFBeforeInputAction.ClearAllData,
				out skipped,
				out workbooks,
                out clearedUnused);

			// check codes of imported/skipped items	
			CollectionAssert.AreEquivalent(
				codes, 
				workbooks.Keys, 
				"Valid codes don't match");

			// Skipped items must be exactly the ones marked invalid above, in any order.
			CollectionAssert.AreEquivalent (unmapped, skipped, "Skipped items don't match");

			// check that each code has correct number of values
			foreach(var result in workbooks)
			{
				var code = result.Key;

				var wbook = result.Value;
				var worksheet = wbook.Worksheets [sheetName];
				Assert.IsNotNull (worksheet);

				// Items whose account is INVALID are excluded. Items with an INVALID code never
				// equal a numeric code key. For example, 9 valid items with code "3" give 90
				// expected cells.
				int expectedCount = 
					items.Where(item => item.Account != invalidAccount && 
					item.Code == code).Count () * 
					valuesPerItemCount;

				// Counts the cells in the used range whose value is not null, which includes cells
				// holding 0.0.
				int actualCount = worksheet.UsedRange.Cells.Cast<IRange>()
                    .Count(c => c.Value != null);

				Assert.AreEqual (expectedCount, actualCount, "Invalid fill count for code {0}", code);
			}
		}
       
        [Test]
        public void MakeIFFFull()
        {
            // This sets a process-wide variable. It stays set for later tests, which is why
            // MakeIFFClear sets it again for its own folder.
            Environment.SetEnvironmentVariable (Application.AppRootName, IFFFullTestPath);

            const string sheetName = "Sheet1";

            // Loads the "IFF Demo" application file, with the application's extension, from the
            // test folder. That application supplies the blueprints, workbook codes and IFF row
            // map used below.
            var app = Application.FromOldApp(
                Path.Combine(IFFFullTestPath, string.Format("IFF Demo.{0}", Application.AppExtension)));

            CollectionAssert.IsNotEmpty(app.IFFRowMap);
            Assert.IsTrue(app.IFFRowMap.ContainsKey(sheetName));

            // The data file's first line must parse as code city001, account 100004, line number 1
            // and values 1 to 12.
            var items = InputFromFile.Parse(Path.Combine(IFFFullTestPath, "IFF data.txt"), 
                InputFromFile.WhitespaceDelimiters, ':');

            CollectionAssert.IsNotEmpty(items);

            var firstItem = items.First();
            Assert.AreEqual("city001", firstItem.Code);
            Assert.AreEqual("100004", firstItem.Account);
            Assert.AreEqual(1, firstItem.LineNumber);
            CollectionAssert.AreEqual(Enumerable.Range(1, 12).ToArray(), firstItem.Values);

            var valuesCount = firstItem.Values.Count();

            // Only codes belonging to the loaded application's workbooks are accepted.
            var groups = new HashSet<string>(app.Workbooks.Select(v => v.Code));

            // Identity column mapping sized from the first item's value count.
            var mapping = Enumerable.Range(0, valuesCount).ToDictionary(i => i, i => new [] { i }.AsEnumerable() );

            var bp = app.Blueprints.First(b => b.Name == sheetName);

            IEnumerable<IFFItem> unmappedItems;
            IDictionary<string, IWorkbook> results;
            IDictionary<IWorksheet, IEnumerable<Cell>> resultCleared;

            InputFromFile.MakeWorkbooks(items, 
                bp, 
                groups, 
                mapping,
                app.IFFRowMap[sheetName],
                IFFBeforeInputAction.ClearMappedData,
                out unmappedItems, 
                out results, 
                out resultCleared);

            CollectionAssert.IsEmpty(unmappedItems);

            // Under ClearMappedData, every worksheet's cleared list must be empty for this data
            // set.
            foreach (var cleared in resultCleared.Values) CollectionAssert.IsEmpty(cleared);

            // check that each code has correct number of values

            int mappedRowCount =
                app.IFFRowMap[sheetName]
                    .SelectMany(accountRows => accountRows.Value)
                    .Distinct()
                    .Count();

            // Distinct is needed because several accounts may share a row. For example, 40
            // distinct rows × 12 values gives 480 expected non-null cells per workbook.
            var expectedCount = mappedRowCount * valuesCount;

            foreach (var result in results)
            {
                var wbook = result.Value;
                var worksheet = wbook.Worksheets[sheetName];
                Assert.IsNotNull(worksheet);

                int actualCount = worksheet.UsedRange.Cells
                   .Cast<IRange>()
                   .Count(c => c.Value != null);

                Assert.AreEqual(expectedCount, actualCount);
            }
        }

        [Test]
        public void MakeIFFClear()
        {
            // Points the same variable at this test's folder, replacing any value left by
            // MakeIFFFull.
            Environment.SetEnvironmentVariable (Application.AppRootName, IFFClearTestPath);

            const string sheetName = "Sheet1";

            var app = Application.FromOldApp(Path.Combine(IFFClearTestPath, string.Format("IFF Demo.{0}", Application.AppExtension)));

            CollectionAssert.IsNotEmpty(app.IFFRowMap);
            Assert.IsTrue(app.IFFRowMap.ContainsKey(sheetName));

            var items = InputFromFile.Parse(Path.Combine(IFFClearTestPath, "IFF data.txt"),
                InputFromFile.WhitespaceDelimiters, ':');

            CollectionAssert.IsNotEmpty(items);

            // Fixed here instead of read from the first item, unlike MakeIFFFull.
            const int valuesCount = 12;

            var groups = new HashSet<string>(app.Workbooks.Select(v => v.Code));

            var mapping = Enumerable.Range(0, valuesCount).ToDictionary(i => i, i => new[] { i }.AsEnumerable());

            var bp = app.Blueprints.First(b => b.Name == sheetName);

            IEnumerable<IFFItem> unmappedItems;
            IDictionary<string, IWorkbook> results;
            IDictionary<IWorksheet, IEnumerable<Cell>> resultCleared;

            InputFromFile.MakeWorkbooks(items, 
                bp, 
                groups, 
                mapping,
                app.IFFRowMap[sheetName],
                IFFBeforeInputAction.ClearMappedData, 
                out unmappedItems, 
                out results,
                out resultCleared);

            CollectionAssert.IsEmpty(unmappedItems);

            // Here every worksheet must report at least one cleared cell, the opposite of the
            // expectation in MakeIFFFull.
            foreach (var cleared in resultCleared.Values) 
                CollectionAssert.IsNotEmpty(cleared);

            // check that each code has correct number of values
            
            foreach (var result in results)
            {
                var wbook = result.Value;
                var worksheet = wbook.Worksheets[sheetName];

                Assert.IsNotNull(worksheet);

                // Within rows 3 to 399 and the 12 value columns, only rows 3 and 399 may hold
                // data, and each holds 1 to 12. Every row between them must be empty after the
                // run.
                for (int row = 3; row < 400; row++)
                {
                    for (int col = 0; col < valuesCount; col++)
                    {
                        var cell = worksheet.Cells[row, col];

                        if (row == 3 || row == 399)
                        {
                            Assert.IsTrue(cell.ValueType == SpreadsheetGear.ValueType.Number, "Filled cell should be numeric");
                            // Column col holds col + 1, so column 0 is 1 and column 11 is 12.
                            Assert.AreEqual(col + 1, (double)cell.Value, "Filled cell value doesn't match");
                        }
                        else
                        {
                            Assert.IsTrue(cell.ValueType == SpreadsheetGear.ValueType.Empty, "Cell should be empty");
                        }
                    }
                }
            }
        }

        [Test]
        public void CommentStripperTextReaderTest()
        {
            // Line-break characters depend on the platform, so the expected sequence is taken from
            // Environment.NewLine.
            char[] endLine = Environment.NewLine.ToCharArray();

            // create input stream
            using (var input = new StringReader(string.Join(Environment.NewLine, 
                "xxx : yyy",
                "zzz")))
            {
                // Everything from ':' to the end of the line is dropped. The space before ':' and
                // the line break are kept, so "xxx : yyy" reads as "xxx " followed by the line
                // break.
                var actual = new CommentStripperTextReader(input, ':');

                // xxx : yyy ==> xxx
                Assert.AreEqual('x', actual.Read(), "x 1");
                Assert.AreEqual('x', actual.Read(), "x 2");
                Assert.AreEqual('x', actual.Read(), "x 3");
                Assert.AreEqual(' ', actual.Read(), "space");

                // The line break passes through character by character before the second line's
                // characters are read.
                foreach (var ch in endLine)
                    Assert.AreEqual(ch, actual.Read(), "line char [1]");

                Assert.AreEqual('z', actual.Read(), "z 1");
                Assert.AreEqual('z', actual.Read(), "z 2");
                Assert.AreEqual('z', actual.Read(), "z 3");
            }
        }

        [Test]
        public void ParseItemsWithComments()
        {
            var sbSrc = new StringBuilder();
            sbSrc.AppendLine("code1 account1 1 2 3 4 5 : comment");
            sbSrc.AppendLine("code2 account2 1 2 3 4 5");
            sbSrc.AppendLine("code3 account3 1 2 3 4 5 :comment");
            var source = Encoding.UTF8.GetBytes(sbSrc.ToString());

            // Each call gets a fresh MemoryStream because reading consumes the stream. Five
            // columns are expected, showing that comments written as " : comment" and " :comment"
            // are not counted.
            var cols = InputFromFile.GetDataColumnCount(new MemoryStream(source),
                InputFromFile.WhitespaceDelimiters, ':');

            Assert.AreEqual(5, cols, "Incorrect data column count");

            var parsed = InputFromFile.Parse(new MemoryStream(source), 
                InputFromFile.WhitespaceDelimiters, ':');

            // Every line must yield the same values 1 to 5, whether or not it has a comment.
            foreach (var item in parsed)
            {
                Assert.IsTrue(item.Code.StartsWith("code"), "Invalid code");
                Assert.IsTrue(item.Account.StartsWith("account"), "Invalid account");
                CollectionAssert.AreEqual(
                    new double[]{1, 2, 3, 4, 5},
                    item.Values.ToArray(),
                    "Invalid values");
            }
        }
	}
}
