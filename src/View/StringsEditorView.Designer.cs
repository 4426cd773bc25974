namespace ServiceConfig.View
{
    partial class StringsEditorView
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Strings = new System.Windows.Forms.DataGridView();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Strings)).BeginInit();
            this.SuspendLayout();
            // 
            // Strings
            // 
            this.Strings.AllowUserToAddRows = false;
            this.Strings.AllowUserToDeleteRows = false;
            this.Strings.AllowUserToResizeRows = false;
            this.Strings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Strings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.Strings.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.Strings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Strings.Location = new System.Drawing.Point(1, 41);
            this.Strings.Name = "Strings";
            this.Strings.RowHeadersVisible = false;
            this.Strings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.Strings.Size = new System.Drawing.Size(1880, 821);
            this.Strings.TabIndex = 0;
            this.Strings.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.Strings_CellBeginEdit);
            this.Strings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Strings_KeyDown);
            // 
            // CloseButton
            // 
            this.CloseButton.Image = global::ServiceConfig.Properties.Resources.icon_exit;
            this.CloseButton.Location = new System.Drawing.Point(48, 5);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(30, 30);
            this.CloseButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.CloseButton, "Close");
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SaveButton.Image = global::ServiceConfig.Properties.Resources.icon_save;
            this.SaveButton.Location = new System.Drawing.Point(12, 5);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(30, 30);
            this.SaveButton.TabIndex = 1;
            this.toolTip1.SetToolTip(this.SaveButton, "Save localizations");
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // StringsEditorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1900, 862);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.Strings);
            this.Name = "StringsEditorView";
            this.Text = "StringsEditorView";
            ((System.ComponentModel.ISupportInitialize)(this.Strings)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView Strings;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
