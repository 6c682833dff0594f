using System;

using MergeXLLib;
using MergeXLLib.UI;

namespace MergeXL.Controls
{
    /// <summary>
    /// Edits the display name, path, code and consolidation of a workbook; OK writes them back.
    /// </summary>
    public partial class FormWorkbookProperties : FormDialogBase
    {
        private WorkbookVertex wbVertex;

        public FormWorkbookProperties(WorkbookVertex wbVertex)
        {
            InitializeComponent();

            this.wbVertex = wbVertex;
            textBoxDisplayName.Text = wbVertex.DisplayName;
            textBoxPath.Text = wbVertex.WorkbookPath;
            textBoxCode.Text = wbVertex.Code;
            checkBoxConsolidated.Checked = wbVertex.IsConsolidated;
        }

        /// <summary>
        /// A new path takes the properties of the workbook file there, as AddWorkbook gives them.
        /// </summary>
        protected override void OnValidData()
        {
            if (textBoxPath.Text != wbVertex.WorkbookPath)
                wbVertex.Properties = Cube.App.GetWorkbookProperties(textBoxPath.Text) ?? new WorkbookProperties { WorkbookPath = textBoxPath.Text };
            wbVertex.DisplayName = textBoxDisplayName.Text;
            wbVertex.WorkbookPath = textBoxPath.Text;
            wbVertex.Code = textBoxCode.Text;
            wbVertex.IsConsolidated = checkBoxConsolidated.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OnOK();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCancel();
        }
    }
}
