/*
 * Edits a project's list of activity mechanics as a grid of ActivityItemRow rows, each holding its
 * ActivityItem in Data, plus a detail panel for the selected row. SetupProject fills the grid from
 * project.ActivitySet.Mechanics. Grid events and the detail boxes then change rows and their
 * items, and each edit raises OnValueChanged through GeneralValueChanged. _selectedRow ties the
 * detail boxes to the row being edited. GetMechanics reads the items back in grid order, while
 * localization edits go through a separate StringsEditorView window that rebuilds the grid when it
 * closes.
 */
using ServiceConfig.Controller;
using ServiceConfig.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceConfig.View.Editor.Activities
{
    public partial class ActivityMechanicEditorView : UserControl
    {
        /// <summary>
        /// Raised with no arguments after any edit made through the grid, the detail boxes or a
        /// saved strings editor.
        /// </summary>
        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;
        public delegate void ValueChangedHandler();

        private StringsEditorView _stringsEditor = null;

        /// <summary>
        /// Stays null until SetupProject is called; Table_OnValidate then reports success without
        /// checking anything.
        /// </summary>
        private Project _project = null;
        public ActivityMechanicEditorView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because Table is only created there.
            ActivityColumns.SetupTable(Table.DataGrid, PS5IMAGE_COL);
        }

        /// <summary>
        /// The project goes to Table even when it is null, and only then are rows added.
        /// </summary>
        public void SetupProject(Project project)
        {
            Table.SetupProject(project);
            _project = project;
            if (project == null)
                return;

            // Rows are added in the order of the project's Mechanics list.
            foreach (ActivityItem mechanic in project.ActivitySet.Mechanics)
                AddRow(mechanic);

            // Update the UI is the selection has not changed by our update (unlikely)
            if (Table.DataGrid.SelectedRows.Count == 0)
                UpdateSelectionUi();
        }

        /// <summary>
        /// Cells are created from the grid's columns, then InitRow fills them in the table's
        /// current language, and Data is set before the row joins the grid.
        /// </summary>
        private void AddRow(ActivityItem data)
        {
            ActivityItemRow row = new ActivityItemRow();
            row.CreateCells(Table.DataGrid);
            ActivityColumns.InitRow(Table.DataGrid, data, row, Table.LanguageCode);
            row.Data = data;
            Table.DataGrid.Rows.Add(row);
        }


        /// <summary>
        /// Builds a new list in current row order, so moves and removals made in the grid show up
        /// here.
        /// </summary>
        public List<ActivityItem> GetMechanics()
        {
            List<ActivityItem> data = new List<ActivityItem>();
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
                data.Add(row.Data);
            return data;
        }

        private void UpdateSelectionUi()
        {
            CurrentHeader.Visible = Table.DataGrid.SelectedRows.Count > 0;
            CurrentPanel.Visible = Table.DataGrid.SelectedRows.Count > 0;
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                _selectedRow = null;
                return;
            }

            // Cleared while the boxes are filled, so their change handlers, which return early on
            // a null _selectedRow, do not write the shown values back into the item.
            _selectedRow = null;
            // When several rows are selected, only the first one is shown in the panel.
            ActivityItemRow row = Table.DataGrid.SelectedRows[0] as ActivityItemRow;
            ActivityItem mechanic = row.Data;
            SetSelectionUi(mechanic);
            _selectedRow = row;
        }

        private void SetSelectionUi(ActivityItem item)
        {
            if (item == null)
            {
                CurrentPanel.Visible = false;
                return;
            }

            string languageCode = Table.LanguageCode;
            ObjectIdBox.Text = item.ObjectId;
            DisplayNameBox.Text = item.Name[languageCode];
            CurrentHeader.Header = item.FriendlyName + " - " + Table.Locale.ToString();
            MechanicImage.SetIconFromFile(item.PS5ImagePath);
        }

        private void GeneralValueChanged()
        {
            if (OnValueChanged != null)
                OnValueChanged();
        }

        private void Table_OnAdd(object sender, EventArgs e)
        {
            // ApplyNameKey runs after every ObjectId change in this control: here, in duplicate
            // and in the ObjectId box handler.
            ActivityItem mechanic = new ActivityItem();
            mechanic.ObjectId = ActivityItem.RandomObjectId("Mechanic");
            mechanic.Name[Global.ENGLISH] = "New Mechanic";
            mechanic.ApplyNameKey();
            AddRow(mechanic);

            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void Table_OnDuplicate(object sender, EventArgs e)
        {
            // Each selected item is copied and given a fresh ObjectId so the copy does not share
            // its source's id; copies go to the end of the grid and the last row is then selected.
            foreach (ActivityItemRow row in Table.DataGrid.SelectedRows)
            {
                ActivityItem mechanic = new ActivityItem(row.Data);
                mechanic.ObjectId = ActivityItem.RandomObjectId("Mechanic");
                mechanic.ApplyNameKey();
                AddRow(mechanic);
            }

            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void Table_OnMoveDown(object sender, EventArgs e)
        {
            Table.DataGrid.MoveSelectionDown();
            GeneralValueChanged();
        }

        private void Table_OnMoveUp(object sender, EventArgs e)
        {
            Table.DataGrid.MoveSelectionUp();
            GeneralValueChanged();
        }

        private void Table_OnRemove(object sender, EventArgs e)
        {
            Table.DataGrid.RemoveSelection();
            GeneralValueChanged();
        }

        private void Table_OnSelectionChanged(object sender, EventArgs e)
        {
            // The global mode is switched off only while the panel updates, then restored to its
            // earlier value.
            bool oldMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false; // Force this off for the editor

            UpdateSelectionUi();
            Global.IsInGameConfigMode = oldMode;
        }

        private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A RowIndex of -1 means the column header was clicked.
            if (e.RowIndex == -1) return;

            ActivityItemRow row = Table.DataGrid.Rows[e.RowIndex] as ActivityItemRow;

            if (e.ColumnIndex == ActivityColumns.PS5IMAGE_IDX)
            {
                string path = "";
                // The item, the panel and OnValueChanged change only when EditImageCell returns
                // true; path is filled by that call.
                if (Table.DataGrid.EditImageCell(ref path, PlatformControllerPS5.MechanicImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5ImagePath = path;
                    UpdateSelectionUi();
                    GeneralValueChanged();
                }
            }
            else if (e.ColumnIndex == ActivityColumns.HIDDEN_IDX)
            {
                // Starts editing at once, so a click on the Hidden cell edits it directly.
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                Table.DataGrid.CurrentCell = cell;
                Table.DataGrid.BeginEdit(true);
            }
        }

        private void ObjectIdBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;

            _selectedRow.Data.ObjectId = ObjectIdBox.Text;
            _selectedRow.Data.ApplyNameKey();
            // Keeps the grid cell in step with the id typed in the detail box.
            _selectedRow.Cells[ActivityColumns.OBJECT_ID_IDX].Value = _selectedRow.Data.ObjectId;
            GeneralValueChanged();
        }

        private void DisplayNameBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;

            string languageCode = Table.LanguageCode;
            _selectedRow.Data.Name[languageCode] = DisplayNameBox.Text;
            // Writes the name only for the table's current language and refreshes that row's name
            // cell.
            Table.DataGrid.SetGameConfigCell(_selectedRow.Cells[ActivityColumns.NAME_IDX], _selectedRow.Data.Name, languageCode);
            GeneralValueChanged();
        }

        private void Table_OnCellValueChanged(object sender, EventArgs e)
        {
            if (Table.DataGrid.CurrentCell == null || Table.DataGrid.CurrentCell.OwningRow == null)
                return;

            ActivityItemRow row = Table.DataGrid.CurrentCell.OwningRow as ActivityItemRow;
            // Whichever cell changed, only the Hidden value of the current row is read back into
            // its item.
            row.Data.Hidden = ExtendedDataGridView.GetBool(row.Cells[ActivityColumns.HIDDEN_IDX].Value);
            GeneralValueChanged();
        }

        private void Table_OnEditLocalizations(object sender, EventArgs e)
        {
            // If the strings editor is already open, it is brought forward instead of opening a
            // second one.
            if (_stringsEditor != null)
            {
                _stringsEditor.BringToFront();
                ParentForm.WindowState = FormWindowState.Minimized;
                return;
            }

            _stringsEditor = new StringsEditorView(_project);
            // Each row's Name is passed to the editor.
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
                _stringsEditor.AddString(row.Data.Name);

            _stringsEditor.Show();
            _stringsEditor.FormClosed += StringsEditor_OnFormClosed;
            _stringsEditor.OnSaved += StringsEditor_OnSaved;
            ParentForm.WindowState = FormWindowState.Minimized;
        }

        private bool Table_OnValidate()
        {
            Dictionary<string, int> ids = new Dictionary<string, int>();
            // Checks the project's Mechanics list rather than the grid rows, starting from an
            // empty id map.
            return _project == null ||
                PlatformControllerPS5.ValidateActivityItems(_project.ActivitySet.Mechanics, PlatformControllerPS5.MechanicImageValidator, ids);
        }

        private void StringsEditor_OnSaved()
        {
            GeneralValueChanged();
        }

        private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared so the next request opens a new editor. The grid is then rebuilt from the
            // project with the global mode off, and the mode is left on afterwards instead of
            // being restored.
            _stringsEditor = null;
            Global.IsInGameConfigMode = false; // Force background import
            SetupProject(_project);
            Global.IsInGameConfigMode = true;
            ParentForm.WindowState = FormWindowState.Normal;
            ParentForm.BringToFront();
        }

        private void Table_OnLanguageChanged(Language language)
        {
            // Rewrites every row's name cell in the new language, then refreshes the detail panel
            // to match.
            string languageCode = Table.LanguageCode;
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
            {
                Table.DataGrid.SetGameConfigCell(row.Cells[ActivityColumns.NAME_IDX], row.Data.Name, languageCode);
            }
            UpdateSelectionUi();
        }
    }
}
