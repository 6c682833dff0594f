/*
 * Checks Maintenance verifying and conforming against blueprints loaded from an old app file. A
 * workbook with a wrong label and an extra sheet is reported first, then rewritten to match.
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
    public class MaintenanceConformTests
    {
        /// <summary>
        /// Verify finds the wrong label of a broken workbook; conform puts it right, keeps the data
        /// and drops the sheet that no blueprint has.
        /// </summary>
        [Test]
        public void ConformBrokenWorkbook()
        {
            var dir = ApplicationTests.AppTestPath;
            // Points the app root at the test folder so that paths in the old app file resolve
            // there.
            Environment.SetEnvironmentVariable(Application.AppRootName, dir);
            var app = Application.FromOldApp(Path.Combine(dir, "Contoso Partners Old." + Application.AppExtension));
            var path = Path.Combine(UI.Tests.TestRoot, "Broken.xls");
            var book = Factory.GetWorkbook(Path.Combine(dir, "Seattle Parts.xls"));
            // Row 2, column 0 is A3, the cell named in the expected message.
            book.Worksheets["Income Statement"].Cells[2, 0].Value = "WRONG";
            book.Worksheets.Add().Name = "Extra";
            book.SaveAs(path, FileFormat.Excel8);

            // Single shows that only the label is reported; the extra sheet is not a verify error.
            Assert.AreEqual("Contents of cell do not match at A3 in sheet Income Statement (expected Service sales, but is WRONG)",
                Maintenance.VerifyWorkbooks(new[] { path }, app.Blueprints, app.TemplateWorkbookPath)[path].Single().ToString());

            Maintenance.ConformAndWrite(new[] { path }, app.Blueprints, app.TemplateWorkbookPath, new SpreadsheetGearWriter(), CancellationToken.None);

            CollectionAssert.IsEmpty(Maintenance.VerifyWorkbooks(new[] { path }, app.Blueprints, app.TemplateWorkbookPath)[path]);
            book = Factory.GetWorkbook(path);
            // Conforming dropped Extra and kept the blueprint sheets in order.
            CollectionAssert.AreEqual(new[] { "Income Statement", "Balance Sheet" }, book.Worksheets.Cast<IWorksheet>().Select(s => s.Name));
            // Row 2, column 1 is B3; its data survives conforming.
            Assert.AreEqual(121.0, book.Worksheets["Income Statement"].Cells[2, 1].Value);
        }
    }
}
