/*
 * Runs the main window against a fresh copy of the Washington Group data, in its own folder for
 * each test, and checks the workbook tree, the sources list, merging, verification, workbook
 * properties and the blueprint editor through the real controls. Setup copies the writable share
 * data and opens the window on the copied project; TearDown clears Cube.IsAppDirty before it
 * closes the window. The helpers find controls by name, click main-menu items, pump the message
 * loop until a condition holds, call protected mouse handlers through reflection, and drive a
 * dialog opened by a menu command.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MergeXL.Controls;
using MergeXLLib;
using MergeXLLib.UI;
using NUnit.Framework;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace MergeXL
{
    /// <summary>
    /// The main window on a copy of the Washington Group, opened as if named on the command line.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class FormMergeXLTests
    {
        private string dir;
        private FormMergeXL form;

        [SetUp]
        public void Setup()
        {
            // A new GUID-named folder for each test keeps one test's saved or merged files away
            // from the others.
            dir = Path.Combine(Tests.TestRoot, "FormMergeXL", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // From the data beside the test assembly, which other tests' merges leave as it is.
            var share = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "share", "Washington Group Writable");
            foreach (var file in Directory.GetFiles(share))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            // The window gets its arguments as from the command line, here the copied project
            // file.
            form = new FormMergeXL(new[] { Path.Combine(dir, "Washington Group.mge") });
            form.Show();
        }

        [TearDown]
        public void TearDown()
        {
            Cube.IsAppDirty = false;
            form.Close();
            form.Dispose();
        }

        /// <summary>
        /// Unlike FormTests.Find, this takes the first match anywhere below parent rather than
        /// requiring exactly one.
        /// </summary>
        private T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        private TreeView Tree => Find<TreeView>(form, "treeViewWorkbooks");

        /// <summary>
        /// FullPath joins node texts with the tree's path separator, a backslash by default, as in
        /// the paths the tests pass; Single throws if no node or several nodes match.
        /// </summary>
        private TreeNode Node(string path) => Tree.Nodes.GetAllNodes().Single(n => n.FullPath == path);

        /// <summary>
        /// Looks up the item name in each top-level menu's drop-down; exactly one menu may have it,
        /// or Single throws.
        /// </summary>
        private void Click(string menuItem) => Find<MenuStrip>(form, "menuStripMain").Items.Cast<ToolStripMenuItem>()
            .Select(m => m.DropDownItems[menuItem]).Single(i => i != null).PerformClick();

        internal static void PumpUntil(Func<bool> done)
        {
            // Polls every 10 ms for up to 30 seconds, and DoEvents lets timers, posted work and
            // clicks run on this thread meanwhile.
            for (var end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(10))
                System.Windows.Forms.Application.DoEvents();
            // Checked once more, so a timeout fails the test instead of returning quietly.
            Assert.IsTrue(done(), "Timed out");
        }

        /// <summary>
        /// OnMouseDown and OnMouseMove are protected, so they are found and called by reflection
        /// with a left-button event at x, y.
        /// </summary>
        private static void Mouse(Control control, string method, int x, int y) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

        /// <summary>
        /// Runs the command, and drives then closes the TForm it opens.
        /// </summary>
        private void WithDialog<TForm>(string menuItem, Action<TForm> drive) where TForm : Form
        {
            bool closed = false;
            // The timer starts before the click because the command may show the dialog modally
            // and block Click until it closes; the tick, run by that dialog's loop, drives the
            // dialog and closes it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.OfType<TForm>().FirstOrDefault();
                if (dialog == null) return;
                // Stopped first, so a later tick cannot drive the same dialog a second time.
                timer.Stop();
                drive(dialog);
                dialog.Close();
                closed = true;
            };
            timer.Start();
            Click(menuItem);
            // The tick sets closed on this thread, so pumping returns once the dialog has been
            // driven and closed.
            PumpUntil(() => closed);
        }

        [Test]
        public void OpenShowsTreeWithStatuses()
        {
            // Nothing is merged yet, so the consolidated workbooks are missing.
            CollectionAssert.AreEqual(new[] { "folder_missing_open.png", "folder_missing_open.png", "spreadsheet.png" },
                new[] { @"Washington Group.xls", @"Washington Group.xls\Parts.xls", @"Washington Group.xls\Parts.xls\Seattle Parts.xls" }
                    .Select(p => Node(p).ImageKey));

            Tree.SelectedNode = Node("Washington Group.xls");
            CollectionAssert.AreEqual(new[] { "Parts.xls Missing", "Cities.xls Missing" },
                Find<ListView>(form, "listViewSources").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
        }

        [Test]
        public void AddWorkbookShowsUnderParent()
        {
            var parts = (WorkbookVertex)Node(@"Washington Group.xls\Parts.xls").Tag;
            Tree.SelectedNode = Node(@"Washington Group.xls\Parts.xls");

            form.AddToTree(Cube.App.AddWorkbook(Path.Combine(dir, "Capetown.xls"), "", parts), parts);

            Assert.AreEqual("spreadsheet.png", Node(@"Washington Group.xls\Parts.xls\Capetown.xls").ImageKey);
            // Parts.xls now lists four sources: its three Parts workbooks and Capetown.
            Assert.AreEqual(4, Find<ListView>(form, "listViewSources").Items.Count);
        }

        [Test]
        public void MergeUpdatesStatuses()
        {
            Click("toolStripMenuItemMergeAll");
            // Merge All does not finish within the click; the status label reading Merge finished
            // marks its end.
            PumpUntil(() => Find<StatusStrip>(form, "statusStripMain").Items["toolStripStatusLabelStatus"].Text == "Merge finished");

            Assert.AreEqual("folder_updated_open.png", Node("Washington Group.xls").ImageKey);
            // Seattle 111, Spokane 211 and Tacoma 311.
            Assert.AreEqual(633.0, Factory.GetWorkbook(Path.Combine(dir, "Parts.xls")).Worksheets["Income Statement"].Cells[1, 1].Value);
        }

        [Test]
        public void VerifyShowsErrorsAndInvalid()
        {
            var book = Factory.GetWorkbook(Path.Combine(dir, "Seattle Parts.xls"));
            // Text in data cell B2 of a source gives Verify exactly one error to report.
            book.Worksheets["Income Statement"].Cells[1, 1].Value = "text";
            book.Save();

            string[] errors = null;
            WithDialog<FormVerifyErrors>("toolStripMenuItemVerify", dialog =>
                errors = Find<ListView>(dialog, "listViewErrors").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());

            CollectionAssert.AreEqual(new[] { "Non-numeric value for data cell at B2 in sheet Income Statement (found text)" }, errors);
            Assert.AreEqual("spreadsheet_invalid.png", Node(@"Washington Group.xls\Parts.xls\Seattle Parts.xls").ImageKey);
        }

        /// <summary>
        /// A path changed in Properties is the workbook's path when the saved file opens again.
        /// </summary>
        [Test]
        public void PropertiesPathSavedAndReopened()
        {
            Tree.SelectedNode = Node(@"Washington Group.xls\Parts.xls\Seattle Parts.xls");
            var newPath = Path.Combine(dir, "Seattle Parts 2.xls");
            File.Copy(Path.Combine(dir, "Seattle Parts.xls"), newPath);
            WithDialog<FormWorkbookProperties>("toolStripMenuItemProperties", dialog =>
            {
                Find<TextBox>(dialog, "textBoxPath").Text = newPath;
                Find<TextBox>(dialog, "textBoxCode").Text = "SEA2";
                Find<Button>(dialog, "buttonOK").PerformClick();
            });
            Click("toolStripMenuItemSave");

            var wb = MergeXLLib.Application.FromFile(Path.Combine(dir, "Washington Group.mge")).Workbooks.Single(w => w.DisplayName == "Seattle Parts.xls");
            // The project is read back from disk, so Save must have written the new path and code;
            // Seattle Parts is still not consolidated.
            Assert.AreEqual(new object[] { newPath, "SEA2", false }, new object[] { wb.WorkbookPath.ToCanonicalPath(), wb.Code, wb.IsConsolidated });
        }

        [Test]
        public void BlueprintEditorMarksDataColoured()
        {
            int colorIndex = 0;
            WithDialog<FormBlueprint>("toolStripMenuItemEditBlueprint", dialog =>
            {
                // Drag over B4:C4 of the sheet shown, then mark it as data.
                var view = Find<WorkbookView>(dialog, "workbookViewMain");
                Mouse(view.Controls[0], "OnMouseDown", 121, 85);
                Mouse(view.Controls[0], "OnMouseMove", 193, 85);
                Find<ToolStrip>(dialog, "toolStripMain").Items["toolStripButtonData"].PerformClick();
                // Cells are zero-based: [3, 2] is C4, the end of the dragged range.
                colorIndex = view.ActiveWorksheet.Cells[3, 2].Interior.ColorIndex;
            });

            Assert.AreEqual(BlueprintCell.Data.ToColorIndex(), colorIndex);
            // The blueprint is indexed by column and then row, so the same cell C4 is [2, 3] here.
            Assert.AreEqual(BlueprintCell.Data, Cube.App.Blueprints.Single(bp => bp.Name == "Balance Sheet")[2, 3]);
        }
    }
}
