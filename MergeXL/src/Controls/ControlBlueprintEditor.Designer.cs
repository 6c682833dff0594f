namespace MergeXL.Controls
{
	partial class ControlBlueprintEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBlueprintEditor));
			this.workbookViewMain = new SpreadsheetGear.Windows.Forms.WorkbookView();
			this.formulaBar1 = new SpreadsheetGear.Windows.Forms.FormulaBar();
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.listViewSheets = new System.Windows.Forms.ListView();
			this.statusStripBluePrint = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelCell = new System.Windows.Forms.ToolStripStatusLabel();
			this.imageListCellTypes = new System.Windows.Forms.ImageList(this.components);
			this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShift = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemShiftUp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemShiftDown = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemShiftLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemShiftRight = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonData = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonLocal = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRowName = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonColumnName = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
			this.toolStripMain.SuspendLayout();
			this.statusStripBluePrint.SuspendLayout();
			this.SuspendLayout();
			// 
			// workbookViewMain
			// 
			this.workbookViewMain.AllowEditCommands = false;
			this.workbookViewMain.AllowRangeExplorer = false;
			this.workbookViewMain.AllowWorkbookDesigner = false;
			this.workbookViewMain.AllowWorkbookExplorer = false;
			this.workbookViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.workbookViewMain.Location = new System.Drawing.Point(0, 52);
			this.workbookViewMain.Name = "workbookViewMain";
			this.workbookViewMain.Size = new System.Drawing.Size(748, 406);
			this.workbookViewMain.TabIndex = 0;
			this.workbookViewMain.WorkbookSetState = resources.GetString("workbookViewMain.WorkbookSetState");
			this.workbookViewMain.ActiveTabChanged += new SpreadsheetGear.Windows.Forms.ActiveTabChangedEventHandler(this.workbookViewMain_ActiveTabChanged);
			this.workbookViewMain.RangeSelectionChanged += new SpreadsheetGear.Windows.Forms.RangeSelectionChangedEventHandler(this.WorkbookViewMain_RangeSelectionChanged);
			// 
			// formulaBar1
			// 
			this.formulaBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.formulaBar1.Location = new System.Drawing.Point(0, 25);
			this.formulaBar1.Name = "formulaBar1";
			this.formulaBar1.Size = new System.Drawing.Size(748, 27);
			this.formulaBar1.TabIndex = 1;
			this.formulaBar1.TabStop = false;
			// 
			// toolStripMain
			// 
			this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonClear,
			this.toolStripButtonCopy,
			this.toolStripButtonPaste,
			this.toolStripButtonShift,
			this.toolStripSeparator2,
			this.toolStripButtonData,
			this.toolStripButtonLocal,
			this.toolStripButtonRowName,
			this.toolStripButtonColumnName,
			this.toolStripButtonClose});
			this.toolStripMain.Location = new System.Drawing.Point(0, 0);
			this.toolStripMain.Name = "toolStripMain";
			this.toolStripMain.ShowItemToolTips = false;
			this.toolStripMain.Size = new System.Drawing.Size(748, 25);
			this.toolStripMain.TabIndex = 2;
			this.toolStripMain.Text = "toolStrip1";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// listViewSheets
			// 
			this.listViewSheets.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.listViewSheets.Location = new System.Drawing.Point(0, 480);
			this.listViewSheets.MultiSelect = false;
			this.listViewSheets.Name = "listViewSheets";
			this.listViewSheets.Size = new System.Drawing.Size(748, 47);
			this.listViewSheets.TabIndex = 7;
			this.listViewSheets.UseCompatibleStateImageBehavior = false;
			this.listViewSheets.View = System.Windows.Forms.View.List;
			// 
			// statusStripBluePrint
			// 
			this.statusStripBluePrint.BackColor = System.Drawing.SystemColors.ControlLight;
			this.statusStripBluePrint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabelCell});
			this.statusStripBluePrint.Location = new System.Drawing.Point(0, 458);
			this.statusStripBluePrint.Name = "statusStripBluePrint";
			this.statusStripBluePrint.Size = new System.Drawing.Size(748, 22);
			this.statusStripBluePrint.SizingGrip = false;
			this.statusStripBluePrint.TabIndex = 8;
			this.statusStripBluePrint.Text = "statusStrip1";
			// 
			// toolStripStatusLabelCell
			// 
			this.toolStripStatusLabelCell.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolStripStatusLabelCell.Name = "toolStripStatusLabelCell";
			this.toolStripStatusLabelCell.Size = new System.Drawing.Size(733, 17);
			this.toolStripStatusLabelCell.Spring = true;
			this.toolStripStatusLabelCell.Text = "Clear";
			this.toolStripStatusLabelCell.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
			// 
			// toolStripButtonClear
			// 
			this.toolStripButtonClear.Image = global::MergeXL.Properties.Resources.clear;
			this.toolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonClear.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.toolStripButtonClear.Name = "toolStripButtonClear";
			this.toolStripButtonClear.Size = new System.Drawing.Size(54, 22);
			this.toolStripButtonClear.Text = "&Clear";
			this.toolStripButtonClear.Click += new System.EventHandler(this.toolStripButtonClear_Click);
			// 
			// toolStripButtonCopy
			// 
			this.toolStripButtonCopy.Image = global::MergeXL.Properties.Resources.copy;
			this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopy.Name = "toolStripButtonCopy";
			this.toolStripButtonCopy.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonCopy.Text = "C&opy";
			this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
			// 
			// toolStripButtonPaste
			// 
			this.toolStripButtonPaste.Image = global::MergeXL.Properties.Resources.paste;
			this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPaste.Name = "toolStripButtonPaste";
			this.toolStripButtonPaste.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonPaste.Text = "&Paste";
			this.toolStripButtonPaste.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
			// 
			// toolStripButtonShift
			// 
			this.toolStripButtonShift.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemShiftUp,
			this.toolStripMenuItemShiftDown,
			this.toolStripMenuItemShiftLeft,
			this.toolStripMenuItemShiftRight});
			this.toolStripButtonShift.Image = global::MergeXL.Properties.Resources.shift_cells;
			this.toolStripButtonShift.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShift.Name = "toolStripButtonShift";
			this.toolStripButtonShift.Size = new System.Drawing.Size(60, 22);
			this.toolStripButtonShift.Text = "Shift";
			// 
			// toolStripMenuItemShiftUp
			// 
			this.toolStripMenuItemShiftUp.Image = global::MergeXL.Properties.Resources.shift_up;
			this.toolStripMenuItemShiftUp.Name = "toolStripMenuItemShiftUp";
			this.toolStripMenuItemShiftUp.Size = new System.Drawing.Size(105, 22);
			this.toolStripMenuItemShiftUp.Text = "Up";
			this.toolStripMenuItemShiftUp.Click += new System.EventHandler(this.toolStripMenuItemShiftUp_Click);
			// 
			// toolStripMenuItemShiftDown
			// 
			this.toolStripMenuItemShiftDown.Image = global::MergeXL.Properties.Resources.shift_down;
			this.toolStripMenuItemShiftDown.Name = "toolStripMenuItemShiftDown";
			this.toolStripMenuItemShiftDown.Size = new System.Drawing.Size(105, 22);
			this.toolStripMenuItemShiftDown.Text = "Down";
			this.toolStripMenuItemShiftDown.Click += new System.EventHandler(this.toolStripMenuItemShiftDown_Click);
			// 
			// toolStripMenuItemShiftLeft
			// 
			this.toolStripMenuItemShiftLeft.Image = global::MergeXL.Properties.Resources.shift_left;
			this.toolStripMenuItemShiftLeft.Name = "toolStripMenuItemShiftLeft";
			this.toolStripMenuItemShiftLeft.Size = new System.Drawing.Size(105, 22);
			this.toolStripMenuItemShiftLeft.Text = "Left";
			this.toolStripMenuItemShiftLeft.Click += new System.EventHandler(this.toolStripMenuItemShiftLeft_Click);
			// 
			// toolStripMenuItemShiftRight
			// 
			this.toolStripMenuItemShiftRight.Image = global::MergeXL.Properties.Resources.shift_right;
			this.toolStripMenuItemShiftRight.Name = "toolStripMenuItemShiftRight";
			this.toolStripMenuItemShiftRight.Size = new System.Drawing.Size(105, 22);
			this.toolStripMenuItemShiftRight.Text = "Right";
			this.toolStripMenuItemShiftRight.Click += new System.EventHandler(this.toolStripMenuItemShiftRight_Click);
			// 
			// toolStripButtonData
			// 
			this.toolStripButtonData.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonData.Image")));
			this.toolStripButtonData.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonData.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.toolStripButtonData.Name = "toolStripButtonData";
			this.toolStripButtonData.Size = new System.Drawing.Size(51, 22);
			this.toolStripButtonData.Text = "&Data";
			this.toolStripButtonData.Click += new System.EventHandler(this.toolStripButtonData_Click);
			// 
			// toolStripButtonLocal
			// 
			this.toolStripButtonLocal.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLocal.Image")));
			this.toolStripButtonLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonLocal.Name = "toolStripButtonLocal";
			this.toolStripButtonLocal.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonLocal.Text = "&Local";
			this.toolStripButtonLocal.Click += new System.EventHandler(this.toolStripButtonLocal_Click);
			// 
			// toolStripButtonRowName
			// 
			this.toolStripButtonRowName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRowName.Image")));
			this.toolStripButtonRowName.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRowName.Name = "toolStripButtonRowName";
			this.toolStripButtonRowName.Size = new System.Drawing.Size(85, 22);
			this.toolStripButtonRowName.Text = "Ro&w Name";
			this.toolStripButtonRowName.Click += new System.EventHandler(this.toolStripButtonRowName_Click);
			// 
			// toolStripButtonColumnName
			// 
			this.toolStripButtonColumnName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonColumnName.Image")));
			this.toolStripButtonColumnName.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonColumnName.Name = "toolStripButtonColumnName";
			this.toolStripButtonColumnName.Size = new System.Drawing.Size(105, 22);
			this.toolStripButtonColumnName.Text = "Colu&mn Name";
			this.toolStripButtonColumnName.Click += new System.EventHandler(this.toolStripButtonColumnName_Click);
			// 
			// toolStripButtonClose
			// 
			this.toolStripButtonClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonClose.Image = global::MergeXL.Properties.Resources.close;
			this.toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonClose.Name = "toolStripButtonClose";
			this.toolStripButtonClose.Size = new System.Drawing.Size(56, 22);
			this.toolStripButtonClose.Text = "Close";
			this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonClose_Click);
			// 
			// ControlBlueprintEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.workbookViewMain);
			this.Controls.Add(this.statusStripBluePrint);
			this.Controls.Add(this.formulaBar1);
			this.Controls.Add(this.toolStripMain);
			this.Controls.Add(this.listViewSheets);
			this.Name = "ControlBlueprintEditor";
			this.Size = new System.Drawing.Size(748, 527);
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.statusStripBluePrint.ResumeLayout(false);
			this.statusStripBluePrint.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private SpreadsheetGear.Windows.Forms.WorkbookView workbookViewMain;
		private SpreadsheetGear.Windows.Forms.FormulaBar formulaBar1;
		private System.Windows.Forms.ToolStrip toolStripMain;
		private System.Windows.Forms.ToolStripButton toolStripButtonClear;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
		private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonData;
		private System.Windows.Forms.ToolStripButton toolStripButtonLocal;
		private System.Windows.Forms.ToolStripButton toolStripButtonRowName;
		private System.Windows.Forms.ToolStripButton toolStripButtonColumnName;
		private System.Windows.Forms.ListView listViewSheets;
		private System.Windows.Forms.StatusStrip statusStripBluePrint;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCell;
		private System.Windows.Forms.ImageList imageListCellTypes;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonShift;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShiftUp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShiftDown;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShiftLeft;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShiftRight;
		private System.Windows.Forms.ToolStripButton toolStripButtonClose;
	}
}
