/*
 * Edits the list of actors in a project's activity set through a grid of rows plus a detail panel
 * for the selected row. SetupProject fills the grid with one ActivityItemRow per actor, each row
 * holding its ActivityItem in Data. Grid and text-box handlers write edits straight into those
 * items, mirror them into the grid cells, and then raise OnValueChanged. GetActors reads the items
 * back in grid order. _selectedRow ties the detail panel to the row it is editing, and a separate
 * strings editor window can edit every actor name at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View.Editor.Activities
{
    public partial class ActivityActorEditorView : UserControl
    {
        /// <summary>
        /// Raised by every handler that changes actor data, so an outside watcher can react to
        /// edits.
        /// </summary>
        public delegate void ValueChangedHandler();

        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;


        /// <summary>
        /// Header text for the image column, passed to ActivityColumns.SetupTable.
        /// </summary>
        private static string PS5IMAGE_COL = "Actor Image";

        /// <summary>
        /// Row that the detail panel is editing, or null while the panel is being filled or nothing
        /// is selected; the text-box handlers ignore edits while it is null.
        /// </summary>
        private ActivityItemRow _selectedRow;
        private StringsEditorView _stringsEditor;
        private Project _project;  // Saved for the Strings editor and its callbacks


        public ActivityActorEditorView()
        {
            InitializeComponent();

            // Setup the columns
            ActivityColumns.SetupTable(Table.DataGrid, PS5IMAGE_COL);
        }


        // Call to populate the control with project data
        public void SetupProject(Project project)
        {
            // The table receives the project before the null check, so it is set up even when
            // project is null.
            Table.SetupProject(project);

            _project = project;
            if (project == null)
            {
                return;
            }

            foreach (ActivityItem item in project.ActivitySet.Actors)
            {
                AddRow(item);
            }

            // If nothing is selected after the rows are added, this call hides the header and
            // detail panel and clears _selectedRow.
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                UpdateSelectionUi();
            }
        }


        // Add a row based on an activity item
        private void AddRow(ActivityItem data)
        {
            // Create the item row and its cells
            ActivityItemRow row = new ActivityItemRow();
            row.CreateCells(Table.DataGrid);

            // Setup the actions
            ActivityColumns.InitRow(Table.DataGrid, data, row, Table.LanguageCode);

            // Set data, add to table
            row.Data = data;
            Table.DataGrid.Rows.Add(row);
        }


        /// <summary>
        /// Returns items in the grid's current row order, so move-up and move-down are reflected.
        /// Every grid row must be an ActivityItemRow for the foreach cast to succeed.
        /// </summary>
        public List<ActivityItem> GetActors()
        {
            List<ActivityItem> items = new List<ActivityItem>();
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
            {
                items.Add(row.Data);
            }

            return items;
        }


        // Update the UI so it matches the selection state
        private void UpdateSelectionUi()
        {

            // Show/hide the current selection header and panel
            CurrentHeader.Visible = Table.DataGrid.SelectedRows.Count > 0;
            CurrentPanel.Visible = Table.DataGrid.SelectedRows.Count > 0;

            // No selection
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                // Only the first selected row is shown when several are selected.
                _selectedRow = null;
                return;
            }

            // Show the selection
            _selectedRow = null;
            ActivityItemRow row = Table.DataGrid.SelectedRows[0] as ActivityItemRow;
            ActivityItem item = row.Data;

            // Update the UI
            SetSelectionUi(item);
            _selectedRow = row;
        }


        // Update the UI to show the selection
        private void SetSelectionUi(ActivityItem item)
        {
            // Sanity check
            if (item == null)
            {
                CurrentPanel.Visible = false;
                return;
            }
            string lang = Table.LanguageCode;

            // Update the UI
            ObjectIdBox.Text = item.ObjectId;
            // Shows only the name for the table's current language code.
            DisplayNameBox.Text = item.Name[lang];
            CurrentHeader.Header = item.FriendlyName + " - " + Table.Locale.ToString();

            ActorImage.SetIconFromFile(item.PS5ImagePath);
        }


        // Handling of a general value change - trigger to a general watcher
        private void GeneralValueChanged()
        {
            if (OnValueChanged != null)
            {
                OnValueChanged();
            }
        }


        private void Table_OnAdd(object sender, EventArgs e)
        {
            // Create new item
            ActivityItem item = new ActivityItem();
            // A fresh random ObjectId is set first, and ApplyNameKey runs after it, the same order
            // used wherever ObjectId changes here.
            item.ObjectId = ActivityItem.RandomObjectId("Actor");
            item.Name[Global.ENGLISH] = "New Actor";
            item.ApplyNameKey();

            // Add and select it
            AddRow(item);
            Table.DataGrid.SelectLast();

            GeneralValueChanged();
        }


        private void Table_OnDuplicate(object sender, EventArgs e)
        {
            // Duplicate all selected rows
            foreach (ActivityItemRow selectedItem in Table.DataGrid.SelectedRows)
            {
                // Copies the selected item, then replaces its ObjectId, so the copy does not keep
                // the original's id.
                ActivityItem item = new ActivityItem(selectedItem.Data);
                item.ObjectId = ActivityItem.RandomObjectId("Actor");

                item.ApplyNameKey();
                AddRow(item);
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
            // Ignore
            bool ignore = Global.IsInGameConfigMode;
            // The global flag is forced to false only while the selection panel refreshes, and its
            // previous value is put back afterward.
            Global.IsInGameConfigMode = false;

            UpdateSelectionUi();

            // Restore
            Global.IsInGameConfigMode = ignore;
        }


        private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header
            if (e.RowIndex == -1)
            {
                return;
            }

            // PS5 Image
            ActivityItemRow row = Table.DataGrid.Rows[e.RowIndex] as ActivityItemRow;
            if (e.ColumnIndex == ActivityColumns.PS5IMAGE_IDX)
            {
                string imagePath = "";
                // imagePath is filled by EditImageCell. The item, the panel and watchers are
                // updated only when it returns true.
                if (Table.DataGrid.EditImageCell(ref imagePath, PlatformControllerPS5.ActorImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5ImagePath = imagePath;            // Update the data
                    UpdateSelectionUi();                               // Reset selection
                    GeneralValueChanged();
                }
            }

            // Toggle boxes
            else if (e.ColumnIndex == ActivityColumns.HIDDEN_IDX)
            {
                // Making the checkbox cell current and starting edit mode lets one click toggle
                // it. The new value is then picked up by Table_OnCellValueChanged.
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                Table.DataGrid.CurrentCell = cell;
                Table.DataGrid.BeginEdit(true);
            }
        }


        private void ObjectIdBox_OnValueChanged()
        {
            if (_selectedRow == null)
            {
                return;
            }

            // ApplyNameKey is rerun after the id changes, and the grid's ObjectId cell is
            // refreshed from the item.
            _selectedRow.Data.ObjectId = ObjectIdBox.Text;
            _selectedRow.Data.ApplyNameKey();
            _selectedRow.Cells[ActivityColumns.OBJECT_ID_IDX].Value = _selectedRow.Data.ObjectId;

            GeneralValueChanged();
        }


        private void DisplayNameBox_OnValueChanged()
        {
            if (_selectedRow == null)
            {
                return;
            }
            string lang = Table.LanguageCode;

            // Changes only the entry for the current language. Other languages are left as they
            // are.
            _selectedRow.Data.Name[lang] = DisplayNameBox.Text;
            Table.DataGrid.SetGameConfigCell(_selectedRow.Cells[ActivityColumns.NAME_IDX], _selectedRow.Data.Name, lang);

            GeneralValueChanged();
        }


        private void Table_OnCellValueChanged(object sender, EventArgs e)
        {
            // Ignore
            if (Table.DataGrid.CurrentCell == null || Table.DataGrid.CurrentCell.OwningRow == null)
            {
                // Nothing to update without a current cell in a row.
                return;
            }

            // Update the item
            ActivityItemRow row = Table.DataGrid.CurrentCell.OwningRow as ActivityItemRow;
            // Only the Hidden column is copied back into the item, whichever cell of the current
            // row changed.
            row.Data.Hidden = ExtendedDataGridView.GetBool(row.Cells[ActivityColumns.HIDDEN_IDX].Value);

            GeneralValueChanged();
        }


        private void Table_OnEditLocalizations(object sender, EventArgs e)
        {
            // Only one strings editor is kept open at a time. A second request brings the existing
            // one to the front.
            if (_stringsEditor != null)
            {
                _stringsEditor.BringToFront();

                // Minimize
                ParentForm.WindowState = FormWindowState.Minimized;
                return;
            }

            _stringsEditor = new StringsEditorView(_project);
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
            {
                // Each actor's Name collection is handed to the strings editor.
                _stringsEditor.AddString(row.Data.Name);
            }
            _stringsEditor.Show();            // Show child form
            _stringsEditor.FormClosed += StringsEditor_OnFormClosed;
            _stringsEditor.OnSaved += StringsEditor_OnSaved;

            // Minimize
            ParentForm.WindowState = FormWindowState.Minimized;
        }


        // Callback from table to determine if project is valid
        private bool Table_OnValidate()
        {
            // Validate
            Dictionary<string, int> ids = new Dictionary<string, int>();
            // A new empty id dictionary is used on every call. With no project loaded, validation
            // passes.
            if (_project != null && !PlatformControllerPS5.ValidateActivityItems(_project.ActivitySet.Actors, PlatformControllerPS5.ActorImageValidator, ids))
            {
                return false;
            }

            return true;
        }



        private void StringsEditor_OnSaved()
        {
            GeneralValueChanged();
        }


        private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared so the next localization request opens a new editor.
            _stringsEditor = null;

            Global.IsInGameConfigMode = false;
            // Rows are reloaded from the project so that names edited in the strings editor show
            // in the grid. The global flag is false during the reload and set to true afterward.
            SetupProject(_project);
            Global.IsInGameConfigMode = true;

            // Restore
            ParentForm.WindowState = FormWindowState.Normal;
            ParentForm.BringToFront();
        }


        private void Table_OnLanguageChanged(Language language)
        {
            // Update Strings
            string lang = Table.LanguageCode;
            foreach (ActivityItemRow row in Table.DataGrid.Rows)
            {
                // Refreshes the name cell of each row for the newly chosen language, then the
                // selection panel.
                Table.DataGrid.SetGameConfigCell(row.Cells[ActivityColumns.NAME_IDX], row.Data.Name, lang);
            }

            UpdateSelectionUi();
        }
    }
}
