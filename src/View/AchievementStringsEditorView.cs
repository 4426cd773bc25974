/*
 * Presents a project's achievement strings in an editable grid, with one row per string and one
 * column per supported language, and writes the edits back into the project's achievements on
 * save. The constructor builds a read-only key column, then one column per language with English
 * read-only, then rows for each achievement's title and descriptions. SaveCB copies each row's
 * cells into that row's GameConfigString by locale code, reassigns the string to whichever
 * achievement field has the same key, and then raises OnSaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServiceConfig.Model;

namespace ServiceConfig.View
{
    public class AchievementStringsEditorView : Form
    {
        #region Events
        [Category("Data")]
        [Description("Achievements Saved")]
        public event ValueChangedHandler OnSaved;
        public delegate void ValueChangedHandler();
        #endregion

        #region Members
        private Project _project = null;
        private readonly string NAME_COL = "Name";
        /// <summary>
        /// Holds the languages in the same order as grid columns 1..n; AddRow fills cells by this
        /// position, while SaveCB reads them back by column name.
        /// </summary>
        private List<Language> _locales = new List<Language>();

        private IContainer components = null;
        private DataGridView AchievementStrings;
        private Button SaveButton;
        private Button CloseButton;
        private ToolTip toolTip1;
        #endregion

        public AchievementStringsEditorView(Project project)
        {
            InitializeComponent();
            _project = project;

            AddTextColumn(NAME_COL, true);

            foreach (Language lang in project.SupportedLanguages)
            {
                // The en-US column is read-only, so on save its text goes back exactly as loaded.
                AddTextColumn(lang.ToString(), lang.Code == "en-US");
                _locales.Add(lang);
            }

            foreach (Achievement ach in project.Achievements)
            {  
                AddRow(ach.Title);
                // A platinum achievement gets only a title row unless IsForSocialClub returns
                // true; its descriptions then never reach the grid and SaveCB leaves them
                // untouched.
                if (ach.TrophyGrade != eTrophyGrade.Platinum || ach.IsForSocialClub())
                {
                    AddRow(ach.LockedDescription);
                    AddRow(ach.UnlockedDescription);
                }
            }

            this.AchievementStrings.AutoGenerateColumns = false;

            this.AchievementStrings.DoubleBuffered(true);
            AchievementStrings.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Overrides the FullRowSelect set in InitializeComponent, which runs first in this
            // constructor.
            AchievementStrings.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        /// <summary>
        /// Read-only columns get a fixed 200 width with autosizing off, so the grid's Fill mode
        /// cannot squeeze them; editable columns start at 100 and share the rest.
        /// </summary>
        private DataGridViewTextBoxColumn AddTextColumn(string name, bool readOnly)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.ReadOnly = readOnly;
            if (readOnly)
            {
                col.Width = 200;
                col.MinimumWidth = 200;
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            }
            else
            {
                col.Width = 100;
            }
            this.AchievementStrings.Columns.Add(col);

            Padding padding = new Padding(4);
            col.DefaultCellStyle.Padding = padding;

            return col;
        }

        private void AddRow(GameConfigString gcfs)
        {
            ServiceConfigStringGridViewRow row = new ServiceConfigStringGridViewRow();

            row.CreateCells(this.AchievementStrings);

            row.GameConfigString = gcfs;

            row.Height = 28;
            row.Cells[0].Value = gcfs.Key;
            int i = 1;
            foreach (Language lang in _locales)
            {
                // Linear search for the localization matching this column's locale; if none
                // matches, the cell stays null and is saved as an empty string.
                for (int j = 0; j < gcfs.Localizations.Count; ++j)
                {
                    if (gcfs.Localizations[j].Locale == lang.Code)
                    {
                        row.Cells[i].Value = gcfs.Localizations[j].Text;
                        break;
                    }
                }

                ++i;
            }

            this.AchievementStrings.Rows.Add(row);
        }

        /// <summary>
        /// Turns null cell values into String.Empty, so a language with no text is stored as ""
        /// rather than skipped.
        /// </summary>
        private string GetString(object c)
        {
            if (c != null)
                return c.ToString();
            return String.Empty;
        }

        private void SaveCB()
        {
            foreach (ServiceConfigStringGridViewRow row in this.AchievementStrings.Rows)
            {
                GameConfigString gcfs = row.GameConfigString;
                foreach (Language lang in _locales)
                {
                    gcfs[lang.Code] = GetString(row.Cells[lang.ToString()].Value);
                }

                foreach (Achievement ach in _project.Achievements)
                {
                    // Runs for every achievement on every row, so FriendlyName follows whichever
                    // title was assigned in earlier rows.
                    ach.FriendlyName = ach.Title[Global.ENGLISH];
                    // An achievement field is replaced only when its current key equals the row's
                    // key; a row whose key matches no achievement changes nothing.
                    if(gcfs.Key == ach.Title.Key)
                    {
                        ach.Title = gcfs;
                    }
                    else if (gcfs.Key == ach.UnlockedDescription.Key)
                    {
                        ach.UnlockedDescription = gcfs;
                    }
                    else if (gcfs.Key == ach.LockedDescription.Key)
                    {
                        ach.LockedDescription = gcfs;
                    }                    
                }
            }

            // Checked for null so saving with no subscribers does not throw.
            if (this.OnSaved != null)
            {
                this.OnSaved();
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveCB();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void AchievementStrings_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The column being edited widens to 300 and every other column is set to 100, or to
            // its minimum width, as .NET raises it to (Mono throws instead).
            int sizeNo = 100;
            int sizeYes = 300;
            foreach (DataGridViewColumn c in this.AchievementStrings.Columns)
            {
                if (c.Index == e.ColumnIndex)
                {
                    c.Width = sizeYes;
                }
                else
                {
                    c.Width = Math.Max(sizeNo, c.MinimumWidth);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base form cleans up
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also wires CellBeginEdit and both button clicks, so renaming those
        /// handlers must be done here too.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AchievementStrings = new DataGridView();
            this.CloseButton = new Button();
            this.SaveButton = new Button();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)(this.AchievementStrings)).BeginInit();
            this.SuspendLayout();
            // 
            // AchievementStrings
            // 
            this.AchievementStrings.AllowUserToAddRows = false;
            this.AchievementStrings.AllowUserToDeleteRows = false;
            this.AchievementStrings.AllowUserToResizeRows = false;
            this.AchievementStrings.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.AchievementStrings.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.AchievementStrings.BackgroundColor = SystemColors.ControlLightLight;
            this.AchievementStrings.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.AchievementStrings.EditMode = DataGridViewEditMode.EditOnEnter;
            this.AchievementStrings.Location = new Point(1, 41);
            this.AchievementStrings.Name = "AchievementStrings";
            this.AchievementStrings.RowHeadersVisible = false;
            this.AchievementStrings.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.AchievementStrings.Size = new Size(1880, 821);
            this.AchievementStrings.TabIndex = 0;
            this.AchievementStrings.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.AchievementStrings_CellBeginEdit);
            // 
            // CloseButton
            // 
            this.CloseButton.Image = global::ServiceConfig.Properties.Resources.icon_exit;
            this.CloseButton.Location = new Point(48, 5);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(30, 30);
            this.CloseButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.CloseButton, "Close");
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.ForeColor = SystemColors.ControlText;
            this.SaveButton.Image = global::ServiceConfig.Properties.Resources.icon_save;
            this.SaveButton.Location = new Point(12, 5);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new Size(30, 30);
            this.SaveButton.TabIndex = 1;
            this.toolTip1.SetToolTip(this.SaveButton, "Save localizations");
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new EventHandler(this.SaveButton_Click);
            // 
            // AchievementStringsEditorView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1900, 862);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.AchievementStrings);
            this.Name = "AchievementStringsEditorView";
            this.Text = "AchievementStringsEditorView";
            ((ISupportInitialize)(this.AchievementStrings)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
