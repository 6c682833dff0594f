/*
 * Turns the main window into the view of a presenter: menu clicks, tree selection and drag-drop go
 * to the IMainWindow presenter, which calls back through the IMainWindowView methods to show
 * dialogs and update the workbook tree, the source list, the status bar and the progress bar. Each
 * tree node holds its WorkbookVertex in Tag, and FindNode searches every node for that reference.
 * listVertex holds the workbook whose sources the list shows. BeginAsync and EndAsync bracket long
 * work and share cancelAction with the Cancel button. Recent files live in the user settings, and
 * the Recent Files menu is rebuilt after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MergeXL.Controls;
using MergeXL.Properties;
using MergeXLLib;
using MergeXLLib.UI;

namespace MergeXL
{
    /// <summary>
    /// The main window: the workbook tree, the sources of the selected workbook and the commands
    /// of the main window presenter.
    /// </summary>
    public partial class FormMergeXL : Form, IMainWindowView
    {
        /// <summary>
        /// File dialog filters take the form "description|patterns", with the patterns separated by
        /// semicolons.
        /// </summary>
        private const string AppFilter = "MergeXL Application (*.mge)|*.mge";
        private const string WorkbookFilter = "Excel Workbook (*.xls;*.xlsx)|*.xls;*.xlsx";
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// SetStatus indexes this array with the StatusIcon value cast to int, so the three images
        /// must stay in the order of that enum's values; a value outside 0 to 2 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly Image[] statusImages =
            { SystemIcons.Information.ToBitmap(), SystemIcons.Warning.ToBitmap(), SystemIcons.Error.ToBitmap() };
        private readonly string[] args;
        private readonly IMainWindow presenter;
        /// <summary>
        /// Null while the list is cleared, and then RefreshList shows no lines.
        /// </summary>
        private WorkbookVertex listVertex;
        /// <summary>
        /// Set by BeginAsync and reset to null by EndAsync; the Cancel button calls it only while
        /// work is running.
        /// </summary>
        private Action cancelAction;

        /// <summary>
        /// Starts a new application; a file named first in args opens once the window loads.
        /// </summary>
        public FormMergeXL(string[] args)
        {
            InitializeComponent();

            this.args = args;
            Cube.Writer = new SpreadsheetGearWriter(); // The Express version writes with SpreadsheetGear
            presenter = new MainWindow(this);
            // The presenter starts with a new, empty application; a file named in args replaces it
            // later, in the Load event.
            presenter.NewApp();
            LoadRecentFiles();
        }

        #region Form events

        private void FormMergeXL_Load(object sender, EventArgs e)
        {
            // Only the first argument is used; any others are ignored.
            if (args.Length > 0)
            {
                presenter.OpenApp(args[0]);
            }
        }

        private void FormMergeXL_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window stays open whenever CloseApp returns false.
            e.Cancel = !presenter.CloseApp();
        }

        private void toolStripMenuItemNew_Click(object sender, EventArgs e) => presenter.NewApp();
        private void toolStripMenuItemOpen_Click(object sender, EventArgs e) => presenter.OpenApp();
        private void toolStripMenuItemSave_Click(object sender, EventArgs e) => presenter.SaveApp();
        private void toolStripMenuItemSaveAs_Click(object sender, EventArgs e) => presenter.SaveApp(true);
        private void toolStripMenuItemExit_Click(object sender, EventArgs e) => Close();
        private void toolStripMenuItemAddTopLevel_Click(object sender, EventArgs e) => presenter.AddWorkbook(true, true);
        private void toolStripMenuItemAddConsolidation_Click(object sender, EventArgs e) => presenter.AddWorkbook(true);
        private void toolStripMenuItemAddExisting_Click(object sender, EventArgs e) => presenter.AddExistingFiles();
        private void toolStripMenuItemRemove_Click(object sender, EventArgs e) => presenter.RemoveWorkbook();
        private void toolStripMenuItemRemoveChildren_Click(object sender, EventArgs e) => presenter.RemoveWorkbook(null, true);
        private void toolStripMenuItemView_Click(object sender, EventArgs e) => presenter.ViewWorkbook();
        private void toolStripMenuItemProperties_Click(object sender, EventArgs e) => presenter.ChangeWorkbookProperties();
        private void toolStripMenuItemMergeAll_Click(object sender, EventArgs e) => presenter.Merge();
        private void toolStripMenuItemCancelMerge_Click(object sender, EventArgs e) => presenter.CancelMerge();
        private void toolStripMenuItemVerify_Click(object sender, EventArgs e) => presenter.Verify();
        private void toolStripMenuItemCancelVerify_Click(object sender, EventArgs e) => presenter.CancelVerify();
        private void toolStripMenuItemConform_Click(object sender, EventArgs e) => presenter.ConformWorkbooks();
        private void toolStripMenuItemEditBlueprint_Click(object sender, EventArgs e) => presenter.EditBlueprint();
        private void toolStripMenuItemChangeBlueprintLocation_Click(object sender, EventArgs e) => presenter.ChangeBlueprintLocation();
        private void toolStripMenuItemCrossSections_Click(object sender, EventArgs e) => presenter.EditCrossSections();
        private void toolStripMenuItemInputFromFile_Click(object sender, EventArgs e) => presenter.InputFromFile();
        /// <summary>
        /// When no cancellable work is running, cancelAction is null and the click does nothing.
        /// </summary>
        private void toolStripButtonCancel_Click(object sender, EventArgs e) => cancelAction?.Invoke();

        private void treeViewWorkbooks_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The cast holds because NewNode puts a WorkbookVertex in the Tag of every node it
            // builds.
            presenter.SelectWorkbook((WorkbookVertex)e.Node.Tag);
        }

        private void treeViewWorkbooks_AfterExpandCollapse(object sender, TreeViewEventArgs e)
        {
            // The node's icon is set again because ToImageKey takes node.IsExpanded, so the image
            // can differ between an expanded and a collapsed node.
            SetNodeStatus(e.Node);
        }

        private void treeViewWorkbooks_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The dragged TreeNode is the drag data that DragDrop reads back by its type.
            DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void treeViewWorkbooks_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag is accepted as a move; data that is not a TreeNode gives a null node in
            // DragDrop, which then does nothing.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Dropping a workbook on another moves it under that one; dropping it on no node makes
        /// it top level.
        /// </summary>
        private void treeViewWorkbooks_DragDrop(object sender, DragEventArgs e)
        {
            var node = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // e.X and e.Y are screen coordinates, so they are turned into tree coordinates first;
            // GetNodeAt returns null over empty space.
            var target = treeViewWorkbooks.GetNodeAt(treeViewWorkbooks.PointToClient(new Point(e.X, e.Y)));
            // Dropping a node on itself does nothing.
            if (node != null && node != target)
            {
                // A null target becomes a null new parent, which moves the workbook to the top
                // level.
                presenter.MoveWorkbook((WorkbookVertex)node.Tag, (WorkbookVertex)target?.Tag);
            }
        }

        #endregion

        #region IMainWindowView

        public void DisplayError(string format, params object[] args)
        {
            ViewUtility.DisplayError(this, format, args);
        }

        public void DisplayError(Exception ex)
        {
            ViewUtility.DisplayError(this, ex);
        }

        public MainWindow.SaveChangesResponse AskSaveChanges(string appName)
        {
            switch (MessageBox.Show(this, String.Format("Save changes to {0}?", appName), MergeXLLib.Application.AppName,
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return MainWindow.SaveChangesResponse.Save;
                case DialogResult.No:
                    return MainWindow.SaveChangesResponse.DontSave;
                // Any answer but Yes or No, including closing the box, counts as Cancel.
                default:
                    return MainWindow.SaveChangesResponse.Cancel;
            }
        }

        public void SetStatus(MainWindow.StatusIcon icon, string format, params object[] args)
        {
            toolStripStatusLabelStatus.Image = statusImages[(int)icon];
            toolStripStatusLabelStatus.Text = String.Format(format, args);
        }

        public void SetTitle(string title)
        {
            Text = title;
        }

        public bool GetAppFilePath(string appName, out string filePath)
        {
            // The application's name is offered as the file name.
            return ShowFileDialog(new SaveFileDialog { Filter = AppFilter, FileName = appName }, out filePath);
        }

        public bool BrowseForApp(out string filePath)
        {
            return ShowFileDialog(new OpenFileDialog { Filter = AppFilter }, out filePath);
        }

        public bool ConfirmDelete(WorkbookVertex wbVertex, bool onlyChildren)
        {
            // onlyChildren decides whether the workbook itself is named for removal or only its
            // descendants.
            string text = onlyChildren
                ? String.Format("Remove the workbooks under {0}?", wbVertex.DisplayName)
                : String.Format("Remove {0} and the workbooks under it?", wbVertex.DisplayName);
            return MessageBox.Show(this, text, MergeXLLib.Application.AppName,
                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        /// <summary>
        /// Null when cancelled.
        /// </summary>
        public string GetNewWorkbookPath()
        {
            string filePath;
            // The return value is not needed, because ShowFileDialog sets filePath to null on
            // cancel.
            ShowFileDialog(new SaveFileDialog
                {
                    Title = "New Workbook",
                    Filter = WorkbookFilter,
                    DefaultExt = Settings.Default.DefaultWorkbookExtension
                }, out filePath);
            return filePath;
        }

        public bool UpdateWorkbookProperties(WorkbookVertex wbVertex)
        {
            using (var form = new FormWorkbookProperties(wbVertex))
            {
                return form.ShowDialog(this) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Empty when cancelled.
        /// </summary>
        public IEnumerable<string> GetExistingWorkbookPaths()
        {
            using (var dialog = new OpenFileDialog { Title = "Add Existing Files", Filter = WorkbookFilter, Multiselect = true })
            {
                // A cancelled dialog gives an empty array, never null.
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileNames : new string[0];
            }
        }

        public bool? MakeExistingPathsRelative()
        {
            // Yes gives true and No gives false; Cancel or closing the box gives null.
            switch (MessageBox.Show(this, "Make the paths of the workbooks relative to the application file's folder?",
                                    MergeXLLib.Application.AppName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return true;
                case DialogResult.No:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The file goes to the top of the recent files, which keep the latest eight.
        /// </summary>
        public void AddRecentFile(string filePath)
        {
            // Example with eight stored files: reopening the fifth removes it and puts it first,
            // so the count stays eight; a new file makes nine, and the ninth entry, the oldest, is
            // dropped.
            var files = Settings.Default.RecentFiles ?? new StringCollection();
            // Removing before inserting keeps each path once; matching is exact, so paths that
            // differ only in case stay as separate entries.
            files.Remove(filePath);
            files.Insert(0, filePath);
            if (files.Count > 8)
            {
                files.RemoveAt(8);
            }
            // Assigning back is needed when a new collection was made because the setting was
            // null.
            Settings.Default.RecentFiles = files;
            // Save writes the user settings so the list survives to the next run.
            Settings.Default.Save();
            LoadRecentFiles();
        }

        public void RemoveRecentFile(string filePath)
        {
            // With no stored list there is nothing to remove, but the settings are still saved and
            // the menu rebuilt.
            Settings.Default.RecentFiles?.Remove(filePath);
            Settings.Default.Save();
            LoadRecentFiles();
        }

        public void ClearTree()
        {
            treeViewWorkbooks.Nodes.Clear();
        }

        public void ClearList()
        {
            listVertex = null;
            listViewSources.Items.Clear();
        }

        /// <summary>
        /// The parent's status changes with its sources, so the tree and list follow.
        /// </summary>
        public void AddToTree(WorkbookVertex wbVertex, WorkbookVertex wbParent = null)
        {
            // NewNode builds the whole subtree of the workbook's sources; a non-null wbParent must
            // already have a node, or NodesOf throws NullReferenceException.
            NodesOf(wbParent).Add(NewNode(wbVertex));
            RefreshTreeAndList();
        }

        public void RemoveFromTree(WorkbookVertex wbVertex)
        {
            // A workbook with no node is skipped, and the tree and list are still refreshed.
            FindNode(wbVertex)?.Remove();
            RefreshTreeAndList();
        }

        public void SelectInTree(WorkbookVertex wbVertex)
        {
            // A workbook with no node clears the selection; a changed selection raises
            // AfterSelect, which calls presenter.SelectWorkbook.
            treeViewWorkbooks.SelectedNode = FindNode(wbVertex);
        }

        public void MoveInTree(WorkbookVertex wbVertex, WorkbookVertex wbNewParent)
        {
            var node = FindNode(wbVertex);
            // A TreeNode can belong to only one collection, so it leaves its old parent before it
            // is added; its child nodes move with it. A workbook with no node throws
            // NullReferenceException here.
            node.Remove();
            NodesOf(wbNewParent).Add(node);
            RefreshTreeAndList();
        }

        public void LoadTree(IEnumerable<WorkbookVertex> rootWorkbooks)
        {
            logger.Trace("LoadTree");
            // BeginUpdate and EndUpdate hold off redrawing until every root and its subtree have
            // been added.
            treeViewWorkbooks.BeginUpdate();
            treeViewWorkbooks.Nodes.Clear();
            foreach (var wbVertex in rootWorkbooks)
            {
                treeViewWorkbooks.Nodes.Add(NewNode(wbVertex));
            }
            treeViewWorkbooks.ExpandAll();
            treeViewWorkbooks.EndUpdate();
        }

        /// <summary>
        /// Names and status icons follow the workbooks.
        /// </summary>
        public void RefreshTree()
        {
            // Only text and images change, so the nodes keep their places and their expanded
            // state.
            foreach (var node in treeViewWorkbooks.Nodes.GetAllNodes())
            {
                SetNodeStatus(node);
            }
        }

        public void LoadList(WorkbookVertex wbVertex)
        {
            listVertex = wbVertex;
            RefreshList();
        }

        /// <summary>
        /// A line per source of the listed workbook, with its status.
        /// </summary>
        public void RefreshList()
        {
            listViewSources.BeginUpdate();
            listViewSources.Items.Clear();
            // With no listed workbook the loop runs over an empty sequence and the list stays
            // empty.
            foreach (var source in listVertex?.Sources ?? Enumerable.Empty<WorkbookVertex>())
            {
                var status = presenter.GetWorkbookStatus(source);
                // The columns are name, status text and path, and the image key comes from the
                // status; Tag keeps the source for later use.
                listViewSources.Items.Add(
                    new ListViewItem(new[] { source.DisplayName, status.ToString(), source.WorkbookPath }, status.ToImageKey(source))
                    {
                        Tag = source
                    });
            }
            listViewSources.EndUpdate();
        }

        /// <summary>
        /// Shows the progress bar, and the Cancel button when there is a cancelAction; without a
        /// maximum the bar only shows that work goes on.
        /// </summary>
        public void BeginAsync(out Action<object> progressAction, Action cancelAction = null, int? progressMaximum = null)
        {
            logger.Trace("BeginAsync");
            this.cancelAction = cancelAction;
            toolStripProgressBar.Value = 0;
            // With no maximum the bar uses 100 and the Marquee style, which animates without
            // showing Value.
            toolStripProgressBar.Maximum = progressMaximum ?? 100;
            toolStripProgressBar.Style = progressMaximum == null ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            toolStripProgressBar.Visible = true;
            toolStripButtonCancel.Visible = cancelAction != null;
            // The argument is ignored: each call moves to the UI thread and adds one, stopping at
            // Maximum. With a maximum of 3, five calls leave the bar at 3.
            progressAction = o => InvokeOnThread(() =>
                {
                    if (toolStripProgressBar.Value < toolStripProgressBar.Maximum)
                    {
                        toolStripProgressBar.Value++;
                    }
                });
        }

        public void EndAsync()
        {
            logger.Trace("EndAsync");
            cancelAction = null;
            toolStripProgressBar.Visible = false;
            toolStripButtonCancel.Visible = false;
        }

        public void InvokeOnThread(Action action)
        {
            ViewUtility.InvokeOnThread(this, action);
        }

        public void ShowVerifyErrors(IDictionary<string, IEnumerable<VerifyError>> errors)
        {
            // The message replaces the dialog when every list of errors is empty, and also when
            // the dictionary has no entries.
            if (!errors.Values.Any(e => e.Any()))
            {
                ShowMessage("The workbooks verified have no errors.");
                return;
            }
            using (var form = new FormVerifyErrors(errors))
            {
                form.ShowDialog(this);
            }
        }

        public void ShowCrossSectionEditor()
        {
            using (var form = new FormCrossSections())
            {
                form.ShowDialog(this);
            }
        }

        public bool GetBlueprintPath(out string blueprintPath)
        {
            return ShowFileDialog(new OpenFileDialog { Title = "Blueprint Location", Filter = WorkbookFilter }, out blueprintPath);
        }

        public void ShowBlueprintEditor()
        {
            using (var form = new FormBlueprint())
            {
                form.ShowDialog(this);
            }
        }

        public void ShowInputFromFile()
        {
            using (var form = new FormInputFromFile())
            {
                form.ShowDialog(this);
            }
        }

        public void ShowMessage(string format, params object[] args)
        {
            MessageBox.Show(this, String.Format(format, args), MergeXLLib.Application.AppName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The path is null when the dialog is cancelled.
        /// </summary>
        private bool ShowFileDialog(FileDialog dialog, out string filePath)
        {
            // The dialog passed in is disposed here, so callers build it inline and do not use it
            // afterwards.
            using (dialog)
            {
                bool ok = dialog.ShowDialog(this) == DialogResult.OK;
                filePath = ok ? dialog.FileName : null;
                return ok;
            }
        }

        private void LoadRecentFiles()
        {
            toolStripMenuItemRecentFiles.DropDownItems.Clear();
            // No stored list gives an empty menu.
            foreach (string filePath in Settings.Default.RecentFiles ?? new StringCollection())
            {
                // Each pass of foreach gets its own filePath, so each item opens the path it
                // shows.
                toolStripMenuItemRecentFiles.DropDownItems.Add(filePath, null, (s, e) => presenter.OpenApp(filePath));
            }
            // The Recent Files menu is disabled while it has no items.
            toolStripMenuItemRecentFiles.Enabled = toolStripMenuItemRecentFiles.HasDropDownItems;
        }

        /// <summary>
        /// A node for the workbook, with nodes for its sources below it.
        /// </summary>
        private TreeNode NewNode(WorkbookVertex wbVertex)
        {
            // Tag is set first because SetNodeStatus reads the workbook from it.
            var node = new TreeNode { Tag = wbVertex };
            SetNodeStatus(node);
            foreach (var source in wbVertex.Sources)
            {
                node.Nodes.Add(NewNode(source));
            }
            return node;
        }

        private void SetNodeStatus(TreeNode node)
        {
            var wbVertex = (WorkbookVertex)node.Tag;
            node.Text = wbVertex.DisplayName;
            // The selected image is set to the same key, so selecting a node does not change its
            // icon.
            node.ImageKey = node.SelectedImageKey = presenter.GetWorkbookStatus(wbVertex).ToImageKey(wbVertex, node.IsExpanded);
        }

        private TreeNode FindNode(WorkbookVertex wbVertex)
        {
            // Tag is typed object, so == compares references and the first node holding this exact
            // vertex is returned, or null when there is none.
            return treeViewWorkbooks.Nodes.GetAllNodes().FirstOrDefault(n => n.Tag == wbVertex);
        }

        /// <summary>
        /// A removed workbook leaves the list.
        /// </summary>
        private void RefreshTreeAndList()
        {
            RefreshTree();
            // When the listed workbook is no longer in the application, ClearList sets listVertex
            // to null, so the RefreshList after it shows nothing.
            if (listVertex != null && !Cube.App.Workbooks.Contains(listVertex))
            {
                ClearList();
            }
            RefreshList();
        }

        /// <summary>
        /// The top level for no workbook.
        /// </summary>
        private TreeNodeCollection NodesOf(WorkbookVertex wbVertex)
        {
            // A workbook with no node makes FindNode return null, and reading its Nodes throws
            // NullReferenceException.
            return wbVertex == null ? treeViewWorkbooks.Nodes : FindNode(wbVertex).Nodes;
        }

        #endregion
    }
}
