namespace MergeXL
{
    partial class FormMergeXL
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMergeXL));
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemWorkbooks = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddTopLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddConsolidation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddExisting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveChildren = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMergeAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCancelMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCancelVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemConform = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBlueprint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditBlueprint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemChangeBlueprintLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCrossSections = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInputFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.treeViewWorkbooks = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.listViewSources = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.menuStripMain.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemWorkbooks,
            this.toolStripMenuItemMerge,
            this.toolStripMenuItemBlueprint,
            this.toolStripMenuItemTools});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(784, 24);
            this.menuStripMain.TabIndex = 0;
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNew,
            this.toolStripMenuItemOpen,
            this.toolStripMenuItemSave,
            this.toolStripMenuItemSaveAs,
            this.toolStripSeparator1,
            this.toolStripMenuItemRecentFiles,
            this.toolStripSeparator2,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            this.toolStripMenuItemFile.Text = "&File";
            this.toolStripMenuItemNew.Name = "toolStripMenuItemNew";
            this.toolStripMenuItemNew.Text = "&New";
            this.toolStripMenuItemNew.Click += new System.EventHandler(this.toolStripMenuItemNew_Click);
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Text = "&Open...";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Text = "&Save";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click);
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Text = "Save &As...";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.toolStripMenuItemSaveAs_Click);
            this.toolStripMenuItemRecentFiles.Name = "toolStripMenuItemRecentFiles";
            this.toolStripMenuItemRecentFiles.Text = "&Recent Files";
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Text = "E&xit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            this.toolStripMenuItemWorkbooks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddTopLevel,
            this.toolStripMenuItemAddConsolidation,
            this.toolStripMenuItemAddExisting,
            this.toolStripSeparator3,
            this.toolStripMenuItemRemove,
            this.toolStripMenuItemRemoveChildren,
            this.toolStripSeparator4,
            this.toolStripMenuItemView,
            this.toolStripMenuItemProperties});
            this.toolStripMenuItemWorkbooks.Name = "toolStripMenuItemWorkbooks";
            this.toolStripMenuItemWorkbooks.Text = "&Workbooks";
            this.toolStripMenuItemAddTopLevel.Name = "toolStripMenuItemAddTopLevel";
            this.toolStripMenuItemAddTopLevel.Text = "Add &Top-Level Consolidation...";
            this.toolStripMenuItemAddTopLevel.Click += new System.EventHandler(this.toolStripMenuItemAddTopLevel_Click);
            this.toolStripMenuItemAddConsolidation.Name = "toolStripMenuItemAddConsolidation";
            this.toolStripMenuItemAddConsolidation.Text = "Add &Consolidation...";
            this.toolStripMenuItemAddConsolidation.Click += new System.EventHandler(this.toolStripMenuItemAddConsolidation_Click);
            this.toolStripMenuItemAddExisting.Name = "toolStripMenuItemAddExisting";
            this.toolStripMenuItemAddExisting.Text = "Add &Existing Files...";
            this.toolStripMenuItemAddExisting.Click += new System.EventHandler(this.toolStripMenuItemAddExisting_Click);
            this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
            this.toolStripMenuItemRemove.Text = "&Remove";
            this.toolStripMenuItemRemove.Click += new System.EventHandler(this.toolStripMenuItemRemove_Click);
            this.toolStripMenuItemRemoveChildren.Name = "toolStripMenuItemRemoveChildren";
            this.toolStripMenuItemRemoveChildren.Text = "Remove C&hildren";
            this.toolStripMenuItemRemoveChildren.Click += new System.EventHandler(this.toolStripMenuItemRemoveChildren_Click);
            this.toolStripMenuItemView.Name = "toolStripMenuItemView";
            this.toolStripMenuItemView.Text = "&View";
            this.toolStripMenuItemView.Click += new System.EventHandler(this.toolStripMenuItemView_Click);
            this.toolStripMenuItemProperties.Name = "toolStripMenuItemProperties";
            this.toolStripMenuItemProperties.Text = "&Properties...";
            this.toolStripMenuItemProperties.Click += new System.EventHandler(this.toolStripMenuItemProperties_Click);
            this.toolStripMenuItemMerge.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemMergeAll,
            this.toolStripMenuItemCancelMerge,
            this.toolStripSeparator5,
            this.toolStripMenuItemVerify,
            this.toolStripMenuItemCancelVerify,
            this.toolStripMenuItemConform});
            this.toolStripMenuItemMerge.Name = "toolStripMenuItemMerge";
            this.toolStripMenuItemMerge.Text = "&Merge";
            this.toolStripMenuItemMergeAll.Name = "toolStripMenuItemMergeAll";
            this.toolStripMenuItemMergeAll.Text = "&Merge";
            this.toolStripMenuItemMergeAll.Click += new System.EventHandler(this.toolStripMenuItemMergeAll_Click);
            this.toolStripMenuItemCancelMerge.Name = "toolStripMenuItemCancelMerge";
            this.toolStripMenuItemCancelMerge.Text = "&Cancel Merge";
            this.toolStripMenuItemCancelMerge.Click += new System.EventHandler(this.toolStripMenuItemCancelMerge_Click);
            this.toolStripMenuItemVerify.Name = "toolStripMenuItemVerify";
            this.toolStripMenuItemVerify.Text = "&Verify";
            this.toolStripMenuItemVerify.Click += new System.EventHandler(this.toolStripMenuItemVerify_Click);
            this.toolStripMenuItemCancelVerify.Name = "toolStripMenuItemCancelVerify";
            this.toolStripMenuItemCancelVerify.Text = "Cancel V&erify";
            this.toolStripMenuItemCancelVerify.Click += new System.EventHandler(this.toolStripMenuItemCancelVerify_Click);
            this.toolStripMenuItemConform.Name = "toolStripMenuItemConform";
            this.toolStripMenuItemConform.Text = "C&onform";
            this.toolStripMenuItemConform.Click += new System.EventHandler(this.toolStripMenuItemConform_Click);
            this.toolStripMenuItemBlueprint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEditBlueprint,
            this.toolStripMenuItemChangeBlueprintLocation});
            this.toolStripMenuItemBlueprint.Name = "toolStripMenuItemBlueprint";
            this.toolStripMenuItemBlueprint.Text = "&Blueprint";
            this.toolStripMenuItemEditBlueprint.Name = "toolStripMenuItemEditBlueprint";
            this.toolStripMenuItemEditBlueprint.Text = "&Edit...";
            this.toolStripMenuItemEditBlueprint.Click += new System.EventHandler(this.toolStripMenuItemEditBlueprint_Click);
            this.toolStripMenuItemChangeBlueprintLocation.Name = "toolStripMenuItemChangeBlueprintLocation";
            this.toolStripMenuItemChangeBlueprintLocation.Text = "&Change Location...";
            this.toolStripMenuItemChangeBlueprintLocation.Click += new System.EventHandler(this.toolStripMenuItemChangeBlueprintLocation_Click);
            this.toolStripMenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCrossSections,
            this.toolStripMenuItemInputFromFile});
            this.toolStripMenuItemTools.Name = "toolStripMenuItemTools";
            this.toolStripMenuItemTools.Text = "&Tools";
            this.toolStripMenuItemCrossSections.Name = "toolStripMenuItemCrossSections";
            this.toolStripMenuItemCrossSections.Text = "&Cross-Sections...";
            this.toolStripMenuItemCrossSections.Click += new System.EventHandler(this.toolStripMenuItemCrossSections_Click);
            this.toolStripMenuItemInputFromFile.Name = "toolStripMenuItemInputFromFile";
            this.toolStripMenuItemInputFromFile.Text = "&Input From File...";
            this.toolStripMenuItemInputFromFile.Click += new System.EventHandler(this.toolStripMenuItemInputFromFile_Click);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 24);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.Controls.Add(this.treeViewWorkbooks);
            this.splitContainerMain.Panel2.Controls.Add(this.listViewSources);
            this.splitContainerMain.Size = new System.Drawing.Size(784, 516);
            this.splitContainerMain.SplitterDistance = 300;
            this.splitContainerMain.TabIndex = 1;
            // 
            // treeViewWorkbooks
            // 
            this.treeViewWorkbooks.AllowDrop = true;
            this.treeViewWorkbooks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewWorkbooks.HideSelection = false;
            this.treeViewWorkbooks.ImageList = this.imageListTree;
            this.treeViewWorkbooks.Location = new System.Drawing.Point(0, 0);
            this.treeViewWorkbooks.Name = "treeViewWorkbooks";
            this.treeViewWorkbooks.Size = new System.Drawing.Size(300, 516);
            this.treeViewWorkbooks.TabIndex = 0;
            this.treeViewWorkbooks.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeViewWorkbooks_AfterExpandCollapse);
            this.treeViewWorkbooks.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewWorkbooks_AfterExpandCollapse);
            this.treeViewWorkbooks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewWorkbooks_AfterSelect);
            this.treeViewWorkbooks.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewWorkbooks_ItemDrag);
            this.treeViewWorkbooks.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewWorkbooks_DragDrop);
            this.treeViewWorkbooks.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewWorkbooks_DragEnter);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "folder_updated_open.png");
            this.imageListTree.Images.SetKeyName(1, "folder_updated_closed.png");
            this.imageListTree.Images.SetKeyName(2, "folder_outdated_open.png");
            this.imageListTree.Images.SetKeyName(3, "folder_outdated_closed.png");
            this.imageListTree.Images.SetKeyName(4, "folder_outdated_empty.png");
            this.imageListTree.Images.SetKeyName(5, "folder_invalid_open.png");
            this.imageListTree.Images.SetKeyName(6, "folder_invalid_closed.png");
            this.imageListTree.Images.SetKeyName(7, "folder_missing_open.png");
            this.imageListTree.Images.SetKeyName(8, "folder_missing_closed.png");
            this.imageListTree.Images.SetKeyName(9, "spreadsheet.png");
            this.imageListTree.Images.SetKeyName(10, "spreadsheet_invalid.png");
            // 
            // listViewSources
            // 
            this.listViewSources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderStatus,
            this.columnHeaderPath});
            this.listViewSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSources.FullRowSelect = true;
            this.listViewSources.Location = new System.Drawing.Point(0, 0);
            this.listViewSources.Name = "listViewSources";
            this.listViewSources.Size = new System.Drawing.Size(480, 516);
            this.listViewSources.SmallImageList = this.imageListTree;
            this.listViewSources.TabIndex = 0;
            this.listViewSources.UseCompatibleStateImageBehavior = false;
            this.listViewSources.View = System.Windows.Forms.View.Details;
            this.columnHeaderName.Text = "Source";
            this.columnHeaderName.Width = 160;
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 80;
            this.columnHeaderPath.Text = "Path";
            this.columnHeaderPath.Width = 230;
            // 
            // statusStripMain
            // 
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelStatus,
            this.toolStripProgressBar,
            this.toolStripButtonCancel});
            this.statusStripMain.Location = new System.Drawing.Point(0, 540);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(784, 22);
            this.statusStripMain.TabIndex = 2;
            this.toolStripStatusLabelStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelStatus.Name = "toolStripStatusLabelStatus";
            this.toolStripStatusLabelStatus.Spring = true;
            this.toolStripStatusLabelStatus.Text = "Ready";
            this.toolStripStatusLabelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(150, 16);
            this.toolStripProgressBar.Visible = false;
            this.toolStripButtonCancel.Image = global::MergeXL.Properties.Resources.cancel;
            this.toolStripButtonCancel.Name = "toolStripButtonCancel";
            this.toolStripButtonCancel.Text = "Cancel";
            this.toolStripButtonCancel.Visible = false;
            this.toolStripButtonCancel.Click += new System.EventHandler(this.toolStripButtonCancel_Click);
            // 
            // FormMergeXL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.menuStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormMergeXL";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MergeXL";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMergeXL_FormClosing);
            this.Load += new System.EventHandler(this.FormMergeXL_Load);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRecentFiles;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemWorkbooks;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddTopLevel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddConsolidation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddExisting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemove;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveChildren;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMerge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMergeAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCancelMerge;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVerify;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCancelVerify;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConform;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBlueprint;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditBlueprint;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemChangeBlueprintLocation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTools;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCrossSections;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemInputFromFile;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.TreeView treeViewWorkbooks;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.ListView listViewSources;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderStatus;
        private System.Windows.Forms.ColumnHeader columnHeaderPath;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStatus;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripButton toolStripButtonCancel;
    }
}
