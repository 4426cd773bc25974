/*
 * Edits an activity set's sub categories in a grid plus a detail panel for the selected row.
 * SetupProject fills the grid with one ActivitySubCategoryRow per sub category, each row holding
 * its model object in Data, and GetSubCategories reads those objects back in grid order. Grid
 * commands (add, duplicate, move, remove) and the ObjectId and display-name boxes change the
 * shared Data objects directly, and each edit ends by raising OnValueChanged. _selectedRow links
 * the detail boxes to the grid row they write to. A separate strings editor edits names in every
 * language, and the grid is rebuilt from the project when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServiceConfig.Model;

namespace ServiceConfig.View.Editor.Activities
{
    public partial class ActivitySubCategoryEditorView : UserControl
    {
        /// <summary>
        /// Row the detail boxes write into; null while no row is selected and while the boxes are
        /// being filled.
        /// </summary>
        private ActivitySubCategoryRow _selectedRow = null;
        /// <summary>
        /// The one open localization window, or null when none is open.
        /// </summary>
        private StringsEditorView _stringsEditor = null;

        private Project _project;

        /// <summary>
        /// Header text and cell index of the grid columns, in the order the constructor adds them;
        /// InitRow writes cells by these indexes.
        /// </summary>
        public static string OBJECT_ID_COL = "Object ID";
        public static int OBJECT_ID_IDX = 0;
        public static string NAME_COL = "Display Name";
        public static int NAME_IDX = 1;

        public ActivitySubCategoryEditorView()
        {
            InitializeComponent();

            this.Table.DataGrid.AddTextColumn(OBJECT_ID_COL, true);
            this.Table.DataGrid.AddTextColumn(NAME_COL, true);
            this.Table.DataGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            this.Table.DataGrid.Columns[OBJECT_ID_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            foreach (var c in this.Table.DataGrid.Columns)
            {
                (c as DataGridViewColumn).SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// The grid gets the project before any rows are added. A null project skips loading rows.
        /// When loading leaves no row selected, UpdateSelectionUi runs here to hide the detail
        /// panel.
        /// </summary>
        public void SetupProject(Project project)
        {
            this.Table.SetupProject(project);
            this._project = project;
            if (project == null) { return; }            
            
            foreach(var subCategory in project.ActivitySet.SubCategories)
            {
                this.AddRow(subCategory);
            }

            if (this.Table.DataGrid.SelectedRows.Count == 0)
            {
                this.UpdateSelectionUi();
            }
        }

        /// <summary>
        /// The name cell is filled for the grid's current language code, and Data is set before the
        /// row is added to the grid.
        /// </summary>
        private void AddRow(ActivitySubCategory data)
        {
            var newRow = new ActivitySubCategoryRow();
            newRow.CreateCells(this.Table.DataGrid);
            InitRow(this.Table.DataGrid, data, newRow, this.Table.LanguageCode);
            newRow.Data = data;
            this.Table.DataGrid.Rows.Add(newRow);
        }

        private static void InitRow(ExtendedDataGridView dataGrid, ActivitySubCategory data, DataGridViewRow row,
            string locale)
        {
            row.Cells[OBJECT_ID_IDX].Value = data.ObjectId;
            dataGrid.SetGameConfigCell(row.Cells[NAME_IDX], data.Name, locale);
        }

        /// <summary>
        /// Returns the same model objects the rows hold, in the grid's current row order, so moves
        /// in the grid set the order of the list.
        /// </summary>
        public List<ActivitySubCategory> GetSubCategories()
        {
            var ret_val = new List<ActivitySubCategory>();
            foreach (ActivitySubCategoryRow r in this.Table.DataGrid.Rows)
            {
                ret_val.Add(r.Data);
            }

            return ret_val;
        }

        /// <summary>
        /// The header and panel stay hidden both with no selection and when the default sub
        /// category, at DEFAULT_INDEX, is selected.
        /// </summary>
        private void UpdateSelectionUi()
        {
            bool hasSelection = this.Table.DataGrid.SelectedRows.Count > 0 
                && this.Table.DataGrid.SelectedRows[0].Index != ActivitySubCategory.DEFAULT_INDEX;
            this.CurrentHeader.Visible = hasSelection;
            this.CurrentPanel.Visible = hasSelection;

            if (this.Table.DataGrid.SelectedRows.Count == 0)
            {
                this._selectedRow = null;
                return;
            }

            // _selectedRow is cleared while the boxes are filled. If setting their Text raises
            // their change events, those handlers see null and return instead of writing the shown
            // values back into the model.
            this._selectedRow = null;
            var row = this.Table.DataGrid.SelectedRows[0] as ActivitySubCategoryRow;
            var data = row.Data;
            this.SetSelectionUi(data);
            this._selectedRow = row;
        }

        /// <summary>
        /// With a null item only the panel is hidden; the boxes keep their old text.
        /// </summary>
        private void SetSelectionUi(ActivitySubCategory item)
        {
            if (item == null)
            {
                this.CurrentPanel.Visible = false;
                return;
            }
                      
            string locale = this.Table.LanguageCode;

            this.ObjectIdBox.Text = item.ObjectId;
            // Only the current language's name is shown and edited here.
            this.DisplayNameBox.Text = item.Name[locale];
            this.CurrentHeader.Header = item.FriendlyName + " - " + this.Table.Locale.ToString();
        }

        /// <summary>
        /// Every edit in this view reports through this one method, which does nothing when no
        /// handler is attached.
        /// </summary>
        private void GeneralValueChanged()
        {
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged.Invoke();
            }
        }

        #region Event Handlers

        private void Table_OnAdd(object sender, EventArgs e)
        {
            ActivitySubCategory newItem = new ActivitySubCategory();

            // The id number comes from the row count before the new row is added, minus one: with
            // 3 rows the new item gets "sub02".
            newItem.ObjectId = string.Format("sub{0:D2}", this.Table.DataGrid.Rows.Count - 1);
            newItem.Name[Global.ENGLISH] = "New Sub Category";
            newItem.ApplyNameKey();
            
            AddRow(newItem);

            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void Table_OnDuplicate(object sender, EventArgs e)
        {
            // Rows.Count grows with each AddRow, so every copy gets a new number: with 3 rows and
            // two selected, the copies are "sub02" and "sub03".
            foreach (ActivitySubCategoryRow row in this.Table.DataGrid.SelectedRows)
            {
                var sac = new ActivitySubCategory(row.Data);
                sac.ObjectId = string.Format("sub{0:D2}", this.Table.DataGrid.Rows.Count - 1);
                sac.ApplyNameKey();
                this.AddRow(sac);
            }

            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void AlertCannotDeleteDefaultCategory()
        {
            string message = "The default Sub Category cannot be moved or deleted";
            string title = "Invalid Action";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBox.Show(message, title, buttons);
        }

        private void Table_OnMoveDown(object sender, EventArgs e)
        {
            if (this.Table.DataGrid.SelectedRows.Count == 0) { return; }
            // Only the first selected row is checked: the default row may not move down.
            if ((this.Table.DataGrid.SelectedRows[0] as ActivitySubCategoryRow).Index == ActivitySubCategory.DEFAULT_INDEX)
            {
                AlertCannotDeleteDefaultCategory();
                return;
            }
            
            this.Table.DataGrid.MoveSelectionDown();
            GeneralValueChanged();
        }

        private void Table_OnMoveUp(object sender, EventArgs e)
        {
            if (this.Table.DataGrid.SelectedRows.Count == 0) { return; }
            var idx = (this.Table.DataGrid.SelectedRows[0] as ActivitySubCategoryRow).Index;
            // The row right below the default one is blocked too, because moving it up would swap
            // it with the default row.
            if (idx == ActivitySubCategory.DEFAULT_INDEX || idx == ActivitySubCategory.DEFAULT_INDEX + 1)
            {
                AlertCannotDeleteDefaultCategory();
                return;
            }

            this.Table.DataGrid.MoveSelectionUp();
            GeneralValueChanged();
        }

        private void Table_OnRemove(object sender, EventArgs e)
        {
            if (this.Table.DataGrid.SelectedRows.Count == 0) { return; }
            // Only the first selected row is checked against the default index.
            if ((this.Table.DataGrid.SelectedRows[0] as ActivitySubCategoryRow).Index== ActivitySubCategory.DEFAULT_INDEX)
            {
                AlertCannotDeleteDefaultCategory();
                return;
            }
            
            this.Table.DataGrid.RemoveSelection();
            GeneralValueChanged();
        }

        private void Table_OnSelectionChanged(object sender, EventArgs e)
        {
            // Game-config mode is off only while the selection UI updates, and its earlier value
            // is put back afterwards.
            bool cached = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            this.UpdateSelectionUi();
            Global.IsInGameConfigMode = cached;
        }

        private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void ObjectIdBox_OnValueChanged()
        {
            // The new ObjectId is written to the model, the name key is reapplied from it, and the
            // id cell is updated.
            if (this._selectedRow == null) { return; }
            this._selectedRow.Data.ObjectId= ObjectIdBox.Text;
            this._selectedRow.Data.ApplyNameKey();
            this._selectedRow.Cells[ActivityColumns.OBJECT_ID_IDX].Value = this._selectedRow.Data.ObjectId;
            GeneralValueChanged();
        }

        private void DisplayNameBox_OnValueChanged()
        {
            // Writes only the current language's entry; other languages keep their names.
            if (this._selectedRow == null) { return; }
            string locale = this.Table.LanguageCode;
            this._selectedRow.Data.Name[locale] = this.DisplayNameBox.Text;
            this.Table.DataGrid.SetGameConfigCell(
                this._selectedRow.Cells[ActivityColumns.NAME_IDX], this._selectedRow.Data.Name, locale);
            GeneralValueChanged();
        }

        private void Table_OnCellValueChanged(object sender, EventArgs e)
        {
        }

        private void Table_OnEditLocalizations(object sender, EventArgs e)
        {
            // A second request while the window is open brings that window to the front instead of
            // opening another.
            if (_stringsEditor != null) 
            {
                _stringsEditor.BringToFront();
                this.ParentForm.WindowState = FormWindowState.Minimized;
                return; 
            }

            _stringsEditor = new StringsEditorView(this._project);
            // Every row's name is handed to the strings editor, so all sub categories are edited
            // together.
            foreach (ActivitySubCategoryRow r in this.Table.DataGrid.Rows)
            {
                this._stringsEditor.AddString(r.Data.Name);
            }
            _stringsEditor.Show();
            _stringsEditor.FormClosed += new FormClosedEventHandler(this.StringsEditor_OnFormClosed);
            _stringsEditor.OnSaved += new StringsEditorView.ValueChangedHandler(this.StringsEditor_OnSaved);
            this.ParentForm.WindowState = FormWindowState.Minimized;
        }

        private bool Table_OnValidate()
        {            
            return true;
        }

        private void StringsEditor_OnSaved()
        {
            this.GeneralValueChanged();
        }

        /// <summary>
        /// Clears the reference so the next request opens a new window. The grid is then reloaded
        /// from the project with game-config mode off, and the mode is set to true afterwards
        /// rather than back to its earlier value.
        /// </summary>
        private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
        {
            this._stringsEditor = null;
            Global.IsInGameConfigMode = false;
            this.SetupProject(this._project);
            Global.IsInGameConfigMode = true;
            this.ParentForm.WindowState = FormWindowState.Normal;
            this.ParentForm.BringToFront();
        }


        /// <summary>
        /// Refills each row's name cell for the new language, then the detail panel so its box and
        /// header match.
        /// </summary>
        private void Table_OnLanguageChanged(Language language)
        {
            string locale = this.Table.LanguageCode;
            foreach (ActivitySubCategoryRow r in this.Table.DataGrid.Rows)
            {
                this.Table.DataGrid.SetGameConfigCell(r.Cells[ActivityColumns.NAME_IDX],
                    r.Data.Name, locale);
            }

            this.UpdateSelectionUi();
        }

        #endregion

        /// <summary>
        /// Signature of OnValueChanged, raised after each change made in this view.
        /// </summary>
        public delegate void ValueChangedHandler();

        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;

    }
}
