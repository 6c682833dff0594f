/*
 * Tests SpreadsheetMerger on a three-level tree: Mid consolidates Seattle and Spokane, and Top
 * consolidates Mid and a credit Tacoma. The tests check the summed values, the order of progress
 * reports, and that a missing source or a cancelled token stops the merge. SetUp rebuilds the app
 * before every test, so changes such as moving Tacoma's path stay local to one test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using SpreadsheetGear;

namespace MergeXLLib
{
    [TestFixture]
    public class SpreadsheetMergerTests
    {
        string dir = ApplicationTests.AppTestPath;
        Application app;
        WorkbookVertex top, tacoma;

        /// <summary>
        /// Top.xls &lt;- Mid.xls &lt;- Seattle, Spokane; Top.xls &lt;- Tacoma (credit), over two data cells.
        /// </summary>
        [SetUp]
        public void Setup()
        {
            Environment.SetEnvironmentVariable(Application.AppRootName, dir);
            var bp = new Blueprint("Income Statement");
            bp[1, 1] = bp[1, 2] = BlueprintCell.Data;
            app = new Application { TemplateWorkbookPath = Path.Combine(dir, "Blueprint.xls"), Blueprints = new[] { bp } };
            top = app.AddWorkbook(Path.Combine(UI.Tests.TestRoot, "Top.xls"));
            var mid = app.AddWorkbook(Path.Combine(UI.Tests.TestRoot, "Mid.xls"), "", top);
            // Only these two are merge targets; the three parts workbooks are read as sources.
            top.IsConsolidated = mid.IsConsolidated = true;
            app.AddWorkbook(Application.AppRoot + "/Seattle Parts.xls", "", mid);
            app.AddWorkbook(Application.AppRoot + "/Spokane Parts.xls", "", mid);
            tacoma = app.AddWorkbook(Application.AppRoot + "/Tacoma Parts.xls", "", top);
            tacoma.SpreadsheetVertices.Single().IsCredit = true;
        }

        [Test]
        public void MergeSumsDeepestFirst()
        {
            var reports = new System.Collections.Generic.List<object>();
            SpreadsheetMerger.MergeAndWrite(app, new SpreadsheetGearWriter(), new Progress<object>(reports.Add));

            // Seattle 111 and 121, Spokane 211 and 221, Tacoma 311 and 321; the template sums the rows.
            var sheet = Factory.GetWorkbook(Path.Combine(UI.Tests.TestRoot, "Mid.xls")).Worksheets["Income Statement"];
            // Mid: 111+211=322, 121+221=342, and the template's total 664.
            CollectionAssert.AreEqual(new object[] { 322.0, 342.0, 664.0 }, new[] { 1, 2, 3 }.Select(r => sheet.Cells[r, 1].Value));
            sheet = Factory.GetWorkbook(top.WorkbookPath).Worksheets["Income Statement"];
            // Top subtracts the credit Tacoma from Mid: 322-311=11, 342-321=21, total 32.
            CollectionAssert.AreEqual(new object[] { 11.0, 21.0, 32.0, "Product sales" }, new[] { 1, 2, 3 }.Select(r => sheet.Cells[r, 1].Value).Concat(new[] { sheet.Cells[1, 0].Value }));
            // Progress reports one path per written workbook, Mid before Top, since Top needs
            // Mid's results.
            CollectionAssert.AreEqual(new[] { "Mid.xls", "Top.xls" }, reports.Select(p => Path.GetFileName((string)p)));
            Assert.Less(DateTime.Now - top.Properties.LastCalculated, TimeSpan.FromMinutes(1));
        }

        [Test]
        public void MissingSourceStops()
        {
            tacoma.WorkbookPath = Application.AppRoot + "/Missing.xls";
            var ex = Assert.Throws<FileNotFoundException>(() => SpreadsheetMerger.MergeAndWrite(app, new SpreadsheetGearWriter(), null));
            // The exception names the file under dir, where the environment variable points the
            // app root.
            Assert.AreEqual(Path.Combine(dir, "Missing.xls"), ex.FileName);
        }

        [Test]
        public void CancelStops()
        {
            Assert.Throws<OperationCanceledException>(() => SpreadsheetMerger.MergeAndWrite(app, new SpreadsheetGearWriter(), null, new CancellationToken(true)));
            // A token that is already cancelled stops the merge before Top is marked as
            // calculated.
            Assert.AreEqual(DateTime.MinValue, top.Properties.LastCalculated);
        }
    }
}
