/*
 * Implements the view side of input from file. IFFWindow, created in the constructor, holds the
 * logic. The event handlers pass it the file path, the sheet, requests to edit the maps, and run
 * or cancel requests. It calls back to show progress, results, the map dialogs and errors.
 * BeginIFF makes the form busy, and EndIFF, IFFCancelled and DisplayError(Exception) each clear
 * that state. The sheet list holds the name of each blueprint in Cube.App, and the first is
 * selected when there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MergeXLLib;
using MergeXLLib.UI;

namespace MergeXL.Controls
{
    /// <summary>
    /// Input from file: the data file, the blueprint sheet, the column and row maps, the action
    /// before input, and the run with its progress and results.
    /// </summary>
    public partial class FormInputFromFile : Form, IIFFWindowView
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private IIFFWindow iffWindow = null;

        public FormInputFromFile()
        {
            InitializeComponent();

            // Created before the sheet list is filled, because selecting a sheet reaches iffWindow
            // through SelectSheet.
            iffWindow = new IFFWindow(this);
            comboBoxSheet.Items.AddRange(Cube.App.Blueprints.Select(bp => bp.Name).ToArray<object>());
            if (comboBoxSheet.Items.Count > 0)
                comboBoxSheet.SelectedIndex = 0;
        }

        #region IIFFWindowView

        public void BeginIFF(out Action<object> progressAction, int? progressMaximum = null)
        {
            logger.Trace("BeginIFF");

            SetBusy(true);
            labelResult.Text = "Reading...";
            progressBar.Value = 0;
            // Without a given maximum, the bar counts to 100.
            progressBar.Maximum = progressMaximum ?? 100;
            // The returned action ignores its argument. It advances the bar by one step through
            // ViewUtility.InvokeOnThread on this form and never goes past the maximum, so more
            // items than expected leave the bar full.
            progressAction = item => ViewUtility.InvokeOnThread(this, () =>
            {
                if (progressBar.Value < progressBar.Maximum)
                    progressBar.PerformStep();
            });
        }

        public void EndIFF(int numTotalItems, int numSkippedItems, string suspenseFilePath)
        {
            logger.Trace("EndIFF");

            SetBusy(false);
            // The bar is filled at the end even when fewer steps arrived than the maximum.
            progressBar.Value = progressBar.Maximum;
            // With 120 items read and 3 skipped, the text also names the suspense file; with none
            // skipped, it stops after "skipped.".
            labelResult.Text = string.Format("{0} item(s) read, {1} skipped.", numTotalItems, numSkippedItems)
                + (numSkippedItems > 0 ? " The skipped items are in " + suspenseFilePath : "");
        }

        public bool UpdateRowMap(IEnumerable<int> blueprintRows, IDictionary<string, IList<int>> existingRowMap,
            out IDictionary<string, IList<int>> newRowMap)
        {
            using (var dlg = new FormIFFRowMap { BlueprintSheetName = (string)comboBoxSheet.SelectedItem })
            {
                dlg.SetupRows(blueprintRows, existingRowMap);
                // The dialog's result is not checked. The row map is read back either way, and
                // DidRowMapChange decides the return value.
                dlg.ShowDialog(this);
                newRowMap = dlg.GetRowMap();
                if (dlg.DidRowMapChange)
                    ShowRowCounts(newRowMap.Values.SelectMany(r => r).Distinct().Count(), blueprintRows.Count());
                return dlg.DidRowMapChange;
            }
        }

        public bool UpdateColumnMap(int dataColumnCount, IDictionary<int, string> blueprintColumns,
            IDictionary<int, int> existingColumnMap, out IDictionary<int, int> newColumnMap)
        {
            using (var dlg = new FormIFFColumnMap())
            {
                dlg.SetupColumns(dataColumnCount, blueprintColumns, existingColumnMap);
                bool ok = dlg.ShowDialog(this) == DialogResult.OK;
                // On Cancel, the existing map comes back and false is returned.
                newColumnMap = ok ? dlg.GetColumnMap() : existingColumnMap;
                return ok;
            }
        }

        public void IFFCancelled()
        {
            logger.Trace("IFFCancelled");

            SetBusy(false);
            labelResult.Text = "Input cancelled";
        }

        public void DisplayError(string format, params object[] args)
        {
            ViewUtility.DisplayError(this, format, args);
        }

        /// <summary>
        /// A failed input ends with this instead of EndIFF, so the form stops being busy here.
        /// </summary>
        public void DisplayError(Exception ex)
        {
            SetBusy(false);
            ViewUtility.DisplayError(this, ex);
        }

        #endregion

        #region Helpers

        private void SetInputPath()
        {
            int numDataColumns;
            // When the path is not accepted, the column label is cleared.
            labelColumns.Text = iffWindow.SetInputPath(textBoxFile.Text, out numDataColumns)
                ? string.Format("{0} data column(s)", numDataColumns) : "";
        }

        private void SelectSheet()
        {
            int numMappedRows, numDataRows;
            iffWindow.SelectSheet(out numMappedRows, out numDataRows, (string)comboBoxSheet.SelectedItem);
            ShowRowCounts(numMappedRows, numDataRows);
        }

        private void ShowRowCounts(int numMappedRows, int numDataRows)
        {
            labelRows.Text = string.Format("{0} of {1} row(s) mapped", numMappedRows, numDataRows);
        }

        private void SetBusy(bool busy)
        {
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
            // While busy, every input and Close is off and only Cancel is on, so the user can only
            // cancel the run.
            foreach (Control control in new Control[] { textBoxFile, buttonBrowse, comboBoxSheet, buttonColumnMap, buttonRowMap, groupBoxBefore, buttonRun, buttonClose })
                control.Enabled = !busy;
            buttonCancel.Enabled = busy;
        }

        #endregion

        #region Events

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The file dialog starts from the path already in the box.
            using (var dlg = new OpenFileDialog { Filter = "Text files|*.txt;*.csv|All files|*.*", FileName = textBoxFile.Text })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                textBoxFile.Text = dlg.FileName;
            }
            // Reached only when a file was chosen; cancelling the dialog returns before this.
            SetInputPath();
        }

        private void textBoxFile_Validated(object sender, EventArgs e)
        {
            // A typed path takes effect when the box is validated, which happens on leaving it.
            SetInputPath();
        }

        private void comboBoxSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectSheet();
        }

        private void buttonColumnMap_Click(object sender, EventArgs e)
        {
            iffWindow.EditColumnMap();
        }

        private void buttonRowMap_Click(object sender, EventArgs e)
        {
            iffWindow.EditRowMap();
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            // When neither Clear all nor Add is checked, the run clears the mapped data.
            iffWindow.RunIFF(radioButtonClearAll.Checked ? IFFBeforeInputAction.ClearAllData
                : radioButtonAdd.Checked ? IFFBeforeInputAction.AddToExistingData
                : IFFBeforeInputAction.ClearMappedData);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            iffWindow.CancelIFF();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
