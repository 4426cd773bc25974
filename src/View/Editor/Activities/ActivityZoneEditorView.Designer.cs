namespace ServiceConfig.View.Editor.Activities
{
    partial class ActivityZoneEditorView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityZoneEditorView));
            this.ActivityZoneTableLayout = new FasterTableLayoutPanel();
            this.ZoneTable = new NamedDataGridView();
            this.CurrentZoneHeader = new NamedHeader();
            this.CurrentZonePanel = new System.Windows.Forms.Panel();
            this.MapImage = new NamedIcon();
            this.ZoneImage = new NamedIcon();
            this.DisplayNameBox = new NamedTextBox();
            this.ObjectIdBox = new NamedTextBox();
            this.ActivityZoneTableLayout.SuspendLayout();
            this.CurrentZonePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ActivityZoneTableLayout
            // 
            this.ActivityZoneTableLayout.ColumnCount = 1;
            this.ActivityZoneTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivityZoneTableLayout.Controls.Add(this.ZoneTable, 0, 0);
            this.ActivityZoneTableLayout.Controls.Add(this.CurrentZoneHeader, 0, 1);
            this.ActivityZoneTableLayout.Controls.Add(this.CurrentZonePanel, 0, 2);
            this.ActivityZoneTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActivityZoneTableLayout.Location = new System.Drawing.Point(0, 0);
            this.ActivityZoneTableLayout.Name = "ActivityZoneTableLayout";
            this.ActivityZoneTableLayout.RowCount = 3;
            this.ActivityZoneTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivityZoneTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.ActivityZoneTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 270F));
            this.ActivityZoneTableLayout.Size = new System.Drawing.Size(1120, 611);
            this.ActivityZoneTableLayout.TabIndex = 0;
            // 
            // ZoneTable
            // 
            this.ZoneTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ZoneTable.Header = "Zones";
            this.ZoneTable.Location = new System.Drawing.Point(3, 3);
            this.ZoneTable.Name = "ZoneTable";
            this.ZoneTable.Size = new System.Drawing.Size(1114, 300);
            this.ZoneTable.TabIndex = 0;
            this.ZoneTable.OnAdd += new System.EventHandler(this.ZoneTable_OnAdd);
            this.ZoneTable.OnRemove += new System.EventHandler(this.ZoneTable_OnRemove);
            this.ZoneTable.OnDuplicate += new System.EventHandler(this.ZoneTable_OnDuplicate);
            this.ZoneTable.OnMoveUp += new System.EventHandler(this.ZoneTable_OnMoveUp);
            this.ZoneTable.OnMoveDown += new System.EventHandler(this.ZoneTable_OnMoveDown);
            this.ZoneTable.OnEditLocalizations += new System.EventHandler(this.ZoneTable_OnEditLocalizations);
            this.ZoneTable.OnValidate += new NamedDataGridView.ValidateHandler(this.ZoneTable_OnValidate);
            this.ZoneTable.OnSelectionChanged += new System.EventHandler(this.ZoneTable_OnSelectionChanged);
            this.ZoneTable.OnCellValueChanged += new System.EventHandler(this.ZoneTable_OnCellValueChanged);
            this.ZoneTable.OnCellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ZoneTable_OnCellMouseClick);
            this.ZoneTable.OnLanguageChanged += new NamedDataGridView.LanguageChangedHandler(this.ZoneTable_OnLanguageChanged);
            // 
            // CurrentZoneHeader
            // 
            this.CurrentZoneHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentZoneHeader.Header = "Current Zone";
            this.CurrentZoneHeader.Location = new System.Drawing.Point(3, 309);
            this.CurrentZoneHeader.Name = "CurrentZoneHeader";
            this.CurrentZoneHeader.Size = new System.Drawing.Size(1114, 29);
            this.CurrentZoneHeader.TabIndex = 1;
            // 
            // CurrentZonePanel
            // 
            this.CurrentZonePanel.Controls.Add(this.MapImage);
            this.CurrentZonePanel.Controls.Add(this.ZoneImage);
            this.CurrentZonePanel.Controls.Add(this.DisplayNameBox);
            this.CurrentZonePanel.Controls.Add(this.ObjectIdBox);
            this.CurrentZonePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentZonePanel.Location = new System.Drawing.Point(0, 341);
            this.CurrentZonePanel.Margin = new System.Windows.Forms.Padding(0);
            this.CurrentZonePanel.Name = "CurrentZonePanel";
            this.CurrentZonePanel.Size = new System.Drawing.Size(1120, 270);
            this.CurrentZonePanel.TabIndex = 2;
            // 
            // MapImage
            // 
            this.MapImage.Header = "Map Image (24-bit, 3840x2160) Optional";
            this.MapImage.Icon = ((System.Drawing.Image)(resources.GetObject("MapImage.Icon")));
            this.MapImage.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MapImage.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.MapImage.Location = new System.Drawing.Point(803, 4);
            this.MapImage.Name = "MapImage";
            this.MapImage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.MapImage.Size = new System.Drawing.Size(240, 260);
            this.MapImage.TabIndex = 3;
            // 
            // ZoneImage
            // 
            this.ZoneImage.Header = "Zone Image (24-bit, 864x1040) Optional";
            this.ZoneImage.Icon = ((System.Drawing.Image)(resources.GetObject("ZoneImage.Icon")));
            this.ZoneImage.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ZoneImage.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ZoneImage.Location = new System.Drawing.Point(546, 4);
            this.ZoneImage.Name = "ZoneImage";
            this.ZoneImage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.ZoneImage.Size = new System.Drawing.Size(240, 260);
            this.ZoneImage.TabIndex = 2;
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
            this.DisplayNameBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.DisplayNameBox_OnValueChanged);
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
            this.ObjectIdBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.ObjectIdBox_OnValueChanged);
            // 
            // ActivityZoneEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ActivityZoneTableLayout);
            this.Name = "ActivityZoneEditorView";
            this.Size = new System.Drawing.Size(1120, 611);
            this.ActivityZoneTableLayout.ResumeLayout(false);
            this.CurrentZonePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private FasterTableLayoutPanel ActivityZoneTableLayout;
        private NamedDataGridView ZoneTable;
        private NamedHeader CurrentZoneHeader;
        private System.Windows.Forms.Panel CurrentZonePanel;
        private NamedIcon MapImage;
        private NamedIcon ZoneImage;
        private NamedTextBox DisplayNameBox;
        private NamedTextBox ObjectIdBox;
    }
}
