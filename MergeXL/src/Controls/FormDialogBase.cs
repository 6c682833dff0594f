using System.Windows.Forms;

namespace MergeXL.Controls
{
    /// <summary>
    /// Base of the OK/Cancel dialogs: OK closes the dialog only when its entries are valid.
    /// </summary>
    public class FormDialogBase : Form
    {
        /// <summary>
        /// False, with the message to show, when the entries are not valid.
        /// </summary>
        protected virtual bool ValidateDialogData(out string errorMessage)
        {
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Takes the valid entries over, before the dialog closes with OK.
        /// </summary>
        protected virtual void OnValidData()
        {
        }

        /// <summary>
        /// Invalid entries show the message and keep the dialog open.
        /// </summary>
        protected void OnOK()
        {
            string errorMessage;
            if (!ValidateDialogData(out errorMessage))
            {
                ViewUtility.DisplayError(this, "{0}", errorMessage);
                return;
            }
            OnValidData();
            DialogResult = DialogResult.OK;
            Close();
        }

        protected void OnCancel()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
