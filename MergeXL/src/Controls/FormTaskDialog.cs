/*
 * Shows a modal dialog with a text and one button per TaskDialogItem, and returns which button was
 * clicked. Run builds the buttons, each showing its item's image, title and description, and sizes
 * the form to the number of items. A click stores the button's index in the form's choice field
 * and ends the dialog with OK. Closing the dialog any other way leaves choice at -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MergeXL.Controls
{
    /// <summary>
    /// One choice of a task dialog.
    /// </summary>
    public class TaskDialogItem
    {
        public TaskDialogItem(Image image, string title, string description, bool isDefault = false)
        {
            Image = image;
            Title = title;
            Description = description;
            IsDefault = isDefault;
        }

        public Image Image { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public bool IsDefault { get; private set; }
    }

    /// <summary>
    /// Asks a question with a button per choice.
    /// </summary>
    public partial class FormTaskDialog : Form
    {
        private int choice = -1;

        public FormTaskDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the index of the chosen item, or -1 when the dialog is closed without a choice.
        /// </summary>
        public static int Run(IWin32Window owner, string text, params TaskDialogItem[] items)
        {
            using (var form = new FormTaskDialog())
            {
                form.labelText.Text = text;
                for (int i = 0; i < items.Length; i++)
                {
                    // Each handler needs its own copy of the loop index. If they captured i, they
                    // would all see items.Length once the loop ends.
                    int index = i;
                    var button = new Button
                    {
                        Image = items[i].Image,
                        ImageAlign = ContentAlignment.MiddleLeft,
                        Size = new Size(360, 44),
                        Text = items[i].Title + Environment.NewLine + items[i].Description,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText
                    };
                    button.Click += delegate
                    {
                        form.choice = index;
                        // Setting DialogResult on a modal form closes it, so ShowDialog returns.
                        form.DialogResult = DialogResult.OK;
                    };
                    form.flowLayoutPanelItems.Controls.Add(button);
                    if (items[i].IsDefault)
                    {
                        // If several items are marked default, the last one becomes the accept
                        // button.
                        form.AcceptButton = button;
                    }
                }
                // Each item adds 50 pixels; three items give a client height of 56 + 150 = 206.
                form.ClientSize = new Size(384, 56 + 50 * items.Length);
                form.ShowDialog(owner);
                return form.choice;
            }
        }
    }
}
