namespace MergeXL.Controls {
    partial class FormIFFRowMap {
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIFFRowMap));
            this.dataGridViewRowMap = new System.Windows.Forms.DataGridView();
            this.columnDeleteEntry = new System.Windows.Forms.DataGridViewButtonColumn();
            this.columnAccountCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRowNumber = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.labelMapCount = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRowMap)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewRowMap
            // 
            this.dataGridViewRowMap.AllowUserToAddRows = false;
            this.dataGridViewRowMap.AllowUserToResizeRows = false;
            this.dataGridViewRowMap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewRowMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRowMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnDeleteEntry,
            this.columnAccountCode,
            this.columnRowNumber});
            this.dataGridViewRowMap.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewRowMap.Location = new System.Drawing.Point(12, 63);
            this.dataGridViewRowMap.Name = "dataGridViewRowMap";
            this.dataGridViewRowMap.RowHeadersVisible = false;
            this.dataGridViewRowMap.Size = new System.Drawing.Size(469, 560);
            this.dataGridViewRowMap.TabIndex = 1;
            this.dataGridViewRowMap.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRowMap_CellClick);
            this.dataGridViewRowMap.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRowMap_CellValueChanged);
            this.dataGridViewRowMap.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewRowMap_DataError);
            // 
            // columnDeleteEntry
            // 
            this.columnDeleteEntry.HeaderText = "";
            this.columnDeleteEntry.Name = "columnDeleteEntry";
            this.columnDeleteEntry.Text = "X";
            this.columnDeleteEntry.UseColumnTextForButtonValue = true;
            this.columnDeleteEntry.Width = 35;
            // 
            // columnAccountCode
            // 
            this.columnAccountCode.DataPropertyName = "Account Code";
            this.columnAccountCode.HeaderText = "Account Code";
            this.columnAccountCode.Name = "columnAccountCode";
            this.columnAccountCode.Width = 125;
            // 
            // columnRowNumber
            // 
            this.columnRowNumber.DataPropertyName = "Row Number";
            this.columnRowNumber.HeaderText = "Row Number";
            this.columnRowNumber.Name = "columnRowNumber";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.LemonChiffon;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(468, 37);
            this.label1.TabIndex = 3;
            this.label1.Text = "Choose how your account codes should be mapped to the rows of your Excel spreadsh" +
                "eets.  Only the rows with yellow shaded data cells in the Blueprint are shown.";
            // 
            // labelMapCount
            // 
            this.labelMapCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMapCount.AutoSize = true;
            this.labelMapCount.Location = new System.Drawing.Point(9, 636);
            this.labelMapCount.Name = "labelMapCount";
            this.labelMapCount.Size = new System.Drawing.Size(125, 13);
            this.labelMapCount.TabIndex = 4;
            this.labelMapCount.Text = "Mapped 0 out of 0 row(s)";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Image = MergeXL.Properties.Resources.save;
            this.buttonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new System.Drawing.Point(396, 629);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Padding = new System.Windows.Forms.Padding(5, 3, 0, 3);
            this.buttonClose.Size = new System.Drawing.Size(85, 27);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "&OK";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonImport.Image = MergeXL.Properties.Resources.excel_spreadsheet;
            this.buttonImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonImport.Location = new System.Drawing.Point(305, 629);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Padding = new System.Windows.Forms.Padding(5, 3, 0, 3);
            this.buttonImport.Size = new System.Drawing.Size(85, 27);
            this.buttonImport.TabIndex = 6;
            this.buttonImport.Text = "&Import";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Image = MergeXL.Properties.Resources.add;
            this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAdd.Location = new System.Drawing.Point(214, 629);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Padding = new System.Windows.Forms.Padding(5, 3, 0, 3);
            this.buttonAdd.Size = new System.Drawing.Size(85, 27);
            this.buttonAdd.TabIndex = 7;
            this.buttonAdd.Text = "&Insert";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // FormIFFRowMap
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 666);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelMapCount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridViewRowMap);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormIFFRowMap";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IFF - Row Map";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRowMap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
