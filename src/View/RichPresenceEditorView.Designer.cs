namespace ServiceConfig.View
{
    partial class RichPresenceEditorView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle setMembersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle richPresenceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle setsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.AddRichPresenceBtn = new System.Windows.Forms.PictureBox();
            this.AddSetBtn = new System.Windows.Forms.PictureBox();
            this.AddMemberBtn = new System.Windows.Forms.PictureBox();
            this.SetMembers = new System.Windows.Forms.Panel();
            this.SetMembersGrid = new SelectionDataGridView();
            this.SetMembersHeader = new NamedHeader();
            this.RichPresenceGrid = new SelectionDataGridView();
            this.SetsGrid = new SelectionDataGridView();
            this.CheckLongString = new ConfigButton();
            this.LanguageSelector = new NamedDropdownBox();
            this.FormatStringsHdr = new NamedHeader();
            this.NamedSetsHeader = new NamedHeader();
            this.RichPresenceHeader = new NamedHeader();
            this.PreviewPanel = new FasterRichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.AddRichPresenceBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddSetBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddMemberBtn)).BeginInit();
            this.SetMembers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SetMembersGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RichPresenceGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SetsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // AddRichPresenceBtn
            // 
            this.AddRichPresenceBtn.Image = global::ServiceConfig.Properties.Resources.icon_add;
            this.AddRichPresenceBtn.Location = new System.Drawing.Point(334, 58);
            this.AddRichPresenceBtn.Name = "AddRichPresenceBtn";
            this.AddRichPresenceBtn.Size = new System.Drawing.Size(20, 20);
            this.AddRichPresenceBtn.TabIndex = 4;
            this.AddRichPresenceBtn.TabStop = false;
            this.AddRichPresenceBtn.Click += new System.EventHandler(this.AddRichPresenceBtn_Click);
            this.AddRichPresenceBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AddRichPresenceBtn_MouseMove);
            // 
            // AddSetBtn
            // 
            this.AddSetBtn.Image = global::ServiceConfig.Properties.Resources.icon_add;
            this.AddSetBtn.Location = new System.Drawing.Point(714, 58);
            this.AddSetBtn.Name = "AddSetBtn";
            this.AddSetBtn.Size = new System.Drawing.Size(20, 20);
            this.AddSetBtn.TabIndex = 5;
            this.AddSetBtn.TabStop = false;
            this.AddSetBtn.Click += new System.EventHandler(this.AddSetBtn_Click);
            this.AddSetBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AddSetBtn_MouseMove);
            // 
            // AddMemberBtn
            // 
            this.AddMemberBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddMemberBtn.Image = global::ServiceConfig.Properties.Resources.icon_add;
            this.AddMemberBtn.Location = new System.Drawing.Point(330, 3);
            this.AddMemberBtn.Name = "AddMemberBtn";
            this.AddMemberBtn.Size = new System.Drawing.Size(20, 20);
            this.AddMemberBtn.TabIndex = 7;
            this.AddMemberBtn.TabStop = false;
            this.AddMemberBtn.Click += new System.EventHandler(this.AddMemberBtn_Click);
            this.AddMemberBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AddMemberBtn_MouseMove);
            // 
            // SetMembers
            // 
            this.SetMembers.AutoSize = true;
            this.SetMembers.Controls.Add(this.SetMembersGrid);
            this.SetMembers.Controls.Add(this.AddMemberBtn);
            this.SetMembers.Controls.Add(this.SetMembersHeader);
            this.SetMembers.Location = new System.Drawing.Point(764, 55);
            this.SetMembers.Margin = new System.Windows.Forms.Padding(0);
            this.SetMembers.Name = "SetMembers";
            this.SetMembers.Size = new System.Drawing.Size(353, 408);
            this.SetMembers.TabIndex = 8;
            // 
            // SetMembersGrid
            // 
            this.SetMembersGrid.AllowUserToAddRows = false;
            this.SetMembersGrid.AllowUserToDeleteRows = false;
            this.SetMembersGrid.AllowUserToResizeColumns = false;
            this.SetMembersGrid.AllowUserToResizeRows = false;
            this.SetMembersGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.SetMembersGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SetMembersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SetMembersGrid.ColumnHeadersVisible = false;
            setMembersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            setMembersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            setMembersCellStyle.Font = new System.Drawing.Font("Calibri", 11.25F);
            setMembersCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            setMembersCellStyle.SelectionBackColor = System.Drawing.Color.Orange;
            setMembersCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            setMembersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SetMembersGrid.DefaultCellStyle = setMembersCellStyle;
            this.SetMembersGrid.DoNotDeselectOnClick = false;
            this.SetMembersGrid.GridColor = System.Drawing.SystemColors.ControlText;
            this.SetMembersGrid.Location = new System.Drawing.Point(0, 39);
            this.SetMembersGrid.MultiSelect = false;
            this.SetMembersGrid.Name = "SetMembersGrid";
            this.SetMembersGrid.RowHeadersVisible = false;
            this.SetMembersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SetMembersGrid.Size = new System.Drawing.Size(350, 362);
            this.SetMembersGrid.TabIndex = 13;
            this.SetMembersGrid.OnEdit += new SelectionDataGridView.EditHandler(this.SetMembersGrid_OnEdit);
            this.SetMembersGrid.OnRemove += new SelectionDataGridView.RemoveHandler(this.SetMembersGrid_OnRemove);
            this.SetMembersGrid.SelectionChanged += new System.EventHandler(this.SetMembersGrid_SelectionChanged);
            // 
            // SetMembersHeader
            // 
            this.SetMembersHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
            this.SetMembersHeader.Header = "Set Members";
            this.SetMembersHeader.Location = new System.Drawing.Point(0, 0);
            this.SetMembersHeader.Name = "SetMembersHeader";
            this.SetMembersHeader.Size = new System.Drawing.Size(350, 32);
            this.SetMembersHeader.TabIndex = 6;
            // 
            // RichPresenceGrid
            // 
            this.RichPresenceGrid.AllowUserToAddRows = false;
            this.RichPresenceGrid.AllowUserToDeleteRows = false;
            this.RichPresenceGrid.AllowUserToResizeColumns = false;
            this.RichPresenceGrid.AllowUserToResizeRows = false;
            this.RichPresenceGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.RichPresenceGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RichPresenceGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.RichPresenceGrid.ColumnHeadersVisible = false;
            richPresenceCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            richPresenceCellStyle.BackColor = System.Drawing.SystemColors.Control;
            richPresenceCellStyle.Font = new System.Drawing.Font("Calibri", 11.25F);
            richPresenceCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            richPresenceCellStyle.SelectionBackColor = System.Drawing.Color.Orange;
            richPresenceCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            richPresenceCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.RichPresenceGrid.DefaultCellStyle = richPresenceCellStyle;
            this.RichPresenceGrid.DoNotDeselectOnClick = false;
            this.RichPresenceGrid.GridColor = System.Drawing.SystemColors.ControlText;
            this.RichPresenceGrid.Location = new System.Drawing.Point(4, 94);
            this.RichPresenceGrid.MultiSelect = false;
            this.RichPresenceGrid.Name = "RichPresenceGrid";
            this.RichPresenceGrid.RowHeadersVisible = false;
            this.RichPresenceGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.RichPresenceGrid.Size = new System.Drawing.Size(350, 362);
            this.RichPresenceGrid.TabIndex = 14;
            this.RichPresenceGrid.OnEdit += new SelectionDataGridView.EditHandler(this.RichPresenceGrid_OnEdit);
            this.RichPresenceGrid.OnRemove += new SelectionDataGridView.RemoveHandler(this.RichPresenceGrid_OnRemove);
            this.RichPresenceGrid.SelectionChanged += new System.EventHandler(this.RichPresenceGrid_SelectionChanged);
            // 
            // SetsGrid
            // 
            this.SetsGrid.AllowUserToAddRows = false;
            this.SetsGrid.AllowUserToDeleteRows = false;
            this.SetsGrid.AllowUserToResizeColumns = false;
            this.SetsGrid.AllowUserToResizeRows = false;
            this.SetsGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.SetsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SetsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SetsGrid.ColumnHeadersVisible = false;
            setsCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            setsCellStyle.BackColor = System.Drawing.SystemColors.Control;
            setsCellStyle.Font = new System.Drawing.Font("Calibri", 11.25F);
            setsCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            setsCellStyle.SelectionBackColor = System.Drawing.Color.Orange;
            setsCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            setsCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SetsGrid.DefaultCellStyle = setsCellStyle;
            this.SetsGrid.DoNotDeselectOnClick = false;
            this.SetsGrid.GridColor = System.Drawing.SystemColors.ControlText;
            this.SetsGrid.Location = new System.Drawing.Point(384, 94);
            this.SetsGrid.MultiSelect = false;
            this.SetsGrid.Name = "SetsGrid";
            this.SetsGrid.RowHeadersVisible = false;
            this.SetsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SetsGrid.Size = new System.Drawing.Size(350, 362);
            this.SetsGrid.TabIndex = 13;
            this.SetsGrid.OnEdit += new SelectionDataGridView.EditHandler(this.SetsGrid_OnEdit);
            this.SetsGrid.OnRemove += new SelectionDataGridView.RemoveHandler(this.SetsGrid_OnRemove);
            this.SetsGrid.SelectionChanged += new System.EventHandler(this.SetsGrid_SelectionChanged);
            // 
            // CheckLongString
            // 
            this.CheckLongString.Active = false;
            this.CheckLongString.BackColor = System.Drawing.Color.Transparent;
            this.CheckLongString.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.CheckLongString.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckLongString.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckLongString.ForeColor = System.Drawing.Color.Black;
            this.CheckLongString.Location = new System.Drawing.Point(193, 14);
            this.CheckLongString.Margin = new System.Windows.Forms.Padding(2);
            this.CheckLongString.MinimumSize = new System.Drawing.Size(100, 32);
            this.CheckLongString.Name = "CheckLongString";
            this.CheckLongString.Padding = new System.Windows.Forms.Padding(2);
            this.CheckLongString.Size = new System.Drawing.Size(178, 32);
            this.CheckLongString.TabIndex = 12;
            this.CheckLongString.Text = "Check Longest String";
            this.CheckLongString.UseVisualStyleBackColor = false;
            this.CheckLongString.Click += new System.EventHandler(this.CheckLongString_Click);
            // 
            // LanguageSelector
            // 
            this.LanguageSelector.Header = "Display Language:";
            this.LanguageSelector.Location = new System.Drawing.Point(4, 0);
            this.LanguageSelector.Name = "LanguageSelector";
            this.LanguageSelector.SelectedIndex = -1;
            this.LanguageSelector.SelectedItem = null;
            this.LanguageSelector.Size = new System.Drawing.Size(179, 49);
            this.LanguageSelector.TabIndex = 11;
            // 
            // FormatStringsHdr
            // 
            this.FormatStringsHdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.FormatStringsHdr.Header = "String Preview";
            this.FormatStringsHdr.Location = new System.Drawing.Point(4, 462);
            this.FormatStringsHdr.Name = "FormatStringsHdr";
            this.FormatStringsHdr.Size = new System.Drawing.Size(1293, 32);
            this.FormatStringsHdr.TabIndex = 9;
            // 
            // NamedSetsHeader
            // 
            this.NamedSetsHeader.Header = "Rich Presence Sets";
            this.NamedSetsHeader.Location = new System.Drawing.Point(384, 55);
            this.NamedSetsHeader.Name = "NamedSetsHeader";
            this.NamedSetsHeader.Size = new System.Drawing.Size(350, 32);
            this.NamedSetsHeader.TabIndex = 1;
            // 
            // RichPresenceHeader
            // 
            this.RichPresenceHeader.Header = "Rich Presence Strings";
            this.RichPresenceHeader.Location = new System.Drawing.Point(4, 55);
            this.RichPresenceHeader.Name = "RichPresenceHeader";
            this.RichPresenceHeader.Size = new System.Drawing.Size(350, 32);
            this.RichPresenceHeader.TabIndex = 0;
            // 
            // PreviewPanel
            // 
            this.PreviewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PreviewPanel.BackColor = System.Drawing.SystemColors.Control;
            this.PreviewPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PreviewPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreviewPanel.Location = new System.Drawing.Point(4, 492);
            this.PreviewPanel.Name = "PreviewPanel";
            this.PreviewPanel.Size = new System.Drawing.Size(1293, 144);
            this.PreviewPanel.TabIndex = 15;
            this.PreviewPanel.Text = "";
            // 
            // RichPresenceEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PreviewPanel);
            this.Controls.Add(this.RichPresenceGrid);
            this.Controls.Add(this.SetsGrid);
            this.Controls.Add(this.CheckLongString);
            this.Controls.Add(this.LanguageSelector);
            this.Controls.Add(this.FormatStringsHdr);
            this.Controls.Add(this.SetMembers);
            this.Controls.Add(this.AddSetBtn);
            this.Controls.Add(this.AddRichPresenceBtn);
            this.Controls.Add(this.NamedSetsHeader);
            this.Controls.Add(this.RichPresenceHeader);
            this.Name = "RichPresenceEditorView";
            this.Size = new System.Drawing.Size(1302, 639);
            ((System.ComponentModel.ISupportInitialize)(this.AddRichPresenceBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddSetBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddMemberBtn)).EndInit();
            this.SetMembers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SetMembersGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RichPresenceGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SetsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private NamedHeader RichPresenceHeader;
        private NamedHeader NamedSetsHeader;
        private System.Windows.Forms.PictureBox AddRichPresenceBtn;
        private System.Windows.Forms.PictureBox AddSetBtn;
        private NamedHeader SetMembersHeader;
        private System.Windows.Forms.PictureBox AddMemberBtn;
        private System.Windows.Forms.Panel SetMembers;
        private NamedHeader FormatStringsHdr;
        private NamedDropdownBox LanguageSelector;
        private ConfigButton CheckLongString;
        private SelectionDataGridView SetMembersGrid;
        private SelectionDataGridView SetsGrid;
        private SelectionDataGridView RichPresenceGrid;
        private FasterRichTextBox PreviewPanel;
    }
}
