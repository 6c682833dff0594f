using System.Collections.Generic;
using System.IO;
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
    }
}
