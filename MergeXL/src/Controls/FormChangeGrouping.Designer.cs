namespace MergeXL.Controls
{
    partial class FormChangeGrouping
    {
        private void InitializeComponent()
        {
            this.groupBoxGrouping = new System.Windows.Forms.GroupBox();
            this.checkBoxRotated = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.groupBoxGrouping.Location = new System.Drawing.Point(12, 12);
            this.groupBoxGrouping.Name = "groupBoxGrouping";
            this.groupBoxGrouping.Size = new System.Drawing.Size(236, 120);
            this.groupBoxGrouping.TabIndex = 0;
            this.groupBoxGrouping.TabStop = false;
            this.groupBoxGrouping.Text = "Grouping";
            this.checkBoxRotated.AutoSize = true;
            this.checkBoxRotated.Location = new System.Drawing.Point(24, 142);
            this.checkBoxRotated.Name = "checkBoxRotated";
            this.checkBoxRotated.Size = new System.Drawing.Size(64, 17);
            this.checkBoxRotated.TabIndex = 1;
            this.checkBoxRotated.Text = "&Rotated";
            this.checkBoxRotated.UseVisualStyleBackColor = true;
            this.buttonOK.Location = new System.Drawing.Point(92, 172);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(173, 172);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(260, 207);
            this.Controls.Add(this.groupBoxGrouping);
            this.Controls.Add(this.checkBoxRotated);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangeGrouping";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grouping";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBoxGrouping;
        private System.Windows.Forms.CheckBox checkBoxRotated;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
