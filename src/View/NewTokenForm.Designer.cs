namespace ServiceConfig.View
{
    partial class NewTokenForm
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
            this.TokenList = new ServiceConfig.View.NamedDropdownBox();
            this.AddSetBtn = new ServiceConfig.View.ConfigButton();
            this.SuspendLayout();
            // 
            // TokenList
            // 
            this.TokenList.Header = "Select a Token";
            this.TokenList.Location = new System.Drawing.Point(12, 12);
            this.TokenList.Name = "TokenList";
            this.TokenList.SelectedIndex = -1;
            this.TokenList.Size = new System.Drawing.Size(281, 49);
            this.TokenList.TabIndex = 1;
            this.TokenList.OnValueChanged += new ServiceConfig.View.NamedDropdownBox.ValueChangedHandler(this.TokenList_OnValueChanged);
            // 
            // AddSetBtn
            // 
            this.AddSetBtn.Active = false;
            this.AddSetBtn.BackColor = System.Drawing.Color.Transparent;
            this.AddSetBtn.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.AddSetBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddSetBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AddSetBtn.ForeColor = System.Drawing.Color.Black;
            this.AddSetBtn.Location = new System.Drawing.Point(193, 66);
            this.AddSetBtn.Margin = new System.Windows.Forms.Padding(2);
            this.AddSetBtn.MinimumSize = new System.Drawing.Size(100, 32);
            this.AddSetBtn.Name = "AddSetBtn";
            this.AddSetBtn.Padding = new System.Windows.Forms.Padding(2);
            this.AddSetBtn.Size = new System.Drawing.Size(100, 32);
            this.AddSetBtn.TabIndex = 2;
            this.AddSetBtn.Text = "Add Token";
            this.AddSetBtn.UseVisualStyleBackColor = false;
            this.AddSetBtn.Click += new System.EventHandler(this.AddSetBtn_Click);
            // 
            // NewTokenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 111);
            this.Controls.Add(this.AddSetBtn);
            this.Controls.Add(this.TokenList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NewTokenForm";
            this.Text = "Add New Token";
            this.ResumeLayout(false);

        }
        #endregion

        private NamedDropdownBox TokenList;
        private ConfigButton AddSetBtn;
    }
}
