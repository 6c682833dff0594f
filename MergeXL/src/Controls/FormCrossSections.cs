/*
 * Implements the view side of the cross-section editor. CrossSectionWindow, created in the
 * constructor, holds the logic and calls back through the ICrossSectionWindowView methods to fill
 * the lists, ask questions and show results, while the event handlers pass the user's selections
 * and checks to it. The section field holds the cross-section whose sheets, rows, columns and
 * workbooks are shown. The filling flag is set while the form changes its own lists, so their
 * selection and check events are not sent back to the window object. Rows and columns come from
 * the blueprint whose name matches the selected sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MergeXLLib;
using MergeXLLib.UI;

namespace MergeXL.Controls
{
    /// <summary>
    /// The cross-section editor: the list of cross-sections, the sheets, rows, columns and
    /// workbooks of the selected one, its summary, and its calculation.
    /// </summary>
    public partial class FormCrossSections : Form, ICrossSectionWindowView
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private ICrossSectionWindow csWindow = null;
        private CrossSection section = null;
        private bool filling = false;  // set while the lists are filled, so their events are ignored

        public FormCrossSections()
        {
            InitializeComponent();

            csWindow = new CrossSectionWindow(this);
            // Starts on the first section in the list, or on none when the list is empty.
            csWindow.Select(listBoxSections.Items.Count > 0 ? (CrossSection)listBoxSections.Items[0] : null);
        }

        #region ICrossSectionWindowView

        public void AddToList(CrossSection section)
        {
            listBoxSections.Items.Add(section);
        }

        public void RemoveFromList(CrossSection section)
        {
            // Removing the selected item changes the selection, and the flag keeps that change
            // from reaching Select on the window object.
            filling = true;
            listBoxSections.Items.Remove(section);
            filling = false;
        }

        public void RefreshInList(CrossSection section)
        {
            // Setting the item again makes the list read its name anew.
            int index = listBoxSections.Items.IndexOf(section);
            // A section that is not in the list is ignored.
            if (index < 0)
                return;
            // Replacing the item and selecting it again both raise selection changes, so the flag
            // keeps them from calling Select.
            filling = true;
            listBoxSections.Items[index] = section;
            listBoxSections.SelectedIndex = index;
            filling = false;
        }

        public void SetupDisplay(CrossSection section = null)
        {
            logger.Trace("SetupDisplay");

            // Must be set before FillSheet, which reads this section's Rows and Columns.
            this.section = section;
            filling = true;
            // Runs under the flag, so selecting the section here does not call Select again and
            // loop back into SetupDisplay.
            listBoxSections.SelectedItem = section;
            listBoxSheets.Items.Clear();
            checkedListBoxWorkbooks.Items.Clear();
            if (section != null)
            {
                listBoxSheets.Items.AddRange(section.SheetNames.ToArray<object>());
                // Every workbook in Cube.App.Workbooks is listed, and it is checked when the
                // section contains it.
                foreach (var wb in Cube.App.Workbooks)
                    checkedListBoxWorkbooks.Items.Add(wb, section.Workbooks.Contains(wb));
            }
            // With no section or no sheets nothing is selected, and FillSheet leaves the row and
            // column lists empty.
            if (listBoxSheets.Items.Count > 0)
                listBoxSheets.SelectedIndex = 0;
            FillSheet();
            filling = false;

            // Edit, Delete, Calculate and View need a section, so they are off when it is null;
            // Add and Close are left as they are.
            buttonEdit.Enabled = buttonDelete.Enabled = buttonCalculate.Enabled = buttonView.Enabled = section != null;
        }

        public bool ConfirmDelete(CrossSection section)
        {
            return MessageBox.Show(this, string.Format("Delete the cross-section {0}?", section.DisplayName),
                MergeXLLib.Application.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public bool GetNewDetails(out CrossSection section)
        {
            // Stays null when the dialog is cancelled.
            section = null;
            using (var dlg = new FormAddCrossSection())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return false;

                section = new CrossSection();
                ReadDetails(dlg, section);
                return true;
            }
        }

        public bool UpdateDetails(CrossSection section)
        {
            // The output path appears only as its directory, because ReadDetails rebuilds it from
            // that directory and the display name. The underlay path is split into a file name and
            // a directory, which ReadDetails joins again.
            using (var dlg = new FormAddCrossSection
            {
                CrossSectionName = section.DisplayName,
                CrossSectionDirectory = DirectoryOf(section.OutputPath),
                SheetNames = section.SheetNames,
                Grouping = section.Grouping,
                IsRotated = section.IsRotated,
                UnderlayEnabled = section.HasUnderlay,
                UnderlayName = Path.GetFileName(section.UnderlayPath),
                UnderlayDirectory = DirectoryOf(section.UnderlayPath)
            })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return false;

                ReadDetails(dlg, section);
                return true;
            }
        }

        public bool ConfirmContinue(CrossSection section)
        {
            return MessageBox.Show(this, "Some workbooks are not up to date. Calculate the cross-section anyway?",
                MergeXLLib.Application.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public void BeginCalculate()
        {
            logger.Trace("BeginCalculate");
            // EndCalculate must follow, or all six buttons stay disabled.
            SetBusy(true, "Calculating...");
        }

        public void EndCalculate()
        {
            logger.Trace("EndCalculate");
            SetBusy(false, "Calculated");
        }

        public void RefreshSummary(CrossSection section)
        {
            // Rows and columns are counted across all sheets. With two sheets of 3 and 4 chosen
            // rows, the line reads "Rows: 7".
            textBoxSummary.Text = section == null ? "" : string.Join(Environment.NewLine, new[]
            {
                "Name: " + section.DisplayName,
                "Output: " + section.OutputPath,
                "Grouping: " + section.Grouping.ToString(section.IsRotated),
                "Sheets: " + string.Join(", ", section.SheetNames),
                string.Format("Rows: {0}, columns: {1}, workbooks: {2}",
                    section.Rows.Values.Sum(r => r.Count()), section.Columns.Values.Sum(c => c.Count()), section.Workbooks.Count())
            });
        }

        public void DisplayError(string format, params object[] args)
        {
            ViewUtility.DisplayError(this, format, args);
        }

        public void DisplayError(Exception ex)
        {
            ViewUtility.DisplayError(this, ex);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Copies the dialog's details into the section; sheets still chosen keep their rows and
        /// columns, new sheets get none.
        /// </summary>
        private static void ReadDetails(FormAddCrossSection dlg, CrossSection section)
        {
            // The array is built once, so the name list and both Keep calls see the same sheets.
            var sheets = dlg.SheetNames.ToArray();
            section.DisplayName = dlg.CrossSectionName;
            // The output file is named after the display name and placed in the chosen directory.
            section.OutputPath = Path.Combine(dlg.CrossSectionDirectory, dlg.CrossSectionName);
            section.SheetNames = sheets;
            section.Grouping = dlg.Grouping;
            section.IsRotated = dlg.IsRotated;
            section.HasUnderlay = dlg.UnderlayEnabled;
            section.UnderlayPath = Path.Combine(dlg.UnderlayDirectory, dlg.UnderlayName);
            section.Columns = Keep(section.Columns, sheets);
            section.Rows = Keep(section.Rows, sheets);
        }

        private static IDictionary<string, IEnumerable<int>> Keep(IDictionary<string, IEnumerable<int>> map, IEnumerable<string> sheets)
        {
            // Builds one entry per chosen sheet, in the dialog's order. A kept sheet keeps its
            // indices, a new sheet gets an empty array, and a dropped sheet's entry is left out.
            // For example, {A:[1,2], C:[5]} with sheets A, B becomes {A:[1,2], B:[]}. A repeated
            // sheet name makes ToDictionary throw.
            return sheets.ToDictionary(s => s, s => map.ContainsKey(s) ? map[s] : new int[0]);
        }

        private static string DirectoryOf(string path)
        {
            // A null or empty path gives an empty directory and never reaches GetDirectoryName.
            return string.IsNullOrEmpty(path) ? "" : Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Fills the rows and columns of the chosen sheet from its blueprint.
        /// </summary>
        private void FillSheet()
        {
            checkedListBoxRows.Items.Clear();
            checkedListBoxColumns.Items.Clear();
            var sheet = listBoxSheets.SelectedItem as string;
            // The blueprint is looked up by the sheet's name. A sheet with no blueprint leaves
            // both lists empty.
            var bp = sheet == null ? null : Cube.App.Blueprints.FirstOrDefault(b => b.Name == sheet);
            if (bp == null)
                return;

            // section is not null here, because the sheet list only has items after SetupDisplay
            // was given a section.
            Fill(checkedListBoxRows, bp.RowNameMap, section.Rows);
            Fill(checkedListBoxColumns, bp.ColumnNameMap, section.Columns);
        }

        private void Fill(CheckedListBox box, IDictionary<int, string> names, IDictionary<string, IEnumerable<int>> chosen)
        {
            IEnumerable<int> indices;
            // A sheet missing from the map leaves indices null, so every item starts unchecked.
            chosen.TryGetValue((string)listBoxSheets.SelectedItem, out indices);
            // Items are index-name pairs sorted by index. The check handlers cast them back to
            // KeyValuePair<int, string> to read the index.
            foreach (var name in names.OrderBy(n => n.Key))
                box.Items.Add(name, indices != null && indices.Contains(name.Key));
        }

        /// <summary>
        /// The items that will be checked once the given check is done.
        /// </summary>
        private static IEnumerable<object> Checked(CheckedListBox box, ItemCheckEventArgs e)
        {
            // ItemCheck is raised before the item's state changes, so the changing item uses
            // e.NewValue and the others use their current state. For example, unchecking item 1 of
            // three checked items gives items 0 and 2.
            return Enumerable.Range(0, box.Items.Count)
                .Where(i => i == e.Index ? e.NewValue == CheckState.Checked : box.GetItemChecked(i))
                .Select(i => box.Items[i]).ToArray();
        }

        private void SetBusy(bool busy, string status)
        {
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
            // All six buttons, Add and Close included, go off while busy and come back on
            // afterwards.
            foreach (var button in new[] { buttonAdd, buttonEdit, buttonDelete, buttonCalculate, buttonView, buttonClose })
                button.Enabled = !busy;
            labelStatus.Text = status;
        }

        #endregion

        #region Events

        private void listBoxSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!filling)
                csWindow.Select(listBoxSections.SelectedItem as CrossSection);
        }

        private void listBoxSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filling)
                return;
            // Keeps any events raised while the row and column lists are refilled from reaching
            // the window object.
            filling = true;
            FillSheet();
            filling = false;
        }

        private void checkedListBoxRows_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Sends the full new set of checked row indices for the selected sheet, not only the
            // one that changed.
            if (!filling)
                csWindow.SetRows((string)listBoxSheets.SelectedItem,
                    Checked(checkedListBoxRows, e).Select(i => ((KeyValuePair<int, string>)i).Key).ToArray());
        }

        private void checkedListBoxColumns_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!filling)
                csWindow.SetColumns((string)listBoxSheets.SelectedItem,
                    Checked(checkedListBoxColumns, e).Select(i => ((KeyValuePair<int, string>)i).Key).ToArray());
        }

        private void checkedListBoxWorkbooks_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The items are the objects SetupDisplay took from Cube.App.Workbooks, cast here to
            // WorkbookVertex.
            if (!filling)
                csWindow.SetWorkbooks(Checked(checkedListBoxWorkbooks, e).Cast<WorkbookVertex>().ToArray());
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            csWindow.AddNew();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            csWindow.UpdateDetails();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            csWindow.Delete();
        }

        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            csWindow.Calculate();
        }

        private void buttonView_Click(object sender, EventArgs e)
        {
            csWindow.View();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
