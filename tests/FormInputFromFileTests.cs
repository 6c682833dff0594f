using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MergeXL.Controls;
using MergeXLLib;
using MergeXLLib.UI;
using NUnit.Framework;
using SpreadsheetGear;

namespace MergeXL
{
    [TestFixture, Apartment(ApartmentState.STA)]
    public class FormInputFromFileTests
    {
        /// <summary>
        /// A dirty application would make the next main window ask to save it.
        /// </summary>
        [TearDown]
        public void TearDown() => Cube.IsAppDirty = false;

        /// <summary>
        /// Three lines into two workbooks by code through the form: account 100 maps to row 1,
        /// the line of account 999 goes to the suspense file.
        /// </summary>
        [Test]
        public void RunIntoTwoWorkbooks()
        {
            var folder = Directory.CreateDirectory(Path.Combine(MergeXLLib.UI.Tests.TestRoot, "form-iff")).FullName;
            var bp = new Blueprint("Sheet1") { ColumnNameMap = new Dictionary<int, string> { { 1, "Y1" }, { 2, "Y2" } } };
            for (int r = 1; r <= 2; r++)
                for (int c = 1; c <= 2; c++)
                    bp[c, r] = BlueprintCell.Data;
            Cube.App = new MergeXLLib.Application { Blueprints = new[] { bp } };
            Cube.App.IFFRowMap["Sheet1"] = new Dictionary<string, IList<int>> { { "100", new List<int> { 1 } } };
            foreach (var code in new[] { "c1", "c2" })
                Cube.App.AddWorkbook(FormTests.MakeWorkbook(folder, code + ".xls", 0)).Code = code;
            Cube.Writer = new SpreadsheetGearWriter();
            var dataPath = Path.Combine(folder, "data.txt");
            File.WriteAllLines(dataPath, new[] { "c1 100 1 2", "c2 100 3 4", "c1 999 5 6" });
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            using (var form = new FormInputFromFile())
            {
                form.Show();
                FormTests.Find<TextBox>(form, "textBoxFile").Text = dataPath;
                form.ValidateChildren();
                Assert.AreEqual("2 data column(s)", FormTests.Find<Label>(form, "labelColumns").Text);
                var run = FormTests.Find<Button>(form, "buttonRun");
                run.PerformClick();
                FormMergeXLTests.PumpUntil(() => run.Enabled);
                StringAssert.StartsWith("3 item(s) read, 1 skipped.", FormTests.Find<Label>(form, "labelResult").Text);
            }

            StringAssert.StartsWith("c1 999 5 6", File.ReadAllText(Path.Combine(folder, "data.suspense.txt")));
            var c1 = Factory.GetWorkbook(Path.Combine(folder, "c1.xls")).Worksheets["Sheet1"];
            var c2 = Factory.GetWorkbook(Path.Combine(folder, "c2.xls")).Worksheets["Sheet1"];
            Assert.AreEqual(new object[] { 1d, 2d, 3d, 4d, 21d },
                new[] { c1.Cells["B2"].Value, c1.Cells["C2"].Value, c2.Cells["B2"].Value, c2.Cells["C2"].Value, c1.Cells["B3"].Value });
        }

        /// <summary>
        /// Import reads the account from the used range's second column and the row from its
        /// third, also where the used range starts below the sheet's first row.
        /// </summary>
        [Test]
        public void RowMapImportBelowFirstRow()
        {
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(MergeXLLib.UI.Tests.TestRoot, "form-iff")).FullName, "rows.xls");
            var wb = Factory.GetWorkbook();
            wb.Worksheets[0].Name = "Sheet1";
            var rows = new object[,] { { "Sales", "S100", 2 }, { "Costs", "C200", 3 } };
            for (int r = 0; r < 2; r++)
                for (int c = 0; c < 3; c++)
                    wb.Worksheets[0].Cells[r + 1, c].Value = rows[r, c];
            wb.SaveAs(path, FileFormat.Excel8);
            wb.Close();

            using (var form = new FormIFFRowMap { BlueprintSheetName = "Sheet1" })
            {
                form.SetupRows(new[] { 1, 2 }, null);
                form.Show();
                FormTests.WhenOpen<Form>(dlg =>
                {
                    dlg.Controls.OfType<ComboBox>().Single(c => c.Text == "").Text = path;
                    dlg.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                });
                FormTests.Find<Button>(form, "buttonImport").PerformClick();
                // GetRowMap counts rows from 0: S100 is row 2 and C200 row 3.
                CollectionAssert.AreEqual(new[] { "S100 1", "C200 2" }, form.GetRowMap().Select(m => m.Key + " " + string.Join(",", m.Value)));
            }
        }

        /// <summary>
        /// Insert adds nothing where the blueprint has no data rows to map to.
        /// </summary>
        [Test]
        public void RowMapInsertWithoutDataRows()
        {
            using (var form = new FormIFFRowMap())
            {
                form.SetupRows(new int[0], null);
                form.Show();
                FormTests.Find<Button>(form, "buttonAdd").PerformClick();
                CollectionAssert.IsEmpty(form.GetRowMap());
            }
        }
    }
}
