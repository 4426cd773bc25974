namespace ServiceConfig.View.Editor.Activities
{
    partial class ActivitySubCategoryEditorView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ActivitySubCategoryTableLayout = new ServiceConfig.View.FasterTableLayoutPanel();
            this.Table = new ServiceConfig.View.NamedDataGridView();
            this.CurrentHeader = new ServiceConfig.View.NamedHeader();
            this.CurrentPanel = new System.Windows.Forms.Panel();
            this.DisplayNameBox = new ServiceConfig.View.NamedTextBox();
            this.ObjectIdBox = new ServiceConfig.View.NamedTextBox();
            this.WarningLabel = new System.Windows.Forms.Label();
            this.ActivitySubCategoryTableLayout.SuspendLayout();
            this.CurrentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ActivitySubCategoryTableLayout
            // 
            this.ActivitySubCategoryTableLayout.ColumnCount = 1;
            this.ActivitySubCategoryTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivitySubCategoryTableLayout.Controls.Add(this.Table, 0, 0);
            this.ActivitySubCategoryTableLayout.Controls.Add(this.CurrentHeader, 0, 1);
            this.ActivitySubCategoryTableLayout.Controls.Add(this.CurrentPanel, 0, 2);
            this.ActivitySubCategoryTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActivitySubCategoryTableLayout.Location = new System.Drawing.Point(0, 0);
            this.ActivitySubCategoryTableLayout.Name = "ActivitySubCategoryTableLayout";
            this.ActivitySubCategoryTableLayout.RowCount = 3;
            this.ActivitySubCategoryTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivitySubCategoryTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.ActivitySubCategoryTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 270F));
            this.ActivitySubCategoryTableLayout.Size = new System.Drawing.Size(1120, 611);
            this.ActivitySubCategoryTableLayout.TabIndex = 0;
            // 
            // Table
            // 
            this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Table.Header = "Sub Categories";
            this.Table.Location = new System.Drawing.Point(3, 3);
            this.Table.Name = "Table";
            this.Table.Size = new System.Drawing.Size(1114, 300);
            this.Table.TabIndex = 0;
            this.Table.OnAdd += new System.EventHandler(this.Table_OnAdd);
            this.Table.OnRemove += new System.EventHandler(this.Table_OnRemove);
            this.Table.OnDuplicate += new System.EventHandler(this.Table_OnDuplicate);
            this.Table.OnMoveUp += new System.EventHandler(this.Table_OnMoveUp);
            this.Table.OnMoveDown += new System.EventHandler(this.Table_OnMoveDown);
            this.Table.OnEditLocalizations += new System.EventHandler(this.Table_OnEditLocalizations);
            this.Table.OnValidate += new ServiceConfig.View.NamedDataGridView.ValidateHandler(this.Table_OnValidate);
            this.Table.OnSelectionChanged += new System.EventHandler(this.Table_OnSelectionChanged);
            this.Table.OnCellValueChanged += new System.EventHandler(this.Table_OnCellValueChanged);
            this.Table.OnCellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Table_OnCellMouseClick);
            this.Table.OnLanguageChanged += new ServiceConfig.View.NamedDataGridView.LanguageChangedHandler(this.Table_OnLanguageChanged);
            // 
            // CurrentHeader
            // 
            this.CurrentHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentHeader.Header = "Current Sub Category";
            this.CurrentHeader.Location = new System.Drawing.Point(3, 309);
            this.CurrentHeader.Name = "CurrentHeader";
            this.CurrentHeader.Size = new System.Drawing.Size(1114, 29);
            this.CurrentHeader.TabIndex = 1;
            // 
            // CurrentPanel
            // 
            this.CurrentPanel.Controls.Add(this.WarningLabel);
            this.CurrentPanel.Controls.Add(this.DisplayNameBox);
            this.CurrentPanel.Controls.Add(this.ObjectIdBox);
            this.CurrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentPanel.Location = new System.Drawing.Point(0, 341);
            this.CurrentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.CurrentPanel.Name = "CurrentPanel";
            this.CurrentPanel.Size = new System.Drawing.Size(1120, 270);
            this.CurrentPanel.TabIndex = 2;
            // 
            // DisplayNameBox
            // 
            this.DisplayNameBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.DisplayNameBox.Header = "Display Name";
            this.DisplayNameBox.IsPassword = false;
            this.DisplayNameBox.Location = new System.Drawing.Point(4, 56);
            this.DisplayNameBox.MaxChars = 127;
            this.DisplayNameBox.Multiline = false;
            this.DisplayNameBox.Name = "DisplayNameBox";
            this.DisplayNameBox.Size = new System.Drawing.Size(536, 46);
            this.DisplayNameBox.TabIndex = 1;
            this.DisplayNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DisplayNameBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.DisplayNameBox_OnValueChanged);
            // 
            // ObjectIdBox
            // 
            this.ObjectIdBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.ObjectIdBox.Header = "ObjectId";
            this.ObjectIdBox.IsPassword = false;
            this.ObjectIdBox.Location = new System.Drawing.Point(4, 4);
            this.ObjectIdBox.MaxChars = 32;
            this.ObjectIdBox.Multiline = false;
            this.ObjectIdBox.Name = "ObjectIdBox";
            this.ObjectIdBox.Size = new System.Drawing.Size(536, 46);
            this.ObjectIdBox.TabIndex = 0;
            this.ObjectIdBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ObjectIdBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.ObjectIdBox_OnValueChanged);
            // 
            // WarningLabel
            // 
            this.WarningLabel.AutoSize = true;
            this.WarningLabel.Location = new System.Drawing.Point(4, 122);
            this.WarningLabel.Name = "WarningLabel";
            this.WarningLabel.Size = new System.Drawing.Size(508, 13);
            this.WarningLabel.TabIndex = 2;
            this.WarningLabel.Text = "Warning: Sony doesn\'t support the import of sub categories. Please keep them manu" +
    "ally in sync on siedev.";
            // 
            // ActivitySubCategoryEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ActivitySubCategoryTableLayout);
            this.Name = "ActivitySubCategoryEditorView";
            this.Size = new System.Drawing.Size(1120, 611);
            this.ActivitySubCategoryTableLayout.ResumeLayout(false);
            this.CurrentPanel.ResumeLayout(false);
            this.CurrentPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private FasterTableLayoutPanel ActivitySubCategoryTableLayout;
        private NamedDataGridView Table;
        private NamedHeader CurrentHeader;
        private System.Windows.Forms.Panel CurrentPanel;
        private NamedTextBox DisplayNameBox;
        private NamedTextBox ObjectIdBox;
        private System.Windows.Forms.Label WarningLabel;
    }
}
