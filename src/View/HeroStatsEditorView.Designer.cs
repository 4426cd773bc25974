namespace ServiceConfig.View
{
    partial class HeroStatsEditorView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CurrentPanel = new System.Windows.Forms.Panel();
            this.HeroStatTextBox = new NamedTextBox();
            this.HeroStatIdBox = new NamedTextBox();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ImageList = new System.Windows.Forms.ImageList(this.components);
            this.LayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Table = new NamedDataGridView();
            this.CurrentHeader = new NamedHeader();
            this.CurrentPanel.SuspendLayout();
            this.LayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CurrentPanel
            // 
            this.CurrentPanel.Controls.Add(this.HeroStatTextBox);
            this.CurrentPanel.Controls.Add(this.HeroStatIdBox);
            this.CurrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentPanel.Location = new System.Drawing.Point(0, 470);
            this.CurrentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.CurrentPanel.Name = "CurrentPanel";
            this.CurrentPanel.Size = new System.Drawing.Size(1273, 270);
            this.CurrentPanel.TabIndex = 26;
            // 
            // HeroStatTextBox
            // 
            this.HeroStatTextBox.BoxFont = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeroStatTextBox.Header = "Display Text";
            this.HeroStatTextBox.IsPassword = false;
            this.HeroStatTextBox.Location = new System.Drawing.Point(4, 55);
            this.HeroStatTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.HeroStatTextBox.MaxChars = 40;
            this.HeroStatTextBox.Multiline = false;
            this.HeroStatTextBox.Name = "HeroStatTextBox";
            this.HeroStatTextBox.Size = new System.Drawing.Size(551, 43);
            this.HeroStatTextBox.TabIndex = 23;
            this.HeroStatTextBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeroStatTextBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.HeroStatTextBox_OnValueChanged);
            // 
            // HeroStatIdBox
            // 
            this.HeroStatIdBox.BoxFont = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeroStatIdBox.Header = "Object Id";
            this.HeroStatIdBox.IsPassword = false;
            this.HeroStatIdBox.Location = new System.Drawing.Point(4, 4);
            this.HeroStatIdBox.Margin = new System.Windows.Forms.Padding(4);
            this.HeroStatIdBox.MaxChars = 60;
            this.HeroStatIdBox.Multiline = false;
            this.HeroStatIdBox.Name = "HeroStatIdBox";
            this.HeroStatIdBox.Size = new System.Drawing.Size(551, 43);
            this.HeroStatIdBox.TabIndex = 22;
            this.HeroStatIdBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeroStatIdBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.HeroStatIdBox_OnValueChanged);
            // 
            // ImageList
            // 
            this.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.ColumnCount = 1;
            this.LayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LayoutPanel.Controls.Add(this.CurrentPanel, 0, 2);
            this.LayoutPanel.Controls.Add(this.Table, 0, 0);
            this.LayoutPanel.Controls.Add(this.CurrentHeader, 0, 1);
            this.LayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.RowCount = 3;
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 270F));
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LayoutPanel.Size = new System.Drawing.Size(1273, 740);
            this.LayoutPanel.TabIndex = 29;
            // 
            // Table
            // 
            this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Table.Header = "Hero Stats";
            this.Table.Location = new System.Drawing.Point(3, 3);
            this.Table.Name = "Table";
            this.Table.Size = new System.Drawing.Size(1267, 429);
            this.Table.TabIndex = 29;
            this.Table.OnAdd += new System.EventHandler(this.Table_OnAdd);
            this.Table.OnRemove += new System.EventHandler(this.Table_OnRemove);
            this.Table.OnDuplicate += new System.EventHandler(this.Table_OnDuplicate);
            this.Table.OnMoveUp += new System.EventHandler(this.Table_OnMoveUp);
            this.Table.OnMoveDown += new System.EventHandler(this.Table_OnMoveDown);
            this.Table.OnEditLocalizations += new System.EventHandler(this.Table_OnEditLocalizations);
            this.Table.OnValidate += new NamedDataGridView.ValidateHandler(this.Table_OnValidate);
            this.Table.OnSelectionChanged += new System.EventHandler(this.Table_OnSelectionChanged);
            this.Table.OnCellValueChanged += new System.EventHandler(this.Table_OnCellValueChanged);
            this.Table.OnCellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Table_OnCellMouseClick);
            this.Table.OnCellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Table_OnCellMouseDoubleClick);
            this.Table.OnLanguageChanged += new NamedDataGridView.LanguageChangedHandler(this.Table_OnLanguageChanged);
            // 
            // CurrentHeader
            // 
            this.CurrentHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentHeader.Header = "Current Hero Stat";
            this.CurrentHeader.Location = new System.Drawing.Point(3, 438);
            this.CurrentHeader.Name = "CurrentHeader";
            this.CurrentHeader.Size = new System.Drawing.Size(1267, 29);
            this.CurrentHeader.TabIndex = 30;
            // 
            // HeroStatsEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LayoutPanel);
            this.Name = "HeroStatsEditorView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.Size = new System.Drawing.Size(1285, 740);
            this.CurrentPanel.ResumeLayout(false);
            this.LayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private NamedTextBox HeroStatIdBox;
        private System.Windows.Forms.Panel CurrentPanel;
        private System.Windows.Forms.ToolTip ToolTip;
        private System.Windows.Forms.ImageList ImageList;
        private System.Windows.Forms.TableLayoutPanel LayoutPanel;
        private NamedDataGridView Table;
        private NamedHeader CurrentHeader;
        private NamedTextBox HeroStatTextBox;
    }
}
