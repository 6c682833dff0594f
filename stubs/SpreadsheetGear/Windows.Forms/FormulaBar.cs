// Stand-in for SpreadsheetGear.Windows.Forms, which no registry serves: a read-only bar with the
// active cell of the WorkbookView beside it, written from its only caller, ControlBlueprintEditor.
using System;
using System.Linq;
using System.Windows.Forms;

namespace SpreadsheetGear.Windows.Forms
{
    /// <summary>Shows the address and the formula or value of the active cell of the WorkbookView on the same parent.</summary>
    public class FormulaBar : UserControl
    {
        readonly Label address = new Label { Dock = DockStyle.Left, Width = 80, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, BorderStyle = BorderStyle.Fixed3D };
        readonly TextBox formula = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
        WorkbookView view;

        public FormulaBar()
        {
            Controls.Add(formula);
            Controls.Add(address);
        }

        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(300, 23);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (view != null || Parent == null) return;
            view = Parent.Controls.OfType<WorkbookView>().FirstOrDefault();
            if (view == null) return;
            view.RangeSelectionChanged += (s, a) => ShowCell();
            ShowCell();
        }

        void ShowCell()
        {
            IRange cell = view.ActiveCell;
            address.Text = cell?.Address.Replace("$", "");
            formula.Text = cell?.Formula;
        }
    }
}
