namespace ServiceConfig.View
{
   partial class AchievementGroupEditorView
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
         this.components = new System.ComponentModel.Container();
         this.CurrentPanel = new System.Windows.Forms.Panel();
         this.AchievementGroupArt = new ServiceConfig.View.NamedIcon();
         this.AchievementGroupNameBox = new ServiceConfig.View.NamedTextBox();
         this.AchievementsToolTip = new System.Windows.Forms.ToolTip(this.components);
         this.ImageList = new System.Windows.Forms.ImageList(this.components);
         this.LayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this.AchievementSetNameBox = new ServiceConfig.View.NamedTextBox();
         this.Table = new ServiceConfig.View.NamedDataGridView();
         this.CurrentHeader = new ServiceConfig.View.NamedHeader();
         this.CurrentPanel.SuspendLayout();
         this.LayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // CurrentPanel
         // 
         this.CurrentPanel.Controls.Add(this.AchievementGroupArt);
         this.CurrentPanel.Controls.Add(this.AchievementGroupNameBox);
         this.CurrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.CurrentPanel.Location = new System.Drawing.Point(0, 470);
         this.CurrentPanel.Margin = new System.Windows.Forms.Padding(0);
         this.CurrentPanel.Name = "CurrentPanel";
         this.CurrentPanel.Size = new System.Drawing.Size(1273, 270);
         this.CurrentPanel.TabIndex = 26;
         // 
         // AchievementGroupArt
         // 
         this.AchievementGroupArt.Header = "Group Art";
         this.AchievementGroupArt.Icon = global::ServiceConfig.Properties.Resources.icon_circle_question_mark;
         this.AchievementGroupArt.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
         this.AchievementGroupArt.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
         this.AchievementGroupArt.Location = new System.Drawing.Point(4, 55);
         this.AchievementGroupArt.Margin = new System.Windows.Forms.Padding(4);
         this.AchievementGroupArt.Name = "AchievementGroupArt";
         this.AchievementGroupArt.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
         this.AchievementGroupArt.Size = new System.Drawing.Size(311, 204);
         this.AchievementGroupArt.TabIndex = 26;
         // 
         // AchievementGroupNameBox
         // 
         this.AchievementGroupNameBox.BoxFont = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.AchievementGroupNameBox.Header = "Title String";
         this.AchievementGroupNameBox.IsPassword = false;
         this.AchievementGroupNameBox.Location = new System.Drawing.Point(4, 4);
         this.AchievementGroupNameBox.Margin = new System.Windows.Forms.Padding(4);
         this.AchievementGroupNameBox.MaxChars = 120;
         this.AchievementGroupNameBox.Multiline = false;
         this.AchievementGroupNameBox.Name = "AchievementGroupNameBox";
         this.AchievementGroupNameBox.Size = new System.Drawing.Size(551, 43);
         this.AchievementGroupNameBox.TabIndex = 22;
         this.AchievementGroupNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.AchievementGroupNameBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.AchievementGroupNameBox_OnValueChanged);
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
         this.LayoutPanel.Controls.Add(this.AchievementSetNameBox, 0, 1);
         this.LayoutPanel.Controls.Add(this.CurrentPanel, 0, 3);
         this.LayoutPanel.Controls.Add(this.Table, 0, 0);
         this.LayoutPanel.Controls.Add(this.CurrentHeader, 0, 2);
         this.LayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.LayoutPanel.Location = new System.Drawing.Point(0, 0);
         this.LayoutPanel.Name = "LayoutPanel";
         this.LayoutPanel.RowCount = 4;
         this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
         this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
         this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 270F));
         this.LayoutPanel.Size = new System.Drawing.Size(1273, 740);
         this.LayoutPanel.TabIndex = 29;
         // 
         // AchievementSetNameBox
         // 
         this.AchievementSetNameBox.BoxFont = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.AchievementSetNameBox.Header = "Achievement/Trophy Set Name";
         this.AchievementSetNameBox.IsPassword = false;
         this.AchievementSetNameBox.Location = new System.Drawing.Point(4, 384);
         this.AchievementSetNameBox.Margin = new System.Windows.Forms.Padding(4);
         this.AchievementSetNameBox.MaxChars = 120;
         this.AchievementSetNameBox.Multiline = false;
         this.AchievementSetNameBox.Name = "AchievementSetNameBox";
         this.AchievementSetNameBox.Size = new System.Drawing.Size(551, 43);
         this.AchievementSetNameBox.TabIndex = 28;
         this.AchievementSetNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.AchievementSetNameBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.AchievementSetNameBox_OnValueChanged);
         // 
         // Table
         // 
         this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
         this.Table.Header = "Achievement Groups";
         this.Table.Location = new System.Drawing.Point(3, 3);
         this.Table.Name = "Table";
         this.Table.Size = new System.Drawing.Size(1267, 374);
         this.Table.TabIndex = 29;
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
         this.Table.OnCellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Table_OnCellMouseDoubleClick);
         this.Table.OnLanguageChanged += new ServiceConfig.View.NamedDataGridView.LanguageChangedHandler(this.Table_OnLanguageChanged);
         // 
         // CurrentHeader
         // 
         this.CurrentHeader.Dock = System.Windows.Forms.DockStyle.Fill;
         this.CurrentHeader.Header = "Current Group";
         this.CurrentHeader.Location = new System.Drawing.Point(3, 438);
         this.CurrentHeader.Name = "CurrentHeader";
         this.CurrentHeader.Size = new System.Drawing.Size(1267, 29);
         this.CurrentHeader.TabIndex = 30;
         // 
         // AchievementGroupEditorView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.LayoutPanel);
         this.Name = "AchievementGroupEditorView";
         this.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
         this.Size = new System.Drawing.Size(1285, 740);
         this.CurrentPanel.ResumeLayout(false);
         this.LayoutPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      private ServiceConfig.View.NamedTextBox AchievementGroupNameBox;
      private System.Windows.Forms.Panel CurrentPanel;
      private System.Windows.Forms.ToolTip AchievementsToolTip;
      private System.Windows.Forms.ImageList ImageList;
      private ServiceConfig.View.NamedIcon AchievementGroupArt;
      private ServiceConfig.View.NamedTextBox AchievementSetNameBox;
      private System.Windows.Forms.TableLayoutPanel LayoutPanel;
      private ServiceConfig.View.NamedDataGridView Table;
      private ServiceConfig.View.NamedHeader CurrentHeader;
   }
}
