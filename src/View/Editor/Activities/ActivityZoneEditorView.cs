/*
 * Shows the project's activity zones in a grid, one ActivityZoneRow per zone, with each row
 * holding its zone object in Data. Selecting a row fills the panel below (ObjectId, display name,
 * zone and map images), and edits there are written back into that row's zone and cells. Grid
 * actions such as add, duplicate, move, remove, image clicks and the hidden flag change the rows
 * and then raise OnValueChanged. GetZones reads the zones back in grid order. Localizations are
 * edited in a separate strings editor window, and closing it reloads the grid through
 * SetupProject.
 */
using ServiceConfig.Controller;
using ServiceConfig.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ServiceConfig.View.Editor.Activities
{
    public partial class ActivityZoneEditorView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Column names: SetupTable gives the zone image column this name, and the constructor
        /// appends the map image column under the next one.
        /// </summary>
        private const string PS5IMAGE_COL = "Zone Image";
        private const string PS5MAP_COL = "Map Image";

        /// <summary>
        /// The map column is appended after SetupTable's columns, so this index is only correct
        /// while the zone image column is the last column SetupTable creates.
        /// </summary>
        private static int PS5MAP_IDX = ActivityColumns.PS5IMAGE_IDX + 1;
        public delegate void ValueChangedHandler();
        [Category("Data"), Description("Value Changed")]
        public event ValueChangedHandler OnValueChanged;

        /// <summary>
        /// Row whose zone the detail panel edits; it is null while the panel is being filled, so
        /// any value-changed events raised then return early instead of writing back.
        /// </summary>
        private ActivityZoneRow _selectedRow = null;
        private StringsEditorView _stringsEditor = null;
        private Project _project = null;
        public ActivityZoneEditorView()
        {
            // Columns must exist before any row is built, and the map column is added after
            // SetupTable so that it lands at PS5MAP_IDX.
            InitializeComponent();
            ActivityColumns.SetupTable(ZoneTable.DataGrid, PS5IMAGE_COL);
            ZoneTable.DataGrid.AddImageColumn(PS5MAP_COL);
            ZoneTable.DataGrid.Columns[PS5MAP_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        }

        #region Project Controls
        /// <summary>
        /// The project is stored even when null, so validation then passes and the localization
        /// editor receives null.
        /// </summary>
        public void SetupProject(Project project)
        {
            ZoneTable.SetupProject(project);
            _project = project;
            if (project == null) return;

            foreach (var item in project.ActivitySet.Zones)
            {
                AddRow(item);
            }
            // With no selection the panel is hidden here; if a row is selected, its panel is
            // filled through UpdateSelectionUi.
            if (ZoneTable.DataGrid.SelectedRows.Count == 0)
            {
                UpdateSelectionUi();
            }
        }

        /// <summary>
        /// Cells are created from the grid so the row has every column, including the map column.
        /// </summary>
        private void AddRow(Model.ActivityZone data)
        {
            var row = new ActivityZoneRow();
            row.CreateCells(ZoneTable.DataGrid);
            ActivityColumns.InitRow(ZoneTable.DataGrid, data, row, ZoneTable.LanguageCode);
            row.Data = data;

            // With a single action, Parallel.Invoke returns only after the action has run, so the
            // map cell is filled before the row is added; if LoadImage returns null, the cell
            // stays empty.
            Parallel.Invoke(() =>
            {
                var image = ImageController.LoadImage(data.PS5MapImagePath);
                row.Cells[PS5MAP_IDX].Value = image?.Image;
            });

            ZoneTable.DataGrid.Rows.Add(row);
        }

        /// <summary>
        /// Returns the rows' own zone objects in current grid order, so moves and removals made in
        /// the grid are reflected.
        /// </summary>
        public List<Model.ActivityZone> GetZones()
        {
            var data = new List<Model.ActivityZone>();
            foreach (ActivityZoneRow row in ZoneTable.DataGrid.Rows)
            {
                data.Add(row.Data);
            }
            return data;
        }
        #endregion Project Controls

        #region Selection Ui
        /// <summary>
        /// Only the first selected row is shown in the panel.
        /// </summary>
        private void UpdateSelectionUi()
        {
            CurrentZoneHeader.Visible = ZoneTable.DataGrid.SelectedRows.Count > 0;
            CurrentZonePanel.Visible = ZoneTable.DataGrid.SelectedRows.Count > 0;

            if (ZoneTable.DataGrid.SelectedRows.Count == 0)
            {
                _selectedRow = null;
                return;
            }

            _selectedRow = null;
            var selectedRow = ZoneTable.DataGrid.SelectedRows[0] as ActivityZoneRow;
            var zone = selectedRow.Data;
            SetSelectionUi(zone);
            _selectedRow = selectedRow;
        }
        private void SetSelectionUi(Model.ActivityZone zone)
        {
            if (zone == null)
            {
                CurrentZonePanel.Visible = false;
                return;
            }

            var languageCode = ZoneTable.LanguageCode;
            ObjectIdBox.Text = zone.ObjectId;
            DisplayNameBox.Text = zone.Name[languageCode];
            // For example, FriendlyName "Forest" gives a header of "Forest - " followed by the
            // current locale.
            CurrentZoneHeader.Header = zone.FriendlyName + " - " + ZoneTable.Locale.ToString();
            ZoneImage.SetIconFromFile(zone.PS5ImagePath);
            MapImage.SetIconFromFile(zone.PS5MapImagePath);
        }
        #endregion Selection Ui

        #region Event Handlers
        private void GeneralValueChanged()
        {
            OnValueChanged?.Invoke();
        }

        /// <summary>
        /// A new zone gets a random ObjectId and an English name of "New Zone"; ApplyNameKey runs
        /// after the ObjectId is set, as in every handler here that changes it.
        /// </summary>
        private void ZoneTable_OnAdd(object sender, EventArgs e)
        {
            var activity = new Model.ActivityZone();
            activity.ObjectId = ActivityItem.RandomObjectId("Zone");
            activity.Name[Global.ENGLISH] = "New Zone";
            activity.ApplyNameKey();
            AddRow(activity);
            ZoneTable.DataGrid.SelectLast();
            GeneralValueChanged();
        }
        /// <summary>
        /// Each selected zone is copied and given a fresh ObjectId, so copies never share an id
        /// with their source; the copies are appended at the end and the last row is selected.
        /// </summary>
        private void ZoneTable_OnDuplicate(object sender, EventArgs e)
        {
            foreach (ActivityZoneRow row in ZoneTable.DataGrid.SelectedRows)
            {
                var activity = new Model.ActivityZone(row.Data);
                activity.ObjectId = ActivityItem.RandomObjectId("Zone");
                activity.ApplyNameKey();
                AddRow(activity);
            }

            ZoneTable.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void ZoneTable_OnMoveDown(object sender, EventArgs e)
        {
            ZoneTable.DataGrid.MoveSelectionDown();
            GeneralValueChanged();
        }

        private void ZoneTable_OnMoveUp(object sender, EventArgs e)
        {
            ZoneTable.DataGrid.MoveSelectionUp();
            GeneralValueChanged();
        }

        private void ZoneTable_OnRemove(object sender, EventArgs e)
        {
            ZoneTable.DataGrid.RemoveSelection();
            GeneralValueChanged();
        }

        /// <summary>
        /// The previous config-mode flag is restored after the panel has been refreshed with the
        /// flag cleared.
        /// </summary>
        private void ZoneTable_OnSelectionChanged(object sender, EventArgs e)
        {
            var wasInGameConfigMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            UpdateSelectionUi();
            Global.IsInGameConfigMode = wasInGameConfigMode;
        }
        private void ZoneTable_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex -1 is the column header row.
            if (e.RowIndex == -1) return;

            var row = ZoneTable.DataGrid.Rows[e.RowIndex] as ActivityZoneRow;
            if (e.ColumnIndex == ActivityColumns.PS5IMAGE_IDX)
            {
                string newPath = "";
                // EditImageCell returns true only when a new image path is accepted; only then are
                // the path, the panel and listeners updated.
                if (ZoneTable.DataGrid.EditImageCell(ref newPath, PlatformControllerPS5.ZoneImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5ImagePath = newPath;
                    UpdateSelectionUi();
                    GeneralValueChanged();
                }
            }
            else if (e.ColumnIndex == PS5MAP_IDX)
            {
                string newPath = "";
                if (ZoneTable.DataGrid.EditImageCell(ref newPath, PlatformControllerPS5.ZoneMapImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5MapImagePath = newPath;
                    UpdateSelectionUi();
                    GeneralValueChanged();
                }
            }
            else if (e.ColumnIndex == ActivityColumns.HIDDEN_IDX)
            {
                // Clicking the hidden column puts its cell straight into edit mode.
                var cell = row.Cells[e.ColumnIndex];
                ZoneTable.DataGrid.CurrentCell = cell;
                ZoneTable.DataGrid.BeginEdit(true);
            }
        }
        private void ObjectIdBox_OnValueChanged()
        {
            // ObjectId changes go to both the zone and its grid cell, with the name key reapplied.
            if (_selectedRow == null) return;
            _selectedRow.Data.ObjectId = ObjectIdBox.Text;
            _selectedRow.Data.ApplyNameKey();
            _selectedRow.Cells[ActivityColumns.OBJECT_ID_IDX].Value = _selectedRow.Data.ObjectId;
            GeneralValueChanged();
        }
        private void DisplayNameBox_OnValueChanged()
        {
            // The name is changed only for the language currently selected in the table.
            if (_selectedRow == null) return;
            var languageCode = ZoneTable.LanguageCode;
            _selectedRow.Data.Name[languageCode] = DisplayNameBox.Text;
            ZoneTable.DataGrid.SetGameConfigCell(_selectedRow.Cells[ActivityColumns.NAME_IDX], _selectedRow.Data.Name, languageCode);
            GeneralValueChanged();
        }

        /// <summary>
        /// Only the hidden flag is read back here: any cell change copies the current row's hidden
        /// cell into its zone.
        /// </summary>
        private void ZoneTable_OnCellValueChanged(object sender, EventArgs e)
        {
            if (ZoneTable.DataGrid.CurrentCell == null || ZoneTable.DataGrid.CurrentCell.OwningRow == null) return;
            var row = ZoneTable.DataGrid.CurrentCell.OwningRow as ActivityZoneRow;
            row.Data.Hidden = ExtendedDataGridView.GetBool(row.Cells[ActivityColumns.HIDDEN_IDX].Value);
            GeneralValueChanged();
        }

        /// <summary>
        /// Only one strings editor exists at a time; a second request brings the open one to the
        /// front. The parent form is minimized either way.
        /// </summary>
        private void ZoneTable_OnEditLocalizations(object sender, EventArgs e)
        {
            if (_stringsEditor != null)
            {
                _stringsEditor.BringToFront();
                ParentForm.WindowState = FormWindowState.Minimized;
            }
            else
            {
                _stringsEditor = new StringsEditorView(_project);
                foreach (ActivityZoneRow row in ZoneTable.DataGrid.Rows)
                {
                    _stringsEditor.AddString(row.Data.Name);
                }
                _stringsEditor.Show();
                _stringsEditor.FormClosed += StringsEditor_OnFormClosed;
                _stringsEditor.OnSaved += StringsEditor_OnSaved;
                ParentForm.WindowState = FormWindowState.Minimized;
            }
        }
        /// <summary>
        /// Validates the project's zone list, not the grid rows, with a fresh empty key dictionary;
        /// with no project the check passes.
        /// </summary>
        private bool ZoneTable_OnValidate()
        {
            var keyList = new Dictionary<string, int>();
            if (_project == null) return true;
            return PlatformControllerPS5.ValidateActivityZones(_project.ActivitySet.Zones, keyList);
        }
        private void StringsEditor_OnSaved()
        {
            GeneralValueChanged();
        }
        /// <summary>
        /// Clearing the reference lets the next request open a new editor. The grid is reloaded
        /// with config mode off, after which the mode is set to true rather than restored.
        /// </summary>
        private void StringsEditor_OnFormClosed(object sender, FormClosedEventArgs e)
        {
            _stringsEditor = null;
            Global.IsInGameConfigMode = false;
            SetupProject(_project);
            Global.IsInGameConfigMode = true;
            ParentForm.WindowState = FormWindowState.Normal;
            ParentForm.BringToFront();
        }

        /// <summary>
        /// Rewrites every row's name cell in the new language, then refreshes the panel to match.
        /// </summary>
        private void ZoneTable_OnLanguageChanged(Language language)
        {
            var languageCode = ZoneTable.LanguageCode;
            foreach (ActivityZoneRow row in ZoneTable.DataGrid.Rows)
            {
                ZoneTable.DataGrid.SetGameConfigCell(row.Cells[ActivityColumns.NAME_IDX], row.Data.Name, languageCode);
            }
            UpdateSelectionUi();
        }
        #endregion Event Handlers

    }
}
