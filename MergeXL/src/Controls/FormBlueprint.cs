using System.Windows.Forms;

namespace MergeXL.Controls
{
    /// <summary>
    /// The form to host the blueprint editor.
    /// </summary>
    public partial class FormBlueprint : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormBlueprint"/> class.
        /// </summary>
        public FormBlueprint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the FormClosing event of the FormBlueprint control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void FormBlueprint_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs before the form and its editor control are disposed, so the loaded blueprint is
            // unloaded while the editor still exists, on every close attempt.
            controlBlueprintEditor1.UnloadBlueprint();
        }
    }
}
