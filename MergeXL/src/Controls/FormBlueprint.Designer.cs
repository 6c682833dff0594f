using System.Windows.Forms;

namespace MergeXL.Controls
{
    partial class FormBlueprint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBlueprint));
            this.imageListCellTypes = new System.Windows.Forms.ImageList(this.components);
            this.controlBlueprintEditor1 = new MergeXL.Controls.ControlBlueprintEditor();
            this.SuspendLayout();
            // 
            // imageListCellTypes
            // 
            this.imageListCellTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCellTypes.ImageStream")));
            this.imageListCellTypes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCellTypes.Images.SetKeyName(0, "RowName");
            this.imageListCellTypes.Images.SetKeyName(1, "Clear");
            this.imageListCellTypes.Images.SetKeyName(2, "ColumnName");
            this.imageListCellTypes.Images.SetKeyName(3, "Data");
            this.imageListCellTypes.Images.SetKeyName(4, "Local");
            this.imageListCellTypes.Images.SetKeyName(5, "VariableFileName");
            this.imageListCellTypes.Images.SetKeyName(6, "VariableDateTime");
            // 
            // controlBlueprintEditor1
            // 
            this.controlBlueprintEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlBlueprintEditor1.Location = new System.Drawing.Point(0, 0);
            this.controlBlueprintEditor1.Name = "controlBlueprintEditor1";
            this.controlBlueprintEditor1.Size = new System.Drawing.Size(792, 566);
            this.controlBlueprintEditor1.TabIndex = 0;
            // 
            // FormBlueprint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.controlBlueprintEditor1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormBlueprint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Blueprint Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBlueprint_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private ControlBlueprintEditor controlBlueprintEditor1;
        private ImageList imageListCellTypes;
    }
}
