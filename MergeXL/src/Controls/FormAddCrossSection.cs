/*
 * Dialog that gathers the settings for a new cross section: a workbook file name and folder, the
 * sheets to include, a grouping with rotation, and an optional underlay workbook with its own
 * folder. Callers seed the controls through the property setters, and the form then validates the
 * control values through ValidateDialogData. If that passes, OnValidData copies the control values
 * into the backing fields that the getters read. As a result, CrossSectionName,
 * CrossSectionDirectory, SheetNames and UnderlayDirectory read back their defaults until
 * OnValidData has run, even after their setters are called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using MergeXLLib.UI;

namespace MergeXL.Controls
{
    public class FormAddCrossSection : FormDialogBase
    {
        private Button buttonCancel;
        private Button buttonOK;
        private RadioButton radioButtonOtherDir;
        private RadioButton radioButtonSameDir;
        private TextBox textBoxFileName;
        private Button buttonBrowse;
        private Label label2;
        private TextBox textBoxDirectory;
        private Label label1;
        private Label label3;
        private CheckedListBox checkedListBoxSheets;
        private Label label4;
        private Button buttonGrouping;
        private Label labelGrouping;
        private RadioButton radioButtonUnderlayOtherDir;
        private RadioButton radioButtonUnderlaySameDir;
        private TextBox textBoxUnderlayName;
        private Button buttonUnderlayBrowse;
        private Label label5;
        private TextBox textBoxUnderlayDirectory;
        private CheckBox checkBoxUnderlay;
        private Panel panel1;
        private Label labelExtension;
        /// <summary>
        /// Backing fields for the getters; apart from grouping, isRotated, underlayEnabled and
        /// underlayName, they are written only by OnValidData.
        /// </summary>
        private string fileName = "";
        private string directory = "";
        private string underlayName = "";
        private string underlayDirectory = "";
        private IEnumerable<string> sheetNames = Enumerable.Empty<string>();
        private MergeXLLib.CrossSectionGrouping grouping = MergeXLLib.CrossSectionGrouping.AccountRow;
        private bool isRotated = false;
        private bool underlayEnabled = false;
        private IContainer components = null;

        public FormAddCrossSection()
        {
            InitializeComponent();

            // Lists every blueprint name in sorted order; SheetNames can only check names that
            // appear here.
            foreach (string name in Cube.App.Blueprints
                                      .Select(bp => bp.Name)
                                      .OrderBy(name => name))
            {
                checkedListBoxSheets.Items.Add(name);
            }

            // Shows the default grouping text before any setter runs, replacing the designer's
            // placeholder.
            labelGrouping.Text = Grouping.ToString(IsRotated);
        }

        /// <summary>
        /// A name with any dot is kept as typed, so "my.report" stays as is and later fails the
        /// extension check. A name without a dot gets the default extension, so "report" becomes
        /// "report" plus that extension. Path.ChangeExtension returns an empty name unchanged,
        /// which leaves it for the empty-name check.
        /// </summary>
        private string GetFileNameWithExtension()
        {
            return textBoxFileName.Text.Contains(".")
                ? textBoxFileName.Text
                : Path.ChangeExtension(textBoxFileName.Text, Properties.Settings.Default.DefaultWorkbookExtension);
        }

        public string CrossSectionName
        {
            get { return fileName; }
            set { textBoxFileName.Text = value; }
        }

        public string CrossSectionDirectory
        {
            get { return directory; }
            set
            {
                // A null or empty value, or one whose upper-cased form equals AppRoot, selects the
                // same-folder radio and clears the box.
                if (string.IsNullOrEmpty(value) || value.ToUpper() == MergeXLLib.Application.AppRoot)
                {
                    radioButtonSameDir.Checked = true;
                    textBoxDirectory.Text = "";
                }
                else
                {
                    radioButtonOtherDir.Checked = true;
                    textBoxDirectory.Text = value;
                }
            }
        }

        public IEnumerable<string> SheetNames
        {
            get { return sheetNames; }
            set 
            {
                // Checks each listed sheet whose name is in value and unchecks the rest; names in
                // value that are not in the list are ignored.
                for (int i = 0; i < checkedListBoxSheets.Items.Count; ++i)
                {
                    string sheetName = (string)checkedListBoxSheets.Items[i];

                    checkedListBoxSheets.SetItemChecked(i, value.Contains(sheetName));
                }
            }
        }

        public MergeXLLib.CrossSectionGrouping Grouping
        {
            get { return grouping; }
            set 
            {
                grouping = value;

                // The label depends on both grouping and rotation, so this setter and IsRotated
                // both rebuild it.
                labelGrouping.Text = Grouping.ToString(IsRotated);
            }
        }

        public bool IsRotated
        {
            get { return isRotated; }
            set 
            {
                isRotated = value;

                labelGrouping.Text = Grouping.ToString(IsRotated);
            }
        }

        public bool UnderlayEnabled
        {
            get { return underlayEnabled; }
            set 
            {
                underlayEnabled = value;

                // Changing Checked raises checkBoxUnderlay_CheckedChanged, which enables or
                // disables the underlay controls to match.
                checkBoxUnderlay.Checked = value;
            }
        }

        public string UnderlayName
        {
            get { return underlayName; }
            set 
            {
                underlayName = value; 

                textBoxUnderlayName.Text = underlayName;
            }
        }

        public string UnderlayDirectory
        {
            get { return underlayDirectory; }
            set 
            {
                if (string.IsNullOrEmpty(value) || value.ToUpper() == MergeXLLib.Application.AppRoot)
                {
                    radioButtonUnderlaySameDir.Checked = true;
                    textBoxUnderlayDirectory.Text = "";
                }
                else
                {
                    radioButtonUnderlayOtherDir.Checked = true;
                    textBoxUnderlayDirectory.Text = value;
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets the message and returns false.
        /// The order is: file name present, valid characters, folder present, .xls/.xlsx extension,
        /// at least one sheet, then the underlay fields when enabled. The folder can only be empty
        /// when "Other" is chosen with a blank box, and the check does not test whether the folder
        /// exists.
        /// </summary>
        protected override bool ValidateDialogData(out string errorMessage)
        {
            errorMessage = "";

            // Validates the name with the default extension already applied, which is the same
            // name OnValidData stores.
            string fileName = GetFileNameWithExtension();

            string directory = radioButtonSameDir.Checked
                ? MergeXLLib.Application.AppRoot
                : textBoxDirectory.Text;

            if (string.IsNullOrEmpty(fileName))
            {
                errorMessage = "Please enter a file name";
                return false;
            }
            else if (!MergeXLLib.WorkbookVertex.IsValidName(fileName))
            {
                errorMessage = "The file name entered contains invalid characters";
                return false;
            }
            else if (string.IsNullOrEmpty(directory))
            {
                errorMessage = "Please enter a directory";
                return false;
            }
            else
            {
                // The extension is lower-cased before comparing, so "Book.XLSX" passes while
                // "book.csv" is rejected.
                string ext = Path.GetExtension(fileName).ToLower();

                if (ext != ".xls" && 
                    ext != ".xlsx")
                {
                    errorMessage = "File name must end with .xls or .xlsx";
                    return false;
                }
                else if (checkedListBoxSheets.CheckedItems.Count == 0)
                {
                    errorMessage = "You must select at least one sheet";
                    return false;
                }
                else 
                {
                    // Unlike the main file name, the underlay name gets no default extension, so
                    // "under" fails the extension check below.
                    string underlayName = textBoxUnderlayName.Text;

                    string underlayDirectory = radioButtonUnderlaySameDir.Checked
                        ? MergeXLLib.Application.AppRoot
                        : textBoxUnderlayDirectory.Text;

                    // With the underlay disabled, its name and folder are not checked at all.
                    if (checkBoxUnderlay.Checked)
                    {
                        if (string.IsNullOrEmpty(underlayName))
                        {
                            errorMessage = "Please enter an underlay name";
                            return false;
                        }
                        else if (!MergeXLLib.WorkbookVertex.IsValidName(underlayName))
                        {
                            errorMessage = "The underlay name entered contains invalid characters";
                            return false;
                        }
                        else if (string.IsNullOrEmpty(underlayDirectory))
                        {
                            errorMessage = "Please enter an underlay directory";
                            return false;
                        }

                        ext = Path.GetExtension(underlayName).ToLower();

                        if (ext != ".xls" && ext != ".xlsx")
                        {
                            errorMessage = "Underlay name must end with .xls or .xlsx";
                            return false;
                        }
                    }

                    return true;
                }
            }
        }

        protected override void OnValidData()
        {
            // Recomputes the same values that ValidateDialogData checked, now storing them in the
            // fields.
            fileName = GetFileNameWithExtension();

            directory = radioButtonSameDir.Checked
                ? MergeXLLib.Application.AppRoot
                : textBoxDirectory.Text;

            // ToList takes a snapshot, so later changes to the checked items do not alter
            // SheetNames.
            sheetNames = checkedListBoxSheets.CheckedItems.Cast<string>().ToList();

            // The underlay name and folder are stored even when the underlay is disabled;
            // UnderlayEnabled tells callers whether to use them.
            underlayName = textBoxUnderlayName.Text;

            underlayDirectory = radioButtonUnderlaySameDir.Checked
                ? MergeXLLib.Application.AppRoot
                : textBoxUnderlayDirectory.Text;

            underlayEnabled = checkBoxUnderlay.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                // The folder box changes only when the user confirms; cancelling keeps the typed
                // text.
                if (folderDlg.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxDirectory.Text = folderDlg.SelectedPath;
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OnOK();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Only the same-folder radio is wired to this handler, but CheckedChanged fires when it
        /// becomes unchecked as well as checked, so picking "Other" also lands here.
        /// </summary>
        private void radioButtonSameDir_CheckedChanged(object sender, EventArgs e)
        {
            textBoxDirectory.Enabled = radioButtonOtherDir.Checked;
            buttonBrowse.Enabled = radioButtonOtherDir.Checked;
        }

        private void buttonGrouping_Click(object sender, EventArgs e)
        {
            // Seeds the child dialog with the current grouping and rotation.
            using (FormChangeGrouping dlg = new FormChangeGrouping()
            {
                Grouping = this.Grouping,
                IsRotated = this.IsRotated
            })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The values are copied back only on OK, and the setters refresh
                    // labelGrouping.
                    this.Grouping = dlg.Grouping;
                    this.IsRotated = dlg.IsRotated;
                }
            }
        }

        private void checkBoxUnderlay_CheckedChanged(object sender, EventArgs e)
        {
            textBoxUnderlayName.Enabled = checkBoxUnderlay.Checked;
            // The folder box and its browse button need both the underlay enabled and "Other
            // folder" chosen; the name box and radios need only the underlay enabled.
            textBoxUnderlayDirectory.Enabled = checkBoxUnderlay.Checked && radioButtonUnderlayOtherDir.Checked;

            radioButtonUnderlaySameDir.Enabled = checkBoxUnderlay.Checked;
            radioButtonUnderlayOtherDir.Enabled = checkBoxUnderlay.Checked;

            buttonUnderlayBrowse.Enabled = checkBoxUnderlay.Checked && radioButtonUnderlayOtherDir.Checked;
        }

        private void radioButtonUnderlaySameDir_CheckedChanged(object sender, EventArgs e)
        {
            // The underlay radios live in panel1, so they toggle only with each other. The
            // underlay box's handler sets what also depends on the underlay being enabled.
            checkBoxUnderlay_CheckedChanged(sender, e);
        }

        private void buttonUnderlayBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                if (folderDlg.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxUnderlayDirectory.Text = folderDlg.SelectedPath;
                }
            }
        }

        private void textBoxFileName_TextChanged(object sender, EventArgs e)
        {
            // Uses the same dot rule as GetFileNameWithExtension: the extension hint shows only
            // when the default extension will be appended.
            if (textBoxFileName.Text.Contains("."))
            {
                labelExtension.Visible = false;
            }
            else
            {
                labelExtension.Visible = true;

                labelExtension.Text = string.Format(".{0}", Properties.Settings.Default.DefaultWorkbookExtension);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container when one exists, then lets the base form
            // dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The same-folder radios start checked and their dependent boxes and browse buttons start
        /// disabled, which matches what the handlers would set. buttonOK has no DialogResult, so OK
        /// goes through OnOK while Cancel also closes through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAddCrossSection));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.radioButtonOtherDir = new RadioButton();
            this.radioButtonSameDir = new RadioButton();
            this.textBoxFileName = new TextBox();
            this.buttonBrowse = new Button();
            this.label2 = new Label();
            this.textBoxDirectory = new TextBox();
            this.label1 = new Label();
            this.label3 = new Label();
            this.checkedListBoxSheets = new CheckedListBox();
            this.label4 = new Label();
            this.buttonGrouping = new Button();
            this.labelGrouping = new Label();
            this.radioButtonUnderlayOtherDir = new RadioButton();
            this.radioButtonUnderlaySameDir = new RadioButton();
            this.textBoxUnderlayName = new TextBox();
            this.buttonUnderlayBrowse = new Button();
            this.label5 = new Label();
            this.textBoxUnderlayDirectory = new TextBox();
            this.checkBoxUnderlay = new CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelExtension = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(380, 420);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(299, 420);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.radioButtonOtherDir.AutoSize = true;
            this.radioButtonOtherDir.Location = new System.Drawing.Point(72, 77);
            this.radioButtonOtherDir.Name = "radioButtonOtherDir";
            this.radioButtonOtherDir.Size = new System.Drawing.Size(51, 17);
            this.radioButtonOtherDir.TabIndex = 22;
            this.radioButtonOtherDir.Text = "Other";
            this.radioButtonOtherDir.UseVisualStyleBackColor = true;
            this.radioButtonSameDir.AutoSize = true;
            this.radioButtonSameDir.Checked = true;
            this.radioButtonSameDir.Location = new System.Drawing.Point(72, 45);
            this.radioButtonSameDir.Name = "radioButtonSameDir";
            this.radioButtonSameDir.Size = new System.Drawing.Size(136, 17);
            this.radioButtonSameDir.TabIndex = 21;
            this.radioButtonSameDir.TabStop = true;
            this.radioButtonSameDir.Text = "Same as application file";
            this.radioButtonSameDir.UseVisualStyleBackColor = true;
            this.radioButtonSameDir.CheckedChanged += new System.EventHandler(this.radioButtonSameDir_CheckedChanged);
            this.textBoxFileName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxFileName.Location = new System.Drawing.Point(72, 12);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(344, 20);
            this.textBoxFileName.TabIndex = 16;
            this.textBoxFileName.TextChanged += new System.EventHandler(this.textBoxFileName_TextChanged);
            this.buttonBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonBrowse.Enabled = false;
            this.buttonBrowse.Location = new System.Drawing.Point(425, 74);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(30, 22);
            this.buttonBrowse.TabIndex = 18;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "File Name";
            this.textBoxDirectory.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxDirectory.Enabled = false;
            this.textBoxDirectory.Location = new System.Drawing.Point(129, 76);
            this.textBoxDirectory.Name = "textBoxDirectory";
            this.textBoxDirectory.Size = new System.Drawing.Size(290, 20);
            this.textBoxDirectory.TabIndex = 17;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Folder";
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 123);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Sheets";
            this.checkedListBoxSheets.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.checkedListBoxSheets.CheckOnClick = true;
            this.checkedListBoxSheets.FormattingEnabled = true;
            this.checkedListBoxSheets.Location = new System.Drawing.Point(72, 123);
            this.checkedListBoxSheets.Name = "checkedListBoxSheets";
            this.checkedListBoxSheets.Size = new System.Drawing.Size(383, 109);
            this.checkedListBoxSheets.TabIndex = 24;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 265);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Grouping";
            this.buttonGrouping.Location = new System.Drawing.Point(338, 255);
            this.buttonGrouping.Name = "buttonGrouping";
            this.buttonGrouping.Size = new System.Drawing.Size(117, 33);
            this.buttonGrouping.TabIndex = 26;
            this.buttonGrouping.Text = "Grouping";
            this.buttonGrouping.UseVisualStyleBackColor = true;
            this.buttonGrouping.Click += new System.EventHandler(this.buttonGrouping_Click);
            this.labelGrouping.BackColor = System.Drawing.SystemColors.Window;
            this.labelGrouping.BorderStyle = BorderStyle.FixedSingle;
            this.labelGrouping.Location = new System.Drawing.Point(73, 255);
            this.labelGrouping.Name = "labelGrouping";
            this.labelGrouping.Size = new System.Drawing.Size(259, 33);
            this.labelGrouping.TabIndex = 27;
            this.labelGrouping.Text = "Unknown";
            this.labelGrouping.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonUnderlayOtherDir.AutoSize = true;
            this.radioButtonUnderlayOtherDir.Enabled = false;
            this.radioButtonUnderlayOtherDir.Location = new System.Drawing.Point(3, 31);
            this.radioButtonUnderlayOtherDir.Name = "radioButtonUnderlayOtherDir";
            this.radioButtonUnderlayOtherDir.Size = new System.Drawing.Size(80, 17);
            this.radioButtonUnderlayOtherDir.TabIndex = 34;
            this.radioButtonUnderlayOtherDir.Text = "Other folder";
            this.radioButtonUnderlayOtherDir.UseVisualStyleBackColor = true;
            this.radioButtonUnderlaySameDir.AutoSize = true;
            this.radioButtonUnderlaySameDir.Checked = true;
            this.radioButtonUnderlaySameDir.Enabled = false;
            this.radioButtonUnderlaySameDir.Location = new System.Drawing.Point(3, 5);
            this.radioButtonUnderlaySameDir.Name = "radioButtonUnderlaySameDir";
            this.radioButtonUnderlaySameDir.Size = new System.Drawing.Size(165, 17);
            this.radioButtonUnderlaySameDir.TabIndex = 33;
            this.radioButtonUnderlaySameDir.TabStop = true;
            this.radioButtonUnderlaySameDir.Text = "Same folder as application file";
            this.radioButtonUnderlaySameDir.UseVisualStyleBackColor = true;
            this.radioButtonUnderlaySameDir.CheckedChanged += new System.EventHandler(this.radioButtonUnderlaySameDir_CheckedChanged);
            this.textBoxUnderlayName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxUnderlayName.Enabled = false;
            this.textBoxUnderlayName.Location = new System.Drawing.Point(98, 310);
            this.textBoxUnderlayName.Name = "textBoxUnderlayName";
            this.textBoxUnderlayName.Size = new System.Drawing.Size(286, 20);
            this.textBoxUnderlayName.TabIndex = 28;
            this.buttonUnderlayBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonUnderlayBrowse.Enabled = false;
            this.buttonUnderlayBrowse.Location = new System.Drawing.Point(324, 28);
            this.buttonUnderlayBrowse.Name = "buttonUnderlayBrowse";
            this.buttonUnderlayBrowse.Size = new System.Drawing.Size(30, 22);
            this.buttonUnderlayBrowse.TabIndex = 30;
            this.buttonUnderlayBrowse.Text = "...";
            this.buttonUnderlayBrowse.UseVisualStyleBackColor = true;
            this.buttonUnderlayBrowse.Click += new System.EventHandler(this.buttonUnderlayBrowse_Click);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 313);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Underlay Name";
            this.textBoxUnderlayDirectory.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxUnderlayDirectory.Enabled = false;
            this.textBoxUnderlayDirectory.Location = new System.Drawing.Point(103, 30);
            this.textBoxUnderlayDirectory.Name = "textBoxUnderlayDirectory";
            this.textBoxUnderlayDirectory.Size = new System.Drawing.Size(215, 20);
            this.textBoxUnderlayDirectory.TabIndex = 29;
            this.checkBoxUnderlay.AutoSize = true;
            this.checkBoxUnderlay.Location = new System.Drawing.Point(390, 312);
            this.checkBoxUnderlay.Name = "checkBoxUnderlay";
            this.checkBoxUnderlay.Size = new System.Drawing.Size(65, 17);
            this.checkBoxUnderlay.TabIndex = 35;
            this.checkBoxUnderlay.Text = "Enabled";
            this.checkBoxUnderlay.UseVisualStyleBackColor = true;
            this.checkBoxUnderlay.CheckedChanged += new System.EventHandler(this.checkBoxUnderlay_CheckedChanged);
            this.panel1.Controls.Add(this.radioButtonUnderlaySameDir);
            this.panel1.Controls.Add(this.radioButtonUnderlayOtherDir);
            this.panel1.Controls.Add(this.textBoxUnderlayDirectory);
            this.panel1.Controls.Add(this.buttonUnderlayBrowse);
            this.panel1.Location = new System.Drawing.Point(98, 343);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(357, 71);
            this.panel1.TabIndex = 36;
            this.labelExtension.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelExtension.AutoSize = true;
            this.labelExtension.Location = new System.Drawing.Point(423, 15);
            this.labelExtension.Name = "labelExtension";
            this.labelExtension.Size = new System.Drawing.Size(32, 13);
            this.labelExtension.TabIndex = 37;
            this.labelExtension.Text = "xxxxx";
            this.labelExtension.Visible = false;
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(467, 455);
            this.Controls.Add(this.labelExtension);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBoxUnderlay);
            this.Controls.Add(this.textBoxUnderlayName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelGrouping);
            this.Controls.Add(this.buttonGrouping);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkedListBoxSheets);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.radioButtonOtherDir);
            this.Controls.Add(this.radioButtonSameDir);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxDirectory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAddCrossSection";
            this.Text = "Add Cross Section";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
