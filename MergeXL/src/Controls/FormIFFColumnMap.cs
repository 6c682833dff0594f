using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MergeXL.Controls
{
    /// <summary>
    /// Maps each data column of the input file to a blueprint column, or to none.
    /// </summary>
    public partial class FormIFFColumnMap : FormDialogBase
    {
        private IDictionary<string, int> columnsByText = new Dictionary<string, int>();

        public FormIFFColumnMap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A row per data column; blueprint columns show as their letter and name.
        /// </summary>
        public void SetupColumns(int dataColumnCount, IDictionary<int, string> blueprintColumns, IDictionary<int, int> existingColumnMap)
        {
            columnsByText = blueprintColumns.OrderBy(c => c.Key).ToDictionary(c => ColumnLetter(c.Key) + ": " + c.Value, c => c.Key);
            columnBlueprint.Items.Add("");
            columnBlueprint.Items.AddRange(columnsByText.Keys.ToArray<object>());
            for (int i = 0; i < dataColumnCount; i++)
            {
                int column;
                string text = existingColumnMap.TryGetValue(i, out column) ? columnsByText.FirstOrDefault(c => c.Value == column).Key : null;
                dataGridViewColumns.Rows.Add("Column " + (i + 1), text ?? "");
            }
        }

        /// <summary>
        /// Data column to blueprint column, for the data columns given one.
        /// </summary>
        public IDictionary<int, int> GetColumnMap()
        {
            return dataGridViewColumns.Rows.Cast<DataGridViewRow>()
                .Where(r => columnsByText.ContainsKey((string)r.Cells[1].Value ?? ""))
                .ToDictionary(r => r.Index, r => columnsByText[(string)r.Cells[1].Value]);
        }

        private static string ColumnLetter(int column)
        {
            return (column >= 26 ? ColumnLetter(column / 26 - 1) : "") + (char)('A' + column % 26);
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            OnOK();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            OnCancel();
        }
    }
}
