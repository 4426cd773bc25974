using System.Windows.Forms;

namespace ServiceConfig.View.Editor.Activities
{
    partial class ActivityEditorView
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityEditorView));
            this.LayoutPanel = new ServiceConfig.View.FasterTableLayoutPanel();
            this.Table = new ServiceConfig.View.NamedDataGridView();
            this.CurrentHeader = new ServiceConfig.View.NamedHeader();
            this.CurrentPanel = new System.Windows.Forms.Panel();
            this.AvailableUntilBox = new ServiceConfig.View.NamedDateTime();
            this.AvailableFromBox = new ServiceConfig.View.NamedDateTime();
            this.TaskPanel = new System.Windows.Forms.Panel();
            this.TaskDataGridView = new ServiceConfig.View.SelectionDataGridView();
            this.TaskAddBtn = new System.Windows.Forms.Button();
            this.TaskDownBtn = new System.Windows.Forms.Button();
            this.TaskUpBtn = new System.Windows.Forms.Button();
            this.TasksHeader = new ServiceConfig.View.NamedHeader();
            this.SubTaskPanel = new System.Windows.Forms.Panel();
            this.SubTaskDataGridView = new ServiceConfig.View.SelectionDataGridView();
            this.SubTaskAddBtn = new System.Windows.Forms.Button();
            this.SubTaskDownBtn = new System.Windows.Forms.Button();
            this.SubTaskUpBtn = new System.Windows.Forms.Button();
            this.SubTasksHeader = new ServiceConfig.View.NamedHeader();
            this.LargeImage = new ServiceConfig.View.NamedIcon();
            this.CardImage = new ServiceConfig.View.NamedIcon();
            this.DescriptionBox = new ServiceConfig.View.NamedTextBox();
            this.DisplayNameBox = new ServiceConfig.View.NamedTextBox();
            this.ObjectIdBox = new ServiceConfig.View.NamedTextBox();
            this.LayoutPanel.SuspendLayout();
            this.CurrentPanel.SuspendLayout();
            this.TaskPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskDataGridView)).BeginInit();
            this.SubTaskPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubTaskDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.ColumnCount = 1;
            this.LayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LayoutPanel.Controls.Add(this.Table, 0, 0);
            this.LayoutPanel.Controls.Add(this.CurrentHeader, 0, 1);
            this.LayoutPanel.Controls.Add(this.CurrentPanel, 0, 2);
            this.LayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.RowCount = 3;
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 315F));
            this.LayoutPanel.Size = new System.Drawing.Size(1384, 700);
            this.LayoutPanel.TabIndex = 0;
            // 
            // Table
            // 
            this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Table.Header = "Activity";
            this.Table.Location = new System.Drawing.Point(3, 3);
            this.Table.Name = "Table";
            this.Table.Size = new System.Drawing.Size(1378, 344);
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
            this.CurrentHeader.Header = "Current Activity";
            this.CurrentHeader.Location = new System.Drawing.Point(3, 353);
            this.CurrentHeader.Name = "CurrentHeader";
            this.CurrentHeader.Size = new System.Drawing.Size(1378, 29);
            this.CurrentHeader.TabIndex = 1;
            // 
            // CurrentPanel
            // 
            this.CurrentPanel.Controls.Add(this.AvailableUntilBox);
            this.CurrentPanel.Controls.Add(this.AvailableFromBox);
            this.CurrentPanel.Controls.Add(this.TaskPanel);
            this.CurrentPanel.Controls.Add(this.SubTaskPanel);
            this.CurrentPanel.Controls.Add(this.LargeImage);
            this.CurrentPanel.Controls.Add(this.CardImage);
            this.CurrentPanel.Controls.Add(this.DescriptionBox);
            this.CurrentPanel.Controls.Add(this.DisplayNameBox);
            this.CurrentPanel.Controls.Add(this.ObjectIdBox);
            this.CurrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentPanel.Location = new System.Drawing.Point(0, 385);
            this.CurrentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.CurrentPanel.Name = "CurrentPanel";
            this.CurrentPanel.Size = new System.Drawing.Size(1384, 315);
            this.CurrentPanel.TabIndex = 2;
            // 
            // AvailableUntilBox
            // 
            this.AvailableUntilBox.BoxFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableUntilBox.DateAndTime = new System.DateTime(2020, 8, 14, 11, 37, 17, 973);
            this.AvailableUntilBox.Header = "Available Until (GMT)";
            this.AvailableUntilBox.Location = new System.Drawing.Point(223, 107);
            this.AvailableUntilBox.Name = "AvailableUntilBox";
            this.AvailableUntilBox.Size = new System.Drawing.Size(212, 46);
            this.AvailableUntilBox.TabIndex = 9;
            this.AvailableUntilBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableUntilBox.OnValueChanged += new ServiceConfig.View.NamedDateTime.ValueChangedHandler(this.AvailableUntilBox_OnValueChanged);
            // 
            // AvailableFromBox
            // 
            this.AvailableFromBox.BoxFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableFromBox.DateAndTime = new System.DateTime(2020, 8, 14, 11, 37, 17, 978);
            this.AvailableFromBox.Header = "Available From (GTM)";
            this.AvailableFromBox.Location = new System.Drawing.Point(3, 107);
            this.AvailableFromBox.Name = "AvailableFromBox";
            this.AvailableFromBox.Size = new System.Drawing.Size(212, 46);
            this.AvailableFromBox.TabIndex = 8;
            this.AvailableFromBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableFromBox.OnValueChanged += new ServiceConfig.View.NamedDateTime.ValueChangedHandler(this.AvailableFromBox_OnValueChanged);
            // 
            // TaskPanel
            // 
            this.TaskPanel.Controls.Add(this.TaskDataGridView);
            this.TaskPanel.Controls.Add(this.TaskAddBtn);
            this.TaskPanel.Controls.Add(this.TaskDownBtn);
            this.TaskPanel.Controls.Add(this.TaskUpBtn);
            this.TaskPanel.Controls.Add(this.TasksHeader);
            this.TaskPanel.Location = new System.Drawing.Point(631, 3);
            this.TaskPanel.Margin = new System.Windows.Forms.Padding(0);
            this.TaskPanel.Name = "TaskPanel";
            this.TaskPanel.Size = new System.Drawing.Size(350, 312);
            this.TaskPanel.TabIndex = 0;
            // 
            // TaskDataGridView
            // 
            this.TaskDataGridView.AllowUserToAddRows = false;
            this.TaskDataGridView.AllowUserToDeleteRows = false;
            this.TaskDataGridView.AllowUserToResizeColumns = false;
            this.TaskDataGridView.AllowUserToResizeRows = false;
            this.TaskDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.TaskDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TaskDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 11.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Orange;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.TaskDataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.TaskDataGridView.DoNotDeselectOnClick = true;
            this.TaskDataGridView.GridColor = System.Drawing.SystemColors.ControlText;
            this.TaskDataGridView.Location = new System.Drawing.Point(0, 38);
            this.TaskDataGridView.MultiSelect = false;
            this.TaskDataGridView.Name = "TaskDataGridView";
            this.TaskDataGridView.RowHeadersVisible = false;
            this.TaskDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.TaskDataGridView.Size = new System.Drawing.Size(347, 271);
            this.TaskDataGridView.TabIndex = 21;
            this.TaskDataGridView.OnEdit += new ServiceConfig.View.SelectionDataGridView.EditHandler(this.TaskDataGridView_OnEdit);
            this.TaskDataGridView.OnRemove += new ServiceConfig.View.SelectionDataGridView.RemoveHandler(this.TaskDataGridView_OnRemove);
            this.TaskDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.TaskDataGridView_CellValueChanged);
            this.TaskDataGridView.SelectionChanged += new System.EventHandler(this.TaskDataGridView_SelectionChanged);
            // 
            // TaskAddBtn
            // 
            this.TaskAddBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TaskAddBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TaskAddBtn.Image = global::ServiceConfig.Properties.Resources.icon_add;
            this.TaskAddBtn.Location = new System.Drawing.Point(325, 0);
            this.TaskAddBtn.Name = "TaskAddBtn";
            this.TaskAddBtn.Size = new System.Drawing.Size(24, 24);
            this.TaskAddBtn.TabIndex = 20;
            this.TaskAddBtn.UseVisualStyleBackColor = true;
            this.TaskAddBtn.Click += new System.EventHandler(this.TaskAddBtn_Click);
            // 
            // TaskDownBtn
            // 
            this.TaskDownBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TaskDownBtn.Image = global::ServiceConfig.Properties.Resources.icon_down_arrow;
            this.TaskDownBtn.Location = new System.Drawing.Point(295, 0);
            this.TaskDownBtn.Name = "TaskDownBtn";
            this.TaskDownBtn.Size = new System.Drawing.Size(24, 24);
            this.TaskDownBtn.TabIndex = 19;
            this.TaskDownBtn.UseVisualStyleBackColor = true;
            this.TaskDownBtn.Click += new System.EventHandler(this.TaskDownBtn_Click);
            // 
            // TaskUpBtn
            // 
            this.TaskUpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TaskUpBtn.Image = global::ServiceConfig.Properties.Resources.icon_up_arrow;
            this.TaskUpBtn.Location = new System.Drawing.Point(265, 0);
            this.TaskUpBtn.Name = "TaskUpBtn";
            this.TaskUpBtn.Size = new System.Drawing.Size(24, 24);
            this.TaskUpBtn.TabIndex = 18;
            this.TaskUpBtn.UseVisualStyleBackColor = true;
            this.TaskUpBtn.Click += new System.EventHandler(this.TaskUpBtn_Click);
            // 
            // TasksHeader
            // 
            this.TasksHeader.Header = "Tasks";
            this.TasksHeader.Location = new System.Drawing.Point(0, 0);
            this.TasksHeader.Name = "TasksHeader";
            this.TasksHeader.Size = new System.Drawing.Size(350, 32);
            this.TasksHeader.TabIndex = 5;
            // 
            // SubTaskPanel
            // 
            this.SubTaskPanel.Controls.Add(this.SubTaskDataGridView);
            this.SubTaskPanel.Controls.Add(this.SubTaskAddBtn);
            this.SubTaskPanel.Controls.Add(this.SubTaskDownBtn);
            this.SubTaskPanel.Controls.Add(this.SubTaskUpBtn);
            this.SubTaskPanel.Controls.Add(this.SubTasksHeader);
            this.SubTaskPanel.Location = new System.Drawing.Point(1030, 3);
            this.SubTaskPanel.Margin = new System.Windows.Forms.Padding(0);
            this.SubTaskPanel.Name = "SubTaskPanel";
            this.SubTaskPanel.Size = new System.Drawing.Size(350, 312);
            this.SubTaskPanel.TabIndex = 1;
            // 
            // SubTaskDataGridView
            // 
            this.SubTaskDataGridView.AllowUserToAddRows = false;
            this.SubTaskDataGridView.AllowUserToDeleteRows = false;
            this.SubTaskDataGridView.AllowUserToResizeColumns = false;
            this.SubTaskDataGridView.AllowUserToResizeRows = false;
            this.SubTaskDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.SubTaskDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SubTaskDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SubTaskDataGridView.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 11.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Orange;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SubTaskDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.SubTaskDataGridView.DoNotDeselectOnClick = true;
            this.SubTaskDataGridView.GridColor = System.Drawing.SystemColors.ControlText;
            this.SubTaskDataGridView.Location = new System.Drawing.Point(0, 38);
            this.SubTaskDataGridView.MultiSelect = false;
            this.SubTaskDataGridView.Name = "SubTaskDataGridView";
            this.SubTaskDataGridView.RowHeadersVisible = false;
            this.SubTaskDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SubTaskDataGridView.Size = new System.Drawing.Size(347, 271);
            this.SubTaskDataGridView.TabIndex = 24;
            this.SubTaskDataGridView.OnEdit += new ServiceConfig.View.SelectionDataGridView.EditHandler(this.SubTaskDataGridView_OnEdit);
            this.SubTaskDataGridView.OnRemove += new ServiceConfig.View.SelectionDataGridView.RemoveHandler(this.SubTaskDataGridView_OnRemove);
            this.SubTaskDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SubTaskDataGridView_CellValueChanged);
            this.SubTaskDataGridView.SelectionChanged += new System.EventHandler(this.SubTaskDataGridView_SelectionChanged);
            // 
            // SubTaskAddBtn
            // 
            this.SubTaskAddBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SubTaskAddBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SubTaskAddBtn.Image = global::ServiceConfig.Properties.Resources.icon_add;
            this.SubTaskAddBtn.Location = new System.Drawing.Point(325, 0);
            this.SubTaskAddBtn.Name = "SubTaskAddBtn";
            this.SubTaskAddBtn.Size = new System.Drawing.Size(24, 24);
            this.SubTaskAddBtn.TabIndex = 23;
            this.SubTaskAddBtn.UseVisualStyleBackColor = true;
            this.SubTaskAddBtn.Click += new System.EventHandler(this.SubTaskAddBtn_Click);
            // 
            // SubTaskDownBtn
            // 
            this.SubTaskDownBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SubTaskDownBtn.Image = global::ServiceConfig.Properties.Resources.icon_down_arrow;
            this.SubTaskDownBtn.Location = new System.Drawing.Point(295, 0);
            this.SubTaskDownBtn.Name = "SubTaskDownBtn";
            this.SubTaskDownBtn.Size = new System.Drawing.Size(24, 24);
            this.SubTaskDownBtn.TabIndex = 22;
            this.SubTaskDownBtn.UseVisualStyleBackColor = true;
            this.SubTaskDownBtn.Click += new System.EventHandler(this.SubTaskDownBtn_Click);
            // 
            // SubTaskUpBtn
            // 
            this.SubTaskUpBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SubTaskUpBtn.Image = global::ServiceConfig.Properties.Resources.icon_up_arrow;
            this.SubTaskUpBtn.Location = new System.Drawing.Point(265, 0);
            this.SubTaskUpBtn.Name = "SubTaskUpBtn";
            this.SubTaskUpBtn.Size = new System.Drawing.Size(24, 24);
            this.SubTaskUpBtn.TabIndex = 21;
            this.SubTaskUpBtn.UseVisualStyleBackColor = true;
            this.SubTaskUpBtn.Click += new System.EventHandler(this.SubTaskUpBtn_Click);
            // 
            // SubTasksHeader
            // 
            this.SubTasksHeader.Header = "Sub-Tasks";
            this.SubTasksHeader.Location = new System.Drawing.Point(0, 0);
            this.SubTasksHeader.Name = "SubTasksHeader";
            this.SubTasksHeader.Size = new System.Drawing.Size(350, 32);
            this.SubTasksHeader.TabIndex = 5;
            // 
            // LargeImage
            // 
            this.LargeImage.Header = "Large Image";
            this.LargeImage.Icon = ((System.Drawing.Image)(resources.GetObject("LargeImage.Icon")));
            this.LargeImage.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LargeImage.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.LargeImage.Location = new System.Drawing.Point(394, 178);
            this.LargeImage.Name = "LargeImage";
            this.LargeImage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.LargeImage.Size = new System.Drawing.Size(181, 134);
            this.LargeImage.TabIndex = 7;
            // 
            // CardImage
            // 
            this.CardImage.Header = "Card Image";
            this.CardImage.Icon = ((System.Drawing.Image)(resources.GetObject("CardImage.Icon")));
            this.CardImage.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CardImage.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.CardImage.Location = new System.Drawing.Point(439, 3);
            this.CardImage.Name = "CardImage";
            this.CardImage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.CardImage.Size = new System.Drawing.Size(136, 169);
            this.CardImage.TabIndex = 6;
            // 
            // DescriptionBox
            // 
            this.DescriptionBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.DescriptionBox.Header = "Description";
            this.DescriptionBox.IsPassword = false;
            this.DescriptionBox.Location = new System.Drawing.Point(3, 178);
            this.DescriptionBox.MaxChars = 1023;
            this.DescriptionBox.Multiline = true;
            this.DescriptionBox.Name = "DescriptionBox";
            this.DescriptionBox.Size = new System.Drawing.Size(385, 137);
            this.DescriptionBox.TabIndex = 5;
            this.DescriptionBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DescriptionBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.DescriptionBox_OnValueChanged);
            // 
            // DisplayNameBox
            // 
            this.DisplayNameBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.DisplayNameBox.Header = "Display Name";
            this.DisplayNameBox.IsPassword = false;
            this.DisplayNameBox.Location = new System.Drawing.Point(3, 55);
            this.DisplayNameBox.MaxChars = 127;
            this.DisplayNameBox.Multiline = false;
            this.DisplayNameBox.Name = "DisplayNameBox";
            this.DisplayNameBox.Size = new System.Drawing.Size(430, 46);
            this.DisplayNameBox.TabIndex = 2;
            this.DisplayNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DisplayNameBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.DisplayNameBox_OnValueChanged);
            // 
            // ObjectIdBox
            // 
            this.ObjectIdBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.ObjectIdBox.Header = "ObjectId";
            this.ObjectIdBox.IsPassword = false;
            this.ObjectIdBox.Location = new System.Drawing.Point(3, 3);
            this.ObjectIdBox.MaxChars = 32;
            this.ObjectIdBox.Multiline = false;
            this.ObjectIdBox.Name = "ObjectIdBox";
            this.ObjectIdBox.Size = new System.Drawing.Size(430, 46);
            this.ObjectIdBox.TabIndex = 1;
            this.ObjectIdBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ObjectIdBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.ObjectIdBox_OnValueChanged);
            // 
            // ActivityEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LayoutPanel);
            this.Name = "ActivityEditorView";
            this.Size = new System.Drawing.Size(1384, 700);
            this.LayoutPanel.ResumeLayout(false);
            this.CurrentPanel.ResumeLayout(false);
            this.TaskPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TaskDataGridView)).EndInit();
            this.SubTaskPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SubTaskDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private static string PS5IMAGE_COL = "Card Image";
        private static string PS5LARGE_COL = "Large Image";
        private static int PS5LARGE_IDX = ActivityColumns.PS5IMAGE_IDX + 1;
        private static string CATEGORY_COL = "Type";
        private static int CATEGORY_IDX = ActivityColumns.PS5IMAGE_IDX + 2;
        private static string SUBCAT_COL = "Sub Category";
        private static int SUBCAT_IDX = ActivityColumns.PS5IMAGE_IDX + 3;
        private static string AVAILABLE_COL = "Available by default";
        private static int AVAILABLE_IDX = ActivityColumns.PS5IMAGE_IDX + 4;
        private static string REQUIRED_COL = "Required for completion";
        private static int REQUIRED_IDX = ActivityColumns.PS5IMAGE_IDX + 5;
        private static string MP_COL = "Online Multiplayer";
        private static int MP_IDX = ActivityColumns.PS5IMAGE_IDX + 6;
        private static string TEAM_COL = "Is Team Activity";
        private static int TEAM_IDX = ActivityColumns.PS5IMAGE_IDX + 7;
        private static string NUMPLAYERS_COL = "Number of Players";
        private static int NUMPLAYERS_IDX = ActivityColumns.PS5IMAGE_IDX + 8;
        private static string TOTALPLAYERS_COL = "Number of Total Players";
        private static int TOTALPLAYERS_IDX = ActivityColumns.PS5IMAGE_IDX + 9;
    }
}
