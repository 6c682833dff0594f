using System.Windows.Forms;

namespace MergeXL.Controls
{
    /// <summary>
    /// Placeholder, written in full by its own issue.
    /// </summary>
    public partial class FormCrossSections : Form { }
}
