using System.Collections.Generic;
using System.Windows.Forms;

using MergeXLLib;

namespace MergeXL.Controls
{
    /// <summary>
    /// Lists the errors that verifying found, a line per workbook and error.
    /// </summary>
    public partial class FormVerifyErrors : Form
    {
        public FormVerifyErrors(IDictionary<string, IEnumerable<VerifyError>> errors)
        {
            InitializeComponent();

            foreach (var workbook in errors)
            {
                foreach (var error in workbook.Value)
                {
                    listViewErrors.Items.Add(new ListViewItem(new[] { workbook.Key, error.ToString() }));
                }
            }
        }
    }
}
