namespace ServiceConfig.View
{
    partial class PresenceListItem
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
            this.NameString = new System.Windows.Forms.Label();
            this.PresenceTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.EditBtn = new System.Windows.Forms.PictureBox();
            this.RemoveBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.EditBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RemoveBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // NameString
            // 
            this.NameString.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameString.Location = new System.Drawing.Point(3, 5);
            this.NameString.Name = "NameString";
            this.NameString.Size = new System.Drawing.Size(203, 18);
            this.NameString.TabIndex = 2;
            this.NameString.Text = "TextTextTextText";
            this.NameString.Click += new System.EventHandler(this.NameString_Click);
            // 
            // PresenceTooltip
            // 
            this.PresenceTooltip.AutomaticDelay = 0;
            this.PresenceTooltip.AutoPopDelay = 32766;
            this.PresenceTooltip.InitialDelay = 0;
            this.PresenceTooltip.ReshowDelay = 0;
            this.PresenceTooltip.UseAnimation = false;
            this.PresenceTooltip.UseFading = false;
            // 
            // EditBtn
            // 
            this.EditBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditBtn.Image = global::ServiceConfig.Properties.Resources.icon_pencil;
            this.EditBtn.Location = new System.Drawing.Point(259, 6);
            this.EditBtn.Name = "EditBtn";
            this.EditBtn.Size = new System.Drawing.Size(16, 16);
            this.EditBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.EditBtn.TabIndex = 1;
            this.EditBtn.TabStop = false;
            this.EditBtn.Click += new System.EventHandler(this.EditBtn_Click);
            this.EditBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EditBtn_MouseMove);
            // 
            // RemoveBtn
            // 
            this.RemoveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RemoveBtn.Image = global::ServiceConfig.Properties.Resources.icon_remove;
            this.RemoveBtn.Location = new System.Drawing.Point(235, 5);
            this.RemoveBtn.Name = "RemoveBtn";
            this.RemoveBtn.Size = new System.Drawing.Size(18, 18);
            this.RemoveBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.RemoveBtn.TabIndex = 0;
            this.RemoveBtn.TabStop = false;
            this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
            this.RemoveBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RemoveBtn_MouseMove);
            // 
            // PresenceListItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.NameString);
            this.Controls.Add(this.EditBtn);
            this.Controls.Add(this.RemoveBtn);
            this.Name = "PresenceListItem";
            this.Size = new System.Drawing.Size(287, 30);
            this.PresenceTooltip.SetToolTip(this, "Test");
            this.MouseEnter += new System.EventHandler(this.PresenceListItem_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.PresenceListItem_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.EditBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RemoveBtn)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PictureBox RemoveBtn;
        private System.Windows.Forms.PictureBox EditBtn;
        private System.Windows.Forms.Label NameString;
        private System.Windows.Forms.ToolTip PresenceTooltip;
    }
}
