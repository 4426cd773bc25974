using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View.Editor.Activities
{
    partial class ActivityActorEditorView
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
            this.ActivityActorTableLayout = new ServiceConfig.View.FasterTableLayoutPanel();
            this.Table = new ServiceConfig.View.NamedDataGridView();
            this.CurrentHeader = new ServiceConfig.View.NamedHeader();
            this.CurrentPanel = new System.Windows.Forms.Panel();
            this.ActorImage = new ServiceConfig.View.NamedIcon();
            this.DisplayNameBox = new ServiceConfig.View.NamedTextBox();
            this.ObjectIdBox = new ServiceConfig.View.NamedTextBox();
            this.ActivityActorTableLayout.SuspendLayout();
            this.CurrentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ActivityActorTableLayout
            // 
            this.ActivityActorTableLayout.ColumnCount = 1;
            this.ActivityActorTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivityActorTableLayout.Controls.Add(this.Table, 0, 0);
            this.ActivityActorTableLayout.Controls.Add(this.CurrentHeader, 0, 1);
            this.ActivityActorTableLayout.Controls.Add(this.CurrentPanel, 0, 2);
            this.ActivityActorTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActivityActorTableLayout.Location = new System.Drawing.Point(0, 0);
            this.ActivityActorTableLayout.Name = "ActivityActorTableLayout";
            this.ActivityActorTableLayout.RowCount = 3;
            this.ActivityActorTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivityActorTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.ActivityActorTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 270F));
            this.ActivityActorTableLayout.Size = new System.Drawing.Size(1120, 611);
            this.ActivityActorTableLayout.TabIndex = 0;
            // 
            // Table
            // 
            this.Table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Table.Header = "Actors";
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
            this.CurrentHeader.Header = "Current Actor";
            this.CurrentHeader.Location = new System.Drawing.Point(3, 309);
            this.CurrentHeader.Name = "CurrentHeader";
            this.CurrentHeader.Size = new System.Drawing.Size(1114, 29);
            this.CurrentHeader.TabIndex = 1;
            // 
            // CurrentPanel
            // 
            this.CurrentPanel.Controls.Add(this.ActorImage);
            this.CurrentPanel.Controls.Add(this.DisplayNameBox);
            this.CurrentPanel.Controls.Add(this.ObjectIdBox);
            this.CurrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentPanel.Location = new System.Drawing.Point(0, 341);
            this.CurrentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.CurrentPanel.Name = "CurrentPanel";
            this.CurrentPanel.Size = new System.Drawing.Size(1120, 270);
            this.CurrentPanel.TabIndex = 2;
            // 
            // ActorImage
            // 
            this.ActorImage.Header = "Actor Image (512x512) Optional";
            this.ActorImage.Icon = null;
            this.ActorImage.IconBorder = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ActorImage.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ActorImage.Location = new System.Drawing.Point(546, 4);
            this.ActorImage.Name = "ActorImage";
            this.ActorImage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.ActorImage.Size = new System.Drawing.Size(240, 260);
            this.ActorImage.TabIndex = 2;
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
            this.DisplayNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold);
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
            this.ObjectIdBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold);
            this.ObjectIdBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.ObjectIdBox_OnValueChanged);
            // 
            // ActivityActorEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ActivityActorTableLayout);
            this.Name = "ActivityActorEditorView";
            this.Size = new System.Drawing.Size(1120, 611);
            this.ActivityActorTableLayout.ResumeLayout(false);
            this.CurrentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ServiceConfig.View.FasterTableLayoutPanel ActivityActorTableLayout;
        private ServiceConfig.View.NamedDataGridView Table;
        private ServiceConfig.View.NamedHeader CurrentHeader;
        private System.Windows.Forms.Panel CurrentPanel;
        private ServiceConfig.View.NamedIcon ActorImage;
        private ServiceConfig.View.NamedTextBox DisplayNameBox;
        private ServiceConfig.View.NamedTextBox ObjectIdBox;
    }
}
