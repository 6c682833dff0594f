/*
 * Lets the user map account codes to blueprint spreadsheet rows and hands the result back as a
 * dictionary of account code to zero-based row indexes. SetupRows must run first: it fills a
 * two-column DataTable from the existing map, sets the combo's allowed row numbers and binds the
 * grid through a BindingSource. The grid, the Insert, delete and Import handlers all edit that one
 * table. GetRowMap reads it back. Row numbers are shown 1-based and stored zero-based, so
 * SetupRows adds 1 and GetRowMap subtracts 1.
 */
namespace MergeXL.Controls {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Linq;
    using System.Windows.Forms;

    using MergeXLLib;

    using SpreadsheetGear;

    public partial class FormIFFRowMap : Form {

        #region Fields

        private DataGridViewButtonColumn columnDeleteEntry;
        private DataGridViewTextBoxColumn columnAccountCode;
        private DataGridViewComboBoxColumn columnRowNumber;
        private DataGridView dataGridViewRowMap;
        private Label label1;
        private Label labelMapCount;
        private Button buttonClose;
        private Button buttonImport;
        private Button buttonAdd;

        /// <summary>
        /// Backing store for the grid; its column names match the designer columns'
        /// DataPropertyName values, which is how cells bind.
        /// </summary>
        protected System.Data.DataTable tableRowMap = new DataTable();
        /// <summary>
        /// Allowed 1-based row numbers, used as the combo column's item list and as the default for
        /// new entries.
        /// </summary>
        protected IList<int> rowNumbers = new List<int>();
        protected BindingSource bindingSource = null;
        private bool didRowMapChange;
        private string blueprintSheetName;
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Turning off AutoGenerateColumns keeps the grid to the three designer columns instead of
        /// adding one per table column.
        /// </summary>
        public FormIFFRowMap() {
            this.InitializeComponent();

            this.dataGridViewRowMap.AutoGenerateColumns = false;
            this.tableRowMap.Columns.Add("Account Code", typeof(string));
            this.tableRowMap.Columns.Add("Row Number", typeof(int));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Cleared at the end of SetupRows and set by any later ListChanged on the binding source,
        /// so callers can tell whether the user edited the map.
        /// </summary>
        public bool DidRowMapChange {
            get { return this.didRowMapChange; }
            set { this.didRowMapChange = value; }
        }

        /// <summary>
        /// When set, Import reads the worksheet with this name; otherwise, or if no sheet matches,
        /// it uses the first worksheet.
        /// </summary>
        public string BlueprintSheetName {
            get { return this.blueprintSheetName; }
            set { this.blueprintSheetName = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Blueprint row indexes are zero-based, so blueprint row 0 appears as 1 in the combo, and
        /// a mapping to index 4 appears as 5.
        /// </summary>
        public void SetupRows(IEnumerable<int> blueprintRowNumbers, IDictionary<string, IList<int>> existingRowMappings) {
            this.tableRowMap.Rows.Clear();

            this.rowNumbers = blueprintRowNumbers.Select((x) => (x + 1)).ToList();
            if (existingRowMappings != null) {
                foreach (KeyValuePair<string, IList<int>> entry in existingRowMappings) {
                    foreach (int rowNumber in entry.Value) {
                        this.tableRowMap.Rows.Add(entry.Key, rowNumber + 1);
                    }
                }
            }

            this.RefreshMapCount();

            // Insert needs a blueprint row for the new entry.
            this.buttonAdd.Enabled = this.rowNumbers.Count > 0;
            this.columnRowNumber.DataSource = this.rowNumbers;
            this.bindingSource = new BindingSource();
            this.bindingSource.DataSource = this.tableRowMap;
            // Reset only after the table is filled and before the ListChanged handler is attached,
            // so loading the existing map does not count as a change.
            this.DidRowMapChange = false;
            this.bindingSource.ListChanged += delegate(object sender, ListChangedEventArgs e) {
                this.DidRowMapChange = true;
            };
            this.dataGridViewRowMap.DataSource = this.bindingSource;
        }

        /// <summary>
        /// Entries sharing an account code collect into one list in table order; duplicate row
        /// numbers are kept. For example, rows ("A",3), ("A",5) give A -&gt; [2, 4].
        /// </summary>
        public IDictionary<string, IList<int>> GetRowMap() {

            IDictionary<string, IList<int>> map = new Dictionary<string, IList<int>>();

            foreach (DataRow row in this.tableRowMap.Rows) {
                string account = Convert.ToString(row[0]);
                int rowNumber = Convert.ToInt32(row[1]) - 1;

                IList<int> accountRows;
                if (!map.TryGetValue(account, out accountRows)) {
                    accountRows = new List<int>();
                    map[account] = accountRows;
                }
                accountRows.Add(rowNumber);
            }
            return map;
        }

        #endregion Methods

        #region Overrides

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Form Events

        private void dataGridViewRowMap_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            // Only combo errors are absorbed; a data error in any other column still throws.
            if (this.dataGridViewRowMap.Columns[e.ColumnIndex].Name != this.columnRowNumber.Name) {
                e.ThrowException = true;
                return;
            }
            e.ThrowException = false;
            // A row number not in the combo's list raises a data error; instead of throwing, the
            // cell is reset to the first blueprint row, if there is one.
            if (this.rowNumbers.Count > 0)
                this.dataGridViewRowMap[e.ColumnIndex, e.RowIndex].Value = this.rowNumbers.First();            
        }

        private void dataGridViewRowMap_CellClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // Only the X button column deletes; clicks on other cells fall through to normal
            // editing.
            if (this.dataGridViewRowMap.Columns[e.ColumnIndex].Name != this.columnDeleteEntry.Name)
                return;

            if (this.dataGridViewRowMap.CurrentRow.IsNewRow) return;

            // Removes the current row of the binding source, which the grid has moved to the
            // clicked row, so the underlying DataRow leaves the table.
            this.bindingSource.RemoveCurrent();

            this.dataGridViewRowMap.Refresh();
            this.RefreshMapCount();
        }

        private void dataGridViewRowMap_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Only row number edits change the count shown, since it counts distinct rows and
            // ignores account codes.
            if (this.dataGridViewRowMap.Columns[e.ColumnIndex].Name != this.columnRowNumber.Name)
                return;

            this.RefreshMapCount();
        }

