namespace ServiceConfig.View
{
    partial class NewSetMemberForm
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.AddMemberBtn = new ServiceConfig.View.ConfigButton();
            this.MemberNameBox = new ServiceConfig.View.NamedTextBox();
            this.DisplayNameBox = new ServiceConfig.View.NamedTextBox();
            this.LanguageBox = new ServiceConfig.View.NamedDropdownBox();
            this.SuspendLayout();
            // 
            // AddMemberBtn
            // 
            this.AddMemberBtn.Active = false;
            this.AddMemberBtn.BackColor = System.Drawing.Color.Transparent;
            this.AddMemberBtn.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.AddMemberBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddMemberBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AddMemberBtn.ForeColor = System.Drawing.Color.Black;
            this.AddMemberBtn.Location = new System.Drawing.Point(234, 131);
            this.AddMemberBtn.Margin = new System.Windows.Forms.Padding(2);
            this.AddMemberBtn.MinimumSize = new System.Drawing.Size(100, 32);
            this.AddMemberBtn.Name = "AddMemberBtn";
            this.AddMemberBtn.Padding = new System.Windows.Forms.Padding(2);
            this.AddMemberBtn.Size = new System.Drawing.Size(100, 32);
            this.AddMemberBtn.TabIndex = 3;
            this.AddMemberBtn.Text = "Add Member";
            this.AddMemberBtn.UseVisualStyleBackColor = false;
            this.AddMemberBtn.Click += new System.EventHandler(this.AddMemberBtn_Click);
            // 
            // MemberNameBox
            // 
            this.MemberNameBox.BoxFont = new System.Drawing.Font("Calibri", 9.25F);
            this.MemberNameBox.Header = "Member Name";
            this.MemberNameBox.Location = new System.Drawing.Point(11, 11);
            this.MemberNameBox.Multiline = false;
            this.MemberNameBox.Name = "MemberNameBox";
            this.MemberNameBox.Size = new System.Drawing.Size(323, 54);
            this.MemberNameBox.TabIndex = 0;
            this.MemberNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // DisplayNameBox
            // 
            this.DisplayNameBox.BoxFont = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DisplayNameBox.Header = "Display Name";
            this.DisplayNameBox.Location = new System.Drawing.Point(12, 61);
            this.DisplayNameBox.Multiline = false;
            this.DisplayNameBox.Name = "DisplayNameBox";
            this.DisplayNameBox.Size = new System.Drawing.Size(323, 48);
            this.DisplayNameBox.TabIndex = 1;
            this.DisplayNameBox.TitleFont = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DisplayNameBox.OnValueChanged += new ServiceConfig.View.NamedTextBox.ValueChangedHandler(this.DisplayNameBox_OnValueChanged);
            // 
            // LanguageBox
            // 
            this.LanguageBox.Header = "Language";
            this.LanguageBox.Location = new System.Drawing.Point(12, 114);
            this.LanguageBox.Name = "LanguageBox";
            this.LanguageBox.SelectedIndex = -1;
            this.LanguageBox.Size = new System.Drawing.Size(203, 49);
            this.LanguageBox.TabIndex = 2;
            this.LanguageBox.OnValueChanged += new ServiceConfig.View.NamedDropdownBox.ValueChangedHandler(this.LanguageBox_OnValueChanged);
            // 
            // NewSetMemberForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 174);
            this.Controls.Add(this.LanguageBox);
            this.Controls.Add(this.DisplayNameBox);
            this.Controls.Add(this.AddMemberBtn);
            this.Controls.Add(this.MemberNameBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "NewSetMemberForm";
            this.Text = "Add New Member";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewSetMemberForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        private ConfigButton AddMemberBtn;
        private NamedTextBox MemberNameBox;
        private NamedTextBox DisplayNameBox;
        private NamedDropdownBox LanguageBox;
    }
}
