/*
 * Lists and edits a project's hero stats, each a keyed, localized GameConfigString, in a grid with
 * a detail panel for the selected row. SetupProject fills the grid from Project.HeroStats and puts
 * each string in a GameConfigStringGridViewRow, so every row carries the object it shows. Edits in
 * the id and text boxes go through _selectedRow into that row's Data and its cells, then raise
 * OnValueChanged. GetHeroStats reads the strings back in grid order. Localization editing opens a
 * StringsEditorView and disables this view until that form closes, when the project is loaded
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Grid row that carries the GameConfigString it displays; the foreach loops below cast every
    /// row in Table to this type.
    /// </summary>
    public class GameConfigStringGridViewRow : DataGridViewRow
    {
        public GameConfigString Data;
    }

    /// <summary>
    /// The same row as the strings editors name it.
    /// </summary>
    public class ServiceConfigStringGridViewRow : GameConfigStringGridViewRow
    {
        /// <summary>
        /// Alias over Data: reading or setting it reads or sets the same field.
        /// </summary>
        public GameConfigString GameConfigString
        {
            get { return Data; }
            set { Data = value; }
        }
    }

    public partial class HeroStatsEditorView : UserControl
    {
        public Project Project;
        /// <summary>
        /// Table_OnValidate checks every localization against this cap; a text of exactly 40
        /// characters passes.
        /// </summary>
        private const int HERO_STAT_TEXT_MAX_LEN = 40;
        /// <summary>
        /// Table_OnValidate rejects a grid with fewer rows than this.
        /// </summary>
        private const int HERO_STAT_MIN_STATS = 3;
        /// <summary>
        /// The constructor adds columns in the order ID_COL, TEXT_COL, so ID_IDX and TEXT_IDX must
        /// keep matching that order.
        /// </summary>
        private string ID_COL = "Object Id";
        private string TEXT_COL = "Display Text";

        private int ID_IDX = 0;
        private int TEXT_IDX = 1;
        /// <summary>
        /// The open localization editor, or null; while it is non-null, editing in this view is
        /// disabled.
        /// </summary>
        private StringsEditorView _stringsEditor = null;
        /// <summary>
        /// Row whose Data the detail boxes write to; it is null while no row is selected and while
        /// UpdateSelectionUi fills the boxes.
        /// </summary>
        private GameConfigStringGridViewRow _selectedRow = null;            
        
        #region EVENTS
        
        [CategoryAttribute("Data"), DescriptionAttribute("Value Changed")]
        public event ValueChangedHandler OnValueChanged;
        public delegate void ValueChangedHandler();

        [CategoryAttribute("Data"), DescriptionAttribute("Save Requested")]
        public event SaveRequestHandler OnSaveRequested;
        public delegate void SaveRequestHandler();

        #endregion
        
        #region INIT, UI
        /// <summary>
        /// Columns are added after InitializeComponent, once Table exists; with sorting off, row
        /// order changes only through move up and down, and GetHeroStats returns that order.
        /// </summary>
        public HeroStatsEditorView()
        {
            InitializeComponent();
            Table.DataGrid.AddTextColumn(ID_COL, true);
            Table.DataGrid.AddTextColumn(TEXT_COL, true);
            Table.DataGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Table.DataGrid.Columns[ID_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.Columns[TEXT_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            foreach (DataGridViewColumn column in Table.DataGrid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        
        /// <summary>
        /// Table.SetupProject runs before the null check, so the table is set up even for a null
        /// project; if no row ends up selected, UpdateSelectionUi hides the header and panel.
        /// </summary>
        public void SetupProject(Project project)
        {
            Table.SetupProject(project);
            Project = project;
            if (Project == null || Project.HeroStats == null)
            {
                return;
            }
            foreach (GameConfigString gc in Project.HeroStats)
            {
                AddRow(gc);                
            }

            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                UpdateSelectionUi();
            }
        }
        
        /// <summary>
        /// Because rows hold their strings, additions, duplicates, moves, removals and key edits
        /// made in the grid all show up in the returned list.
        /// </summary>
        public List<GameConfigString> GetHeroStats()
        {
            List<GameConfigString> stats = new List<GameConfigString>();
            foreach (GameConfigStringGridViewRow row in Table.DataGrid.Rows)
            {
                GameConfigString gc = row.Data;
                stats.Add(gc);
            }
            return stats;
        }
        
        /// <summary>
        /// CreateCells builds one cell per grid column before they are filled; the text cell is
        /// rendered by SetGameConfigCell for the table's current language.
        /// </summary>
        private void AddRow(GameConfigString gc)
        {
            GameConfigStringGridViewRow row = new GameConfigStringGridViewRow();
            row.CreateCells(Table.DataGrid);
            row.Data = gc;
            row.Cells[ID_IDX].Value = gc.Key;
            Table.DataGrid.SetGameConfigCell(row.Cells[TEXT_IDX], gc, Table.LanguageCode);

            row.Height = 34;
            Table.DataGrid.Rows.Add(row);
        }
        
        /// <summary>
        /// The header and panel are shown only while some row is selected, and only the first
        /// selected row is used.
        /// </summary>
        private void UpdateSelectionUi()
        {
            CurrentHeader.Visible = Table.DataGrid.SelectedRows.Count > 0;
            CurrentPanel.Visible = Table.DataGrid.SelectedRows.Count > 0;

            if (Table.DataGrid.SelectedRows.Count == 0) {
                _selectedRow = null;
                return;
            }
                        
            // Cleared before SetSelectionUi sets the box texts, so that if this raises their
            // value-changed handlers, those return early instead of writing to a row.
            _selectedRow = null;           
            GameConfigStringGridViewRow selectedRow = Table.DataGrid.SelectedRows[0] as GameConfigStringGridViewRow;
            SetSelectionUi(selectedRow);
            _selectedRow = selectedRow;
        }
        
        /// <summary>
        /// A row that isn't a GameConfigStringGridViewRow arrives here as null and hides the panel.
        /// </summary>
        private void SetSelectionUi(GameConfigStringGridViewRow row)
        {
            if (row == null)
            {
                CurrentPanel.Visible = false;
                return;
            }

            CurrentPanel.Visible = true;
            string locale = Table.LanguageCode;
            // With an empty language code the panel is shown but the header and boxes keep their
            // previous values.
            if (locale != string.Empty)
            {
                // The header is the key, then " - ", then Table.Locale.
                CurrentHeader.Header = row.Data.Key + " - " + Table.Locale;
                HeroStatIdBox.Text = row.Data.Key;
                HeroStatTextBox.Text = row.Data[locale];
            }
        }
        
        private int GetNumRows()
        {
            return Table.DataGrid.Rows.Count;
        }
        
        private void EnableEditing()
        {
            HeroStatIdBox.Enabled = true;
            HeroStatTextBox.Enabled = true;
            CurrentPanel.Enabled = true;
            Table.DataGrid.Enabled = true;
        }
        
        /// <summary>
        /// Used while the localization editor is open; EnableEditing undoes it when that form
        /// closes.
        /// </summary>
        private void DisableEditing()
        {
            HeroStatIdBox.Enabled = false;
            HeroStatTextBox.Enabled = false;
            CurrentPanel.Enabled = false;
            Table.DataGrid.Enabled = false;
        }
        
        /// <summary>
        /// Raises OnValueChanged only when something has subscribed to it.
        /// </summary>
        private void GeneralValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged();
            }
        }
        #endregion
        
        #region CURRENT            
        private void HeroStatIdBox_OnValueChanged()
        {
            if (_selectedRow == null)
            {
                return;
            }            
            // An empty id is ignored, so the key and its cell keep the last non-empty value.
            if (HeroStatIdBox.Text.Length > 0)
            {
                _selectedRow.Cells[ID_IDX].Value = HeroStatIdBox.Text;
                _selectedRow.Data.Key = HeroStatIdBox.Text;
                GeneralValueChanged();                
            }
        }
        
        private void HeroStatTextBox_OnValueChanged()
        {
            if (_selectedRow == null)
            {
                return;
            }            
            // Writes the text for the current language, then redraws the text cell from Data;
            // unlike the id, empty text is accepted.
            _selectedRow.Data[Table.LanguageCode] = HeroStatTextBox.Text;
            Table.DataGrid.SetGameConfigCell(_selectedRow.Cells[TEXT_IDX], _selectedRow.Data, Table.LanguageCode);
            GeneralValueChanged();
        }
        #endregion
                
        #region TABLE
        /// <summary>
        /// Called after the localization editor saves: reports the change, then asks for a save.
        /// </summary>
        private void StringsEditor_OnSaved()
        {            
            GeneralValueChanged();
            if (OnSaveRequested != null)
            {
                OnSaveRequested();
            }
        }

        private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared so the next localization edit opens a new editor.
            _stringsEditor = null;
            EnableEditing();
            Global.IsInGameConfigMode = false;
            // The grid is loaded again with Global.IsInGameConfigMode false, and the flag is then
            // set to true rather than restored to its earlier value.
            SetupProject(Project);
            Global.IsInGameConfigMode = true;
            
            ParentForm.WindowState = FormWindowState.Normal;
            ParentForm.BringToFront();
        }

        private void Table_OnAdd(object sender, EventArgs e)
        {
            GameConfigString gc = new GameConfigString();
            // The label counts the rows before the add; with 4 rows it is "New hero stat 4".
            gc[Global.ENGLISH] = string.Format("New hero stat {0}", GetNumRows());
            gc.Key = GameConfigString.RandomKey("HERO_STAT_");
            LogController.Log("Adding new hero stat " + gc.Key);
            // The new string is added to the grid only, not to Project.HeroStats.
            AddRow(gc);
            GeneralValueChanged();
        }


        private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void Table_OnCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }


        private void Table_OnCellValueChanged(object sender, EventArgs e)
        {
        }

        private void Table_OnDuplicate(object sender, EventArgs e)
        {
            foreach (GameConfigStringGridViewRow row in Table.DataGrid.SelectedRows)
            {
                // Each selected row's Data is copied, and the copy gets a random key built from
                // the original key.
                GameConfigString gc = new GameConfigString(row.Data);
                gc.Key = GameConfigString.RandomKey(gc.Key);
                LogController.Log(string.Format("Duplicating {0}", row.Data.Key));
                AddRow(gc);
            }
            // After duplicating, the last row, the newest copy, is selected.
            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void Table_OnLanguageChanged(Language language)
        {
            string locale = Table.LanguageCode;
            // Each text cell is redrawn for the new language before the detail panel is refreshed.
            foreach (GameConfigStringGridViewRow row in Table.DataGrid.Rows)
            {
                var gc = row.Data;
                Table.DataGrid.SetGameConfigCell(row.Cells[TEXT_IDX], gc, locale);
            }
            
            // Global.IsInGameConfigMode is false while the panel refreshes and is then set back to
            // its earlier value.
            bool wasInGameConfigMode = Global.IsInGameConfigMode;            
            Global.IsInGameConfigMode = false;
            UpdateSelectionUi();
            Global.IsInGameConfigMode = wasInGameConfigMode;
        }
        
        private void Table_OnEditLocalizations(object sender, EventArgs e)
        {
            // If an editor is already open, it is brought to the front and this window is
            // minimized instead of opening a second one.
            if (_stringsEditor != null)
            {
                _stringsEditor.BringToFront();
                ParentForm.WindowState = FormWindowState.Minimized;
                return;
            }
            _stringsEditor = new StringsEditorView(Project);
            // The editor is filled from Project.HeroStats, not from the grid rows.
            foreach (GameConfigString gc in Project.HeroStats)
            {
                _stringsEditor.AddString(gc);                
            }
            _stringsEditor.Show();
            _stringsEditor.FormClosed += StringsEditor_OnFormClosed;
            _stringsEditor.OnSaved += StringsEditor_OnSaved;
            DisableEditing();
            ParentForm.WindowState = FormWindowState.Minimized;
        }
        
        private void Table_OnMoveDown(object sender, EventArgs e)
        {
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                return;
            }
            // Only the first selected row's index is logged, taken before the move.
            GameConfigStringGridViewRow gc = Table.DataGrid.SelectedRows[0] as GameConfigStringGridViewRow;
            LogController.Log("Moving hero stat " + gc.Index + " down");
            Table.DataGrid.MoveSelectionDown();
        }
        
        private void Table_OnMoveUp(object sender, EventArgs e)
        {
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                return;
            }
            GameConfigStringGridViewRow gc = Table.DataGrid.SelectedRows[0] as GameConfigStringGridViewRow;
            LogController.Log("Moving hero stat " + gc.Index + " up");
            Table.DataGrid.MoveSelectionUp();
        }

        private void Table_OnRemove(object sender, EventArgs e)
        {
            // Removal is left to the grid's RemoveSelection.
            Table.DataGrid.RemoveSelection();
        }
        
        /// <summary>
        /// Same wrapping as the language change: the panel is refreshed with
        /// Global.IsInGameConfigMode false, and the flag is then restored.
        /// </summary>
        private void Table_OnSelectionChanged(object sender, EventArgs e)
        {
            bool wasInGameConfigMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            UpdateSelectionUi();
            Global.IsInGameConfigMode = wasInGameConfigMode;
        }
        
        /// <summary>
        /// Returns false at the first localization over HERO_STAT_TEXT_MAX_LEN, logging its key and
        /// locale, and otherwise returns false for fewer than HERO_STAT_MIN_STATS rows; for
        /// example, two rows with short texts fail the row count.
        /// </summary>
        private bool Table_OnValidate()
        {
            bool result = true;
            
            // - Check that no text is longer than the max length
            
            foreach (GameConfigStringGridViewRow row in Table.DataGrid.Rows)
            {
                GameConfigString gc = row.Data;
                foreach (LocalizationString locString in gc.Localizations)
                {
                    if (locString.Text.Length > HERO_STAT_TEXT_MAX_LEN)
                    {
                        LogController.Log(string.Format("{0}: The text is too long in {1}. Max {2}", gc.Key, locString.Locale, HERO_STAT_TEXT_MAX_LEN));
                        return false;
                    }
                }
            }
            
            // - Check that at least 3 hero stats are been added for the user to choose on in game
            
            if (Table.DataGrid.Rows.Count < HERO_STAT_MIN_STATS)
            {
                LogController.Log(string.Format("At least {0} hero stats are needed", HERO_STAT_MIN_STATS));
                return false;
            }

            return result;
        }
        #endregion
    }    
}