        private void buttonAdd_Click(object sender, EventArgs e) {
            DataRow row = this.tableRowMap.NewRow();
            row[0] = "[Account]";
            // New entries default to the first blueprint row; SetupRows disables Insert when there
            // is none.
            row[1] = this.rowNumbers.First();

            if (this.dataGridViewRowMap.CurrentCell == null) {
                this.tableRowMap.Rows.Add(row);
            }
            else {
                // Inserts above the current row so the new entry appears where the user is
                // working. The grid may be sorted, so the table position is that of the row shown.
                this.tableRowMap.Rows.InsertAt(row, this.tableRowMap.Rows.IndexOf(((DataRowView)this.dataGridViewRowMap.CurrentRow.DataBoundItem).Row));
            }

            // Finds the grid row bound to the new DataRow, since its grid index can differ from
            // its table index; First throws if the grid has no such row.
            var ix = this.dataGridViewRowMap.Rows.Cast<DataGridViewRow>().First((x) => ((DataRowView)x.DataBoundItem).Row == row).Index;
            this.dataGridViewRowMap.ClearSelection();
            this.dataGridViewRowMap.Rows[ix].Selected = true;
            this.RefreshMapCount();
        }

        private void buttonImport_Click(object sender, EventArgs e) {

            var dlg = new OpenFileDialog {
                Title = "Import IFF Row Mappings",
                Filter = "Excel Workbook Files (*.xls;*.xlsx)|*.xls;*.xlsx"
            };
            if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;

            bool shouldMerge = true;
            if (this.tableRowMap.Rows.Count > 0) {

                
                // The result is the index of the chosen item: 0 merges, 1 overwrites, 2 cancels,
                // and a negative value is treated as cancel too.
                int dlgRes = FormTaskDialog.Run(this,
                          "There are existing row mappings. What would you like to do?",
                          new TaskDialogItem(MergeXL.Properties.Resources.save, "Merge Mappings", "Merge the imported mappings with the existing ones", true),
                          new TaskDialogItem(MergeXL.Properties.Resources.dont_save, "Overwrite Mappings", "Delete the existing mappings before the import"),
                          new TaskDialogItem(MergeXL.Properties.Resources.cancel, "Cancel", "Go back to the IFF Row Map editor"));


                if (dlgRes == 2 || dlgRes < 0) {
                    return;
                }

                shouldMerge = dlgRes == 0;
            }

            try {

                var book = Factory.GetWorkbook(dlg.FileName);
                var sheet = book.Worksheets[0];

                if (!String.IsNullOrEmpty(this.BlueprintSheetName)) {
                    foreach (IWorksheet s in book.Worksheets) {
                        if (s.Name == this.BlueprintSheetName) {
                            sheet = s;
                            break;
                        }
                    }
                }

                var sheetRange = sheet.TrueUsedRange();

                // Existing rows are cleared only once the workbook has been opened and its range
                // found, so a failed import after choosing Overwrite keeps the map.
                if (!shouldMerge) {
                    this.tableRowMap.Rows.Clear();
                }

                // Cells is indexed relative to sheetRange, so iRow counts from its first row.
                for (int iRow = 0; iRow < sheetRange.RowCount; iRow++) {
                    // Account codes are read from column index 1 of the used range and row numbers
                    // from column index 2.
                    var account = Convert.ToString(sheetRange.Cells[iRow, 1].Value);
                    var isAccountEmpty = String.IsNullOrWhiteSpace(account);

                    var txRow = Convert.ToString(sheetRange.Cells[iRow, 2].Value);
                    var isRowEmpty = String.IsNullOrWhiteSpace(txRow);

                    // Rows blank in both columns are skipped rather than ending the import, so
                    // gaps in the sheet are allowed.
                    if (isAccountEmpty && isRowEmpty) continue;

                    if (!isAccountEmpty)
                        account = account.Trim();

                    if (!isRowEmpty) {
                        txRow = txRow.Trim();
                        // A row number cell reading "end", in any letter case, stops the import at
                        // that line.
                        if (txRow.ToLower() == "end")
                            break;
                    }

                    int row;
                    // Imported numbers are taken as the 1-based numbers the user sees, so no
                    // offset is added. Text that is not an integer skips the line. A number
                    // outside the blueprint list raises DataError when shown, and that handler
                    // resets it to the first blueprint row.
                    if (Int32.TryParse(txRow, out row)) {
                        this.tableRowMap.Rows.Add(account, row);
                    }
                }
                book.Close();
                this.RefreshMapCount();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Failed to import row mappings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion Form Events

        #region Helpers

        protected void RefreshMapCount() {
            // Counts distinct row numbers, not entries: with entries on rows 5, 5 and 7 and ten
            // blueprint rows, the label reads "Mapped 2 out of 10 row(s)".
            this.labelMapCount.Text = String.Format("Mapped {0} out of {1} row(s)", this.tableRowMap.Rows.Cast<DataRow>().Select((x) => Convert.ToInt32(x[1])).Distinct().Count(), this.rowNumbers.Count);
        }
        #endregion Helpers
    }
}
