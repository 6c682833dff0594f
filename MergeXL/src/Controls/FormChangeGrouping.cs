/*
 * Shows a modal dialog for a cross-section's grouping and whether it is rotated. The constructor
 * adds one radio button to the group box for each CrossSectionGrouping value, tags it with that
 * value, and checks AccountRow. Grouping reads and writes the choice through those tags, IsRotated
 * uses the check box, and OK and Cancel close the dialog through the base class.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MergeXLLib;

namespace MergeXL.Controls
{
    /// <summary>
    /// Chooses the grouping of a cross-section and whether it is rotated.
    /// </summary>
    public partial class FormChangeGrouping : FormDialogBase
    {
        public FormChangeGrouping()
        {
            InitializeComponent();

            // A radio button per grouping, labelled as the cross-section dialog shows it.
            int y = 20;
            // Each value's button is placed 24 pixels below the one before, starting at y = 20, so
            // the third lands at y = 68.
            foreach (CrossSectionGrouping grouping in Enum.GetValues(typeof(CrossSectionGrouping)))
            {
                groupBoxGrouping.Controls.Add(new RadioButton
                {
                    AutoSize = true,
                    Location = new Point(12, y),
                    Tag = grouping,
                    Text = grouping.ToString(false)
                });
                y += 24;
            }
            Grouping = CrossSectionGrouping.AccountRow;
        }

        public CrossSectionGrouping Grouping
        {
            // First throws if no button is checked, which can happen when the setter was given a
            // value that no button carries.
            get { return (CrossSectionGrouping)groupBoxGrouping.Controls.Cast<RadioButton>().First(r => r.Checked).Tag; }
            set
            {
                foreach (RadioButton radioButton in groupBoxGrouping.Controls)
                {
                    radioButton.Checked = (CrossSectionGrouping)radioButton.Tag == value;
                }
            }
        }

        public bool IsRotated
        {
            get { return checkBoxRotated.Checked; }
            set { checkBoxRotated.Checked = value; }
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
