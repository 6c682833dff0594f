/*
 * Drives the cross-sections window end to end: it sets up a shared Cube application with one
 * blueprint and two generated workbooks, adds a cross-section through the Add dialog, checks rows,
 * columns and workbooks, calculates, and reads the output file. FormTests holds helpers that the
 * form tests share: a generator of small numeric workbooks, a finder of controls by name, and a
 * hook that acts on a modal dialog once the message loop goes idle while that dialog is shown.
 */
using System;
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
    public class FormCrossSectionsTests
    {
        /// <summary>
        /// A dirty application would make the next main window ask to save it.
        /// </summary>
        [TearDown]
        public void TearDown() => Cube.IsAppDirty = false;

        /// <summary>
        /// A cross-section added through the Add dialog, given the Debt row, both columns and two
        /// workbooks, calculates into its output workbook.
        /// </summary>
        [Test]
        public void AddAndCalculate()
        {
            var folder = Directory.CreateDirectory(Path.Combine(MergeXLLib.UI.Tests.TestRoot, "form-cs")).FullName;
            Cube.App = new MergeXLLib.Application { Blueprints = new[] { new Blueprint("Sheet1") {
                RowNameMap = new Dictionary<int, string> { { 1, "Cash" }, { 2, "Debt" } },
                ColumnNameMap = new Dictionary<int, string> { { 1, "Y1" }, { 2, "Y2" } } } } };
            // "AB"[k] names the files A.xls and B.xls; B gets 100 added, so its Debt row reads 121
            // and 122.
            for (int k = 0; k < 2; k++)
                Cube.App.AddWorkbook(FormTests.MakeWorkbook(folder, "AB"[k] + ".xls", 100 * k), "AB"[k].ToString());
            Cube.Writer = new SpreadsheetGearWriter();
            Cube.MainWindow = null;
            // Installed so that code posting to the current SynchronizationContext is run on this
            // thread by the message loop pumped below.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            using (var form = new FormCrossSections())
            {
                form.Show();
                // WhenOpen looks for a visible modal dialog, so it is hooked before the click that
                // shows the dialog; the handler then runs from that dialog's own message loop.
                FormTests.WhenOpen<FormAddCrossSection>(dlg =>
                {
                    dlg.CrossSectionName = "out.xls";
                    dlg.CrossSectionDirectory = folder;
                    dlg.SheetNames = new[] { "Sheet1" };
                    FormTests.Find<Button>(dlg, "buttonOK").PerformClick();
                });
                FormTests.Find<Button>(form, "buttonAdd").PerformClick();
                // Index 1 is Debt, the second entry of the row map; the expected output has Debt
                // rows only.
                FormTests.Find<CheckedListBox>(form, "checkedListBoxRows").SetItemChecked(1, true);
                foreach (var name in new[] { "checkedListBoxColumns", "checkedListBoxWorkbooks" })
                    for (int i = 0; i < 2; i++)
                        FormTests.Find<CheckedListBox>(form, name).SetItemChecked(i, true);
                var calculate = FormTests.Find<Button>(form, "buttonCalculate");
                calculate.PerformClick();
                // Pumps messages until the button is enabled again, which is taken as the end of
                // the calculation before the file is read.
                FormMergeXLTests.PumpUntil(() => calculate.Enabled);
            }

            var sheet = Factory.GetWorkbook(Path.Combine(folder, "out.xls")).Worksheets["Sheet1"];
            // Null cells are dropped, so rows of different width compare as plain text: the header
            // Y1 Y2, then Debt for A (21, 22) and for B (121, 122).
            Assert.AreEqual("Y1 Y2;Debt A 21 22;Debt B 121 122", string.Join(";", Enumerable.Range(0, 3).Select(r =>
                string.Join(" ", Enumerable.Range(0, 4).Select(c => sheet.Cells[r, c].Value).Where(v => v != null)))));
        }
    }

    /// <summary>
    /// Helpers of the form tests.
    /// </summary>
    public static class FormTests
    {
        /// <summary>
        /// A workbook whose Sheet1 cell (r, c) holds add + 10r + c for r, c in 1..2.
        /// </summary>
        public static string MakeWorkbook(string folder, string name, int add)
        {
            var wb = Factory.GetWorkbook();
            wb.Worksheets[0].Name = "Sheet1";
            for (int r = 1; r <= 2; r++)
                for (int c = 1; c <= 2; c++)
                    wb.Worksheets[0].Cells[r, c].Value = add + 10 * r + c;
            var path = Path.Combine(folder, name);
            wb.SaveAs(path, FileFormat.Excel8);
            wb.Close();
            return path;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and requires exactly one match; Single throws when there
            // are none or several.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action on the first modal dialog of this type that opens.
        /// </summary>
        public static void WhenOpen<T>(Action<T> action) where T : Form
        {
            EventHandler idle = null;
            // Idle is raised after every batch of messages, so the handler removes itself before
            // running the action, which makes it fire once.
            idle = (s, e) =>
            {
                // Only a visible modal form counts, so a form of the same type that is merely open
                // is passed over.
                var dlg = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (dlg == null)
                    return;
                System.Windows.Forms.Application.Idle -= idle;
                action(dlg);
            };
            System.Windows.Forms.Application.Idle += idle;
        }
    }
}
