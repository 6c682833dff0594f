namespace MergeXL.Controls
{
    partial class FormTaskDialog
    {
        private void InitializeComponent()
        {
            this.labelText = new System.Windows.Forms.Label();
            this.flowLayoutPanelItems = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            this.labelText.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelText.Location = new System.Drawing.Point(0, 0);
            this.labelText.Name = "labelText";
            this.labelText.Padding = new System.Windows.Forms.Padding(9);
            this.labelText.Size = new System.Drawing.Size(384, 48);
            this.labelText.TabIndex = 0;
            this.flowLayoutPanelItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelItems.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelItems.Location = new System.Drawing.Point(0, 48);
            this.flowLayoutPanelItems.Name = "flowLayoutPanelItems";
            this.flowLayoutPanelItems.Padding = new System.Windows.Forms.Padding(9, 0, 0, 0);
            this.flowLayoutPanelItems.Size = new System.Drawing.Size(384, 58);
            this.flowLayoutPanelItems.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 106);
            this.Controls.Add(this.flowLayoutPanelItems);
            this.Controls.Add(this.labelText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTaskDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MergeXL";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelItems;
    }
}
