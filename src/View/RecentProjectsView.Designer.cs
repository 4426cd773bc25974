using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    partial class RecentProjectsView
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
            this.RecentProjects = new System.Windows.Forms.FlowLayoutPanel();
            this.NoProjectsLabel = new System.Windows.Forms.Label();
            this.RecentProjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // RecentProjects
            // 
            this.RecentProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RecentProjects.Controls.Add(this.NoProjectsLabel);
            this.RecentProjects.Location = new System.Drawing.Point(0, 0);
            this.RecentProjects.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.RecentProjects.Name = "RecentProjects";
            this.RecentProjects.Padding = new System.Windows.Forms.Padding(4);
            this.RecentProjects.Size = new System.Drawing.Size(879, 452);
            this.RecentProjects.TabIndex = 0;
            // 
            // NoProjectsLabel
            // 
            this.NoProjectsLabel.Font = new System.Drawing.Font("Calibri", 12F);
            this.NoProjectsLabel.Location = new System.Drawing.Point(8, 4);
            this.NoProjectsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.NoProjectsLabel.Name = "NoProjectsLabel";
            this.NoProjectsLabel.Size = new System.Drawing.Size(333, 37);
            this.NoProjectsLabel.TabIndex = 0;
            this.NoProjectsLabel.Text = "No recent projects could be found.";
            this.NoProjectsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RecentProjectsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.RecentProjects);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "RecentProjectsView";
            this.Size = new System.Drawing.Size(879, 452);
            this.RecentProjects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private FlowLayoutPanel RecentProjects;
        private Label NoProjectsLabel;

    }
}
