/*
 * Checks that an application file round-trips through ToFile and FromFile, that older-format files
 * load their workbook tree, blueprints, credit flags, cross-sections and IFF row map, and that a
 * file of the full version is refused. Setup sets the environment variable named by
 * Application.AppRootName to the shared test folder before each test, and the tests build workbook
 * paths from Application.AppRoot. Describe flattens a whole application into one string, so two
 * applications can be compared with a single equality assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;

namespace MergeXLLib
{
    [TestFixture]
    public class ApplicationTests
    {
        public static string AppTestPath = Path.Combine(UI.Tests.TestRoot, "share", "Contoso Partners");

        [SetUp]
        public void Setup()
        {
            // Runs before each test, so each test starts with the variable pointing at AppTestPath
            // whatever an earlier test set.
            Environment.SetEnvironmentVariable(Application.AppRootName, AppTestPath);
        }

        /// <summary>
        /// An application built through its own calls and saved opens with the same contents.
        /// </summary>
        [Test]
        public void SaveAndOpen()
        {
            var app = new Application { TemplateWorkbookPath = Application.AppRoot + "/Blueprint.xls" };
            var bp = new Blueprint("Income Statement");
            // One cell of each kind is marked, so the blueprint XML compared through Describe
            // carries row-name, column-name, data and local cells.
            bp[0, 1] = BlueprintCell.RowName;
            bp[1, 0] = BlueprintCell.ColumnName;
            bp[1, 1] = BlueprintCell.Data;
            bp[2, 1] = BlueprintCell.Local;
            // The second blueprint has no marked cells, so an empty blueprint has to survive the
            // round trip as well.
            app.Blueprints = new[] { bp, new Blueprint("Balance Sheet") };
            // The name maps are filled from the template, and the assertions after loading expect
            // January and Product sales at index 1.
            app.RefreshColumnAndRowNames();
            var top = app.AddWorkbook(Application.AppRoot + "/Top.xls");
            top.IsConsolidated = true;
            top.Code = "T";
            top.Properties.LastCalculated = new DateTime(2012, 3, 4, 5, 6, 7);
            // Both are children of top: one is given a display name and one an empty string.
            var seattle = app.AddWorkbook(Application.AppRoot + "/Seattle Parts.xls", "Seattle", top);
            var capetown = app.AddWorkbook(Application.AppRoot + "/Capetown.xls", "", top);
            // Only Capetown's first sheet vertex is a credit, so the round trip has to keep a flag
            // that differs between sheets of one workbook.
            capetown.SpreadsheetVertices.First().IsCredit = true;
            // Cross-sections are compared after loading with CrossSectionComparer, element by
            // element in order.
            app.CrossSections = new[] { new CrossSection {
                DisplayName = "Cities.xls", OutputPath = Application.AppRoot + "/Cities.xls", SheetNames = new[] { bp.Name },
                Grouping = CrossSectionGrouping.AccountFile, Workbooks = new[] { seattle, capetown },
                Columns = new Dictionary<string, IEnumerable<int>> { { bp.Name, new[] { 1 } } },
                Rows = new Dictionary<string, IEnumerable<int>> { { bp.Name, new[] { 1 } } } } };
            // Account 4000 maps to two rows, so the loaded list has to keep both values in order.
            app.IFFRowMap["Income Statement"] = new Dictionary<string, IList<int>> { { "4000", new List<int> { 1, 2 } } };

            var path = Path.Combine(UI.Tests.TestRoot, "saved." + Application.AppExtension);
            app.ToFile(path);
            var loaded = Application.FromFile(path);

            Assert.AreEqual(app.TemplateWorkbookPath, loaded.TemplateWorkbookPath);
            // Describe covers the tree, codes, flags, last-calculated times, sheet sources, ids,
            // paths and blueprint XML, so this one assertion checks most of what was saved.
            Assert.AreEqual(Describe(app), Describe(loaded));
            Assert.AreEqual("January", loaded.Blueprints.First().ColumnNameMap[1]);
            Assert.AreEqual("Product sales", loaded.Blueprints.First().RowNameMap[1]);
            Assert.IsTrue(app.CrossSections.SequenceEqual(loaded.CrossSections, new CrossSectionComparer()));
            CollectionAssert.AreEqual(new[] { 1, 2 }, loaded.IFFRowMap["Income Statement"]["4000"]);
            Assert.AreEqual(app.NextVertexId, loaded.NextVertexId);
        }

        /// <summary>
        /// An older-format file loads its tree, blueprints (names from the template), credit flags,
        /// cross-sections and IFF row map.
        /// </summary>
        [Test]
        public void OpenOldFormat()
        {
            // Reads the checked-in old-format file from the shared folder that Setup set.
            var app = Application.FromFile(Path.Combine(AppTestPath, "Contoso Partners Old." + Application.AppExtension));

            // StartsWith, because Describe continues with the rest of the tree, the ids and the
            // paths; the prefix pins the top workbook: code CP, consolidated, last merge
            // 01/02/2012 03:04:05, sources Parts.xls and Cities.xls.
            StringAssert.StartsWith("Contoso Partners.xls CP True 01/02/2012 03:04:05 [Parts.xls Cities.xls]", Describe(app));
            var parts = app.Workbooks.Single(wb => wb.DisplayName == "Parts.xls");
            CollectionAssert.AreEquivalent(new[] { "Seattle Parts.xls", "Spokane Parts.xls", "Tacoma Parts.xls" }, parts.Sources.Select(wb => wb.DisplayName));
            // Every sheet of Tacoma is a credit, and no sheet of Parts is.
            Assert.IsTrue(app.Workbooks.Single(wb => wb.DisplayName == "Tacoma Parts.xls").SpreadsheetVertices.All(sv => sv.IsCredit));
            Assert.IsFalse(parts.SpreadsheetVertices.Any(sv => sv.IsCredit));
            // The sources of a consolidated sheet have to be exactly the same-named sheets of its
            // source workbooks, in any order.
            CollectionAssert.AreEquivalent(parts.Sources.SelectMany(wb => wb.SpreadsheetVertices).Where(sv => sv.SpreadsheetName == "Balance Sheet"),
                app.Sources(parts.SpreadsheetVertices.Single(sv => sv.SpreadsheetName == "Balance Sheet")));

            var income = app.Blueprints.Single(bp => bp.Name == "Income Statement");
            Assert.AreEqual("Total Revenue", income.RowNameMap[3]);
            Assert.AreEqual("March", income.ColumnNameMap[3]);
            Assert.AreEqual(9, income.Cells(BlueprintCell.Data).Count());

            var cs = app.CrossSections.Single();
            // The order of the workbooks matters here; the column list is also compared in order.
            CollectionAssert.AreEqual(new[] { "Capetown.xls", "Rio de Janero.xls" }, cs.Workbooks.Select(wb => wb.DisplayName));
            CollectionAssert.AreEqual(new[] { 1, 2 }, cs.Columns["Income Statement"]);
            CollectionAssert.AreEqual(new[] { 2, 4 }, app.IFFRowMap["Income Statement"]["4100"]);
        }

        /// <summary>
        /// An older-format file with no blueprint loads its tree without a template.
        /// </summary>
        [Test]
        public void OpenOldFormatWithoutBlueprint()
        {
            var path = Path.Combine(UI.Tests.TestRoot, "noblueprint." + Application.AppExtension);
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // A hand-built old-format file: a zip whose only entry, structure.xml, holds one
                // node with no blueprint; the assertion below expects it to load with code T and
                // as consolidated.
                zip.AddEntry("structure.xml", "<structure><node><id>" + Guid.NewGuid() + "</id><name>Top.xls</name><filePath>" + Application.AppRoot
                    + "/Top.xls</filePath><code>T</code><type>1</type><lastCalculated>01-02-2012 03:04:05</lastCalculated></node></structure>");
                zip.Save(path);
            }

            var app = Application.FromFile(path);

            CollectionAssert.IsEmpty(app.Blueprints);
            Assert.AreEqual("Top.xls T True", string.Join(" ", app.Workbooks.Select(wb => wb.DisplayName + " " + wb.Code + " " + wb.IsConsolidated)));
        }

        [Test]
        public void FullVersionRefused()
        {
            var path = Path.Combine(UI.Tests.TestRoot, "full." + Application.AppExtension);
            // An empty template path is enough to write the file; only Version Full makes FromFile
            // throw.
            new Application { Version = ApplicationVersion.Full, TemplateWorkbookPath = "" }.ToFile(path);
            Assert.Throws<WrongApplicationKindException>(() => Application.FromFile(path));
        }

        /// <summary>
        /// Each workbook, top down: name, code, consolidated, last merge, sources; then its sheets
        /// with credit flag and sources.
        /// </summary>
        static string Describe(Application app)
        {
            // Declared as null first and assigned afterwards, so the lambda can call itself for
            // each source and walk down the tree.
            Func<WorkbookVertex, string> describe = null;
            describe = wb => string.Format("{0} {1} {2} {3:MM/dd/yyyy HH:mm:ss} [{4}] {5} {6}", wb.DisplayName, wb.Code, wb.IsConsolidated,
                wb.Properties.LastCalculated, string.Join(" ", wb.Sources.Select(s => s.DisplayName)),
                string.Join(" ", wb.SpreadsheetVertices.OrderBy(sv => sv.SpreadsheetName).Select(sv => string.Format("{0}:{1}:{2}:{3}",
                    sv.Id, sv.SpreadsheetName, sv.IsCredit, string.Join(",", app.Sources(sv).Select(s => s.Id))))),
                string.Join("; ", wb.Sources.Select(describe)));
            // Each top-level workbook describes its subtree, one per line; then every workbook's
            // id followed directly by its path, and every blueprint's XML, are appended.
            return string.Join("\n", app.TopLevelWorkbooks().Select(describe)) + " " + string.Join(" ", app.Workbooks.Select(wb => wb.Id + wb.WorkbookPath))
                + string.Join(" ", app.Blueprints.Select(bp => bp.ToXElement().ToString()));
        }
    }
}
