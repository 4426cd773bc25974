/*
 * A form that edits localized strings in a grid, with a read-only Name column followed by one
 * column per project language, the en-US column also read-only. Callers add each string with
 * AddString after construction, and every row keeps the GameConfigString it came from. Saving
 * writes every language cell of every row back into that object by locale code, then raises
 * OnSaved. _locales keeps the language columns' order: AddRow fills cells by position, while
 * SaveCB finds them by column name. Starting an edit widens that column, and Ctrl+V pastes tab-
 * and line-separated clipboard text into editable cells from the current cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Model;
using ServiceConfig;
using ServiceConfig.Controller;

namespace ServiceConfig.View
{
    public partial class StringsEditorView : Form
    {
        /// <summary>
        /// The first column, holding each string's key; AddRow writes the key to cell 0, so this
        /// column must be added before any language column.
        /// </summary>
        private string NAME_COL = "Name";
        /// <summary>
        /// Languages in the order their columns were added, so entry i matches grid column i + 1.
        /// </summary>
        private List<Language> _locales = new List<Language>();

        #region Delegates
        public delegate void ValueChangedHandler();
        #endregion
        
        #region Events
        [Category("Data")]
        [Description("Strings Saved")]
        public event ValueChangedHandler OnSaved;
        #endregion

        public StringsEditorView(Project project)
        {
            InitializeComponent();
            // Setup must follow InitializeComponent because it adds columns to the grid that call
            // creates.
            Setup(project);
        }

        /// <summary>
        /// Rows take their cells from the columns Setup built from the constructor's project, so
        /// strings can be added only after construction.
        /// </summary>
        public void AddString(GameConfigString gcfs)
        {
            AddRow(gcfs);
        }

        private void Setup(Project project)
        {
            DoubleBuffered = true;
            AddTextColumn(NAME_COL, true);

            foreach (var l in project.SupportedLanguages)
            {
                // The column name is the language's ToString, which SaveCB uses to find the cell
                // again; only the en-US column is read-only, so its text can't be changed by
                // editing or pasting.
                AddTextColumn(l.ToString(), (l.Code == "en-US"));
                _locales.Add(l);
            }
            
            Strings.AutoGenerateColumns = false;
            Strings.DoubleBuffered(true);
            Strings.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Strings.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        /// <summary>
        /// Read-only columns get a fixed width of 200 with AutoSizeMode None, so the grid's Fill
        /// sizing never shrinks them; editable columns start at 100 and keep the grid's Fill
        /// sizing.
        /// </summary>
        private DataGridViewTextBoxColumn AddTextColumn(string name, bool readOnly)
        {
            DataGridViewTextBoxColumn newColumn = new DataGridViewTextBoxColumn();
            newColumn.Name = name;
            newColumn.ReadOnly = readOnly;
            if(readOnly)
            {
                newColumn.Width = 200;
                newColumn.MinimumWidth = 200;
                newColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            }
            else
            {
                newColumn.Width = 100;
            }
            Strings.Columns.Add(newColumn);
            var paddingAll = new Padding(4);
            newColumn.DefaultCellStyle.Padding = paddingAll;
            return newColumn;
        }

        private void AddRow(GameConfigString gcfs)
        {
            // The row type carries the source GameConfigString for SaveCB, and CreateCells must
            // run before Cells is used so the row has one cell per grid column.
            ServiceConfigStringGridViewRow row = new ServiceConfigStringGridViewRow();
            row.CreateCells(Strings);
            row.GameConfigString = gcfs;
            row.Height = 28;
            row.Cells[0].Value = gcfs.Key;
            // Starts at 1 because column 0 is Name. For each language the first localization whose
            // Locale matches fills the cell; with locales en-US and fr-FR but only a fr-FR
            // localization, cell 1 stays null and cell 2 gets the French text.
            int t_Index = 1;
            foreach (var l in _locales)
            {
                for (int i = 0; i < gcfs.Localizations.Count; i++)
                {

                    if(gcfs.Localizations[i].Locale == l.Code)
                    {
                        
                        row.Cells[t_Index].Value = gcfs.Localizations[i].Text;
                        break;
                    }
                }
                // Advances even when nothing matched, so later languages stay in their own
                // columns.
                t_Index++;
            }

            Strings.Rows.Add(row);
        }

        /// <summary>
        /// A null cell value, as left by AddRow for a missing localization, becomes an empty
        /// string.
        /// </summary>
        string GetString(object c)
        {
            if(c != null)
            {
                return c.ToString();
            }
            return string.Empty;
        }

        private void SaveCB()
        {
            foreach(ServiceConfigStringGridViewRow r in Strings.Rows)
            {
                var g = r.GameConfigString;

                foreach(var s in _locales)
                {
                    // Every language is written back, the read-only en-US column included, and an
                    // empty cell stores an empty string.
                    g[s.Code] = GetString(r.Cells[s.ToString()].Value);
                }                            
            }
            
            if(OnSaved != null)
            {
                OnSaved();
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveCB();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {            
            // Closes without saving; edits not saved with SaveButton are not written back.
            this.Close();
        }

        /// <summary>
        /// Widens the column being edited to 300 and sets every other column to 100, or to its
        /// minimum width (Name keeps 200), as .NET raises it to; Mono throws below the minimum.
        /// </summary>
        private void Strings_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            int SMALL_WIDTH = 100;
            int BIG_WIDTH = 300;

            // Runs at every edit start, so the previously widened column shrinks back when another
            // cell is edited.
            foreach (DataGridViewColumn c in Strings.Columns)
            {
                if(c.Index == e.ColumnIndex)
                {
                    c.Width = BIG_WIDTH;
                }
                else
                {
                    c.Width = Math.Max(SMALL_WIDTH, c.MinimumWidth);
                }
            }
        }

        private void Strings_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                PasteClipboard();
            }
        }

        private void PasteClipboard()
        {
            // Without a current cell there is no position to paste at.
            if (Strings.CurrentCell == null)
            {
                return;
            }
            int startRow = Strings.CurrentCell.RowIndex;
            int startColumn = Strings.CurrentCell.ColumnIndex;

            // Normalises line breaks first so a CRLF clipboard does not leave a trailing carriage
            // return on each value; the text's closing line breaks end it, so they make no row.
            string[] pastedRows = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            // Lines beyond the grid's last row are dropped: with 10 rows, a paste starting at row
            // 8 and holding 5 lines fills only rows 8 and 9.
            int iRowCnt = Math.Min(Strings.RowCount - startRow, pastedRows.Length); 

            for (int i = 0; i < iRowCnt; i++)
            {
                string[] pastedValues = pastedRows[i].Split('\t');

                // Extra tab-separated values beyond the last column are dropped, and read-only
                // cells (Name, en-US) keep their text.
                int iColumnCnt = Math.Min(Strings.ColumnCount - startColumn, pastedValues.Length);

                for (int j = 0; j < iColumnCnt; j++)
                {
                    if (!Strings[startColumn + j, startRow + i].ReadOnly)
                    {
                        // Cells take the raw pasted text, and Name and en-US cells are skipped as
                        // read-only.
                        Strings[startColumn + j, startRow + i].Value = pastedValues[j];
                    }
                }
            }
        }
    }
}
