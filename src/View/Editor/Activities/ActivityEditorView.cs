/*
 * Edits a project's activities in a main grid, with a detail panel for the selected activity and
 * two smaller grids for that activity's tasks and for the sub-tasks of the selected task.
 * SetupProject fills the main grid from project.ActivitySet.Activities, and every row keeps its
 * model object in Data. Edits made in grid cells, detail boxes, date pickers and the task grids
 * are written straight into those objects, and GeneralValueChanged then raises OnValueChanged.
 * _selectedRow links the detail panel to its row and is set to null while the panel is refilled.
 * After each add, move or remove, the task and sub-task lists are rebuilt from the grid order.
 */
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ServiceConfig.View.Editor.Activities
{
    public partial class ActivityEditorView : UserControl
    {
        /// <summary>
        /// Listeners are told only that something changed. They can read the current data through
        /// GetActivities, GetCurrentTasks and GetCurrentSubTasks.
        /// </summary>
        public delegate void ValueChangedHandler();


        #region Members
        /// <summary>
        /// Row whose activity the detail panel shows. It is null when nothing is selected and also
        /// while UpdateSelectionUi refills the panel, so every detail handler checks it first.
        /// </summary>
        private ActivityRow _selectedRow = null;
        /// <summary>
        /// Open localization window, or null when there is none. Table_OnEditLocalizations brings
        /// an open window forward instead of creating a second one.
        /// </summary>
        private StringsEditorView _stringsEditor = null;
        /// <summary>
        /// Single task/sub-task edit window shared by both small grids. FormClosed sets it back to
        /// null through ResetForms.
        /// </summary>
        private ActivityTaskForm _activityTaskForm = null;
        /// <summary>
        /// When true, both task-grid selection handlers return without refilling anything.
        /// </summary>
        private bool _ignoreSelectionChange = false;
        /// <summary>
        /// Held for validation, for the strings editor, and for rebuilding the rows after that
        /// editor closes.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Sub-category combo column. It starts with only ActivitySubCategory.Default as a choice
        /// and is rebound to the project's list in SetupProject.
        /// </summary>
        private DataGridViewComboBoxColumn _subCategoryDrop;
        #endregion

        /// <summary>
        /// Raised through GeneralValueChanged after edits. The attributes list the event under Data
        /// in the designer's property grid.
        /// </summary>
        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;

        #region Controls
        /// <summary>
        /// InitializeComponent creates and assigns these controls, so they are null until the
        /// constructor has called it.
        /// </summary>
        private FasterTableLayoutPanel LayoutPanel;
        private NamedDataGridView Table;
        private NamedHeader CurrentHeader;
        private Panel CurrentPanel;
        private NamedTextBox ObjectIdBox;
        private NamedTextBox DisplayNameBox;
        private NamedTextBox DescriptionBox;
        private NamedIcon LargeImage;
        private NamedIcon CardImage;
        private Panel SubTaskPanel;
        private Panel TaskPanel;
        private NamedHeader SubTasksHeader;
        private NamedHeader TasksHeader;
        private Button TaskDownBtn;
        private Button TaskUpBtn;
        private Button TaskAddBtn;
        private Button SubTaskAddBtn;
        private Button SubTaskDownBtn;
        private Button SubTaskUpBtn;
        /// <summary>
        /// Code elsewhere in this class casts the rows of these grids to ActivityTaskRow and
        /// ActivitySubTaskRow, so each grid must hold only rows of its own type.
        /// </summary>
        private SelectionDataGridView TaskDataGridView;
        private SelectionDataGridView SubTaskDataGridView;
        private NamedDateTime AvailableUntilBox;
        private NamedDateTime AvailableFromBox;
        #endregion


        /// <summary>
        /// After InitializeComponent, builds the main grid's columns: first the shared activity
        /// columns, then the extra ones in the order the *_IDX offsets in the designer partial
        /// assume. Those offsets run from the large image at PS5IMAGE_IDX + 1 to total players at +
        /// 9, so adding, removing or reordering a column here means changing the offsets too.
        /// </summary>
        public ActivityEditorView()
        {
            InitializeComponent();
            ActivityColumns.SetupTable(Table.DataGrid, PS5IMAGE_COL);
            Table.DataGrid.AddImageColumn(PS5LARGE_COL);
            Table.DataGrid.Columns[PS5LARGE_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddComboBoxColumn(CATEGORY_COL, typeof(eActivityCategory), Enum.GetValues(typeof(eActivityCategory)));
            Table.DataGrid.Columns[CATEGORY_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            // Until SetupProject binds the project's sub-categories, Default is the only item the
            // column offers.
            List<ActivitySubCategory> subCats = new List<ActivitySubCategory>();
            subCats.Add(ActivitySubCategory.Default);
            _subCategoryDrop = Table.DataGrid.AddComboBoxColumn(SUBCAT_COL, typeof(ActivitySubCategory), subCats.ToArray());
            // Each cell shows an item's FriendlyName but stores its ObjectId. The cell value is
            // therefore a string, and Table_OnCellValueChanged reads it back with GetString into
            // SubCategory.
            _subCategoryDrop.DataPropertyName = "ActivitySubCategory";
            _subCategoryDrop.DisplayMember = "FriendlyName";
            _subCategoryDrop.ValueMember = "ObjectId"; 
            Table.DataGrid.Columns[SUBCAT_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;


            Table.DataGrid.AddCheckboxColumn(AVAILABLE_COL);
            Table.DataGrid.Columns[AVAILABLE_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddCheckboxColumn(REQUIRED_COL);
            Table.DataGrid.Columns[REQUIRED_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddCheckboxColumn(MP_COL);
            Table.DataGrid.Columns[MP_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddCheckboxColumn(TEAM_COL);
            Table.DataGrid.Columns[TEAM_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddTextColumn(NUMPLAYERS_COL, false);
            Table.DataGrid.Columns[NUMPLAYERS_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            Table.DataGrid.AddTextColumn(TOTALPLAYERS_COL, false);
            Table.DataGrid.Columns[TOTALPLAYERS_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            // With sorting off, the grid order is always the row order. Move up/down changes that
            // order, and GetActivities returns it.
            foreach (DataGridViewColumn col in Table.DataGrid.Columns)
                col.SortMode = DataGridViewColumnSortMode.NotSortable;

            // The row classes define the task and sub-task grid columns. Their rows are later
            // built with Init against these grids.
            ActivityTaskRow.SetupTable(TaskDataGridView);
            ActivitySubTaskRow.SetupTable(SubTaskDataGridView);
        }

        /// <summary>
        /// Binds the view to a project. Table.SetupProject runs before the null check, so the inner
        /// grid is updated even for null. A null project leaves the sub-category list and the rows
        /// untouched.
        /// </summary>
        public void SetupProject(Project project)
        {
            Table.SetupProject(project);

            _project = project;

            if (project == null)
                return;

            // The value type is string because the cells hold sub-category ObjectIds, as set by
            // ValueMember.
            _subCategoryDrop.ValueType = typeof(string);
            _subCategoryDrop.DataSource = project.ActivitySet.SubCategories;

            foreach (Activity activity in project.ActivitySet.Activities)
                AddRow(activity);

            // When no row is selected, this call hides the current header and panel and clears
            // _selectedRow.
            if (Table.DataGrid.SelectedRows.Count == 0)
                UpdateSelectionUi();
        }

        /// <summary>
        /// Returns each row's Data in grid order, so moving, removing or adding a row changes this
        /// list. Every row is cast to ActivityRow.
        /// </summary>
        public List<Activity> GetActivities()
        {
            List<Activity> list = new List<Activity>();
            foreach (ActivityRow row in Table.DataGrid.Rows)
                list.Add(row.Data);
            return list;
        }

        /// <summary>
        /// Tasks of the displayed activity, in the task grid's order. ReapplyTasksFromTable stores
        /// this list on the activity.
        /// </summary>
        public List<ActivityTask> GetCurrentTasks()
        {
            List<ActivityTask> list = new List<ActivityTask>();
            foreach (ActivityTaskRow row in TaskDataGridView.Rows)
                list.Add(row.Data);
            return list;
        }

        /// <summary>
        /// Sub-tasks shown for the selected task, in grid order. ReapplySubTasksFromTable stores
        /// this list on that task.
        /// </summary>
        public List<ActivitySubTask> GetCurrentSubTasks()
        {
            List<ActivitySubTask> list = new List<ActivitySubTask>();
            foreach (ActivitySubTaskRow row in SubTaskDataGridView.Rows)
                list.Add(row.Data);
            return list;
        }

        #region UI
        /// <summary>
        /// Does nothing when no one has subscribed to OnValueChanged.
        /// </summary>
        private void GeneralValueChanged()
        {
            if (OnValueChanged != null)
                OnValueChanged();
        }

        /// <summary>
        /// Shows the detail header and panel only when a main-grid row is selected. When there is a
        /// selection, only the first selected row is shown.
        /// </summary>
        private void UpdateSelectionUi()
        {
            CurrentHeader.Visible = Table.DataGrid.SelectedRows.Count > 0;
            CurrentPanel.Visible = Table.DataGrid.SelectedRows.Count > 0;
            if (Table.DataGrid.SelectedRows.Count == 0)
            {
                _selectedRow = null;
                return;
            }

            // Clearing _selectedRow before filling means that any value-changed handler fired by
            // SetSelectionUi's assignments returns at its null check. Without this, the handlers
            // could write the values being loaded back into the model. The row is set again once
            // the fill is done.
            _selectedRow = null;
            ActivityRow row = Table.DataGrid.SelectedRows[0] as ActivityRow;
            SetSelectionUi(row.Data);
            _selectedRow = row;
        }

        /// <summary>
        /// Copies one activity into the detail panel. Name and description come from the entry for
        /// the grid's current language code, and the header joins FriendlyName with the locale.
        /// </summary>
        private void SetSelectionUi(Activity activity)
        {
            if (null == activity)
            {
                CurrentPanel.Visible = false;
                return;
            }


            string localLanguageCode = Table.LanguageCode;

            ObjectIdBox.Text = activity.ObjectId;
            DisplayNameBox.Text = activity.Name[localLanguageCode];
            DescriptionBox.Text = activity.Description[localLanguageCode];
            CurrentHeader.Header = activity.FriendlyName + " - " + Table.Locale.ToString();

            AvailableFromBox.DateAndTime = activity.AvailableFrom;
            AvailableUntilBox.DateAndTime = activity.AvailableUntil;

            CardImage.SetIconFromFile(activity.PS5ImagePath);
            LargeImage.SetIconFromFile(activity.PS5LargeImagePath);

            FillTasks(activity);
            // Only the first task's sub-tasks are shown at first. With no tasks, FillSubTasks
            // receives null and hides the sub-task panel.
            FillSubTasks(activity.Tasks != null && activity.Tasks.Count > 0 ? activity.Tasks[0] : null);
        }

        /// <summary>
        /// Clears the grid first so rows from the previously shown activity are removed. A null
        /// Tasks list leaves the grid empty.
        /// </summary>
        private void FillTasks(Activity activity)
        {
            TaskDataGridView.Rows.Clear();

            if (activity.Tasks == null)
                return;

            foreach (ActivityTask task in activity.Tasks)
                AddTask(task);
        }

        /// <summary>
        /// Hides the sub-task panel when there is no task or its SubTasks is null. An empty list
        /// still shows the panel, with no rows.
        /// </summary>
        private void FillSubTasks(ActivityTask task)
        {
            SubTaskDataGridView.Rows.Clear();

            SubTaskPanel.Visible = task != null && task.SubTasks != null;
            if (!SubTaskPanel.Visible)
                return;

            foreach (ActivitySubTask subTask in task.SubTasks)
                AddSubTask(subTask);
        }

        /// <summary>
        /// CreateCells builds cells for every column that exists at this point, so all columns must
        /// already have been added. InitRow fills the shared columns, and the extra columns are
        /// then set by their offset indexes.
        /// </summary>
        private void AddRow(Activity data)
        {
            ActivityRow row = new ActivityRow();
            row.CreateCells(Table.DataGrid);

            ActivityColumns.InitRow(Table.DataGrid, data, row, Table.LanguageCode);
            row.Cells[CATEGORY_IDX].Value = data.Category;
            row.Cells[SUBCAT_IDX].Value = data.SubCategory;
            row.Cells[AVAILABLE_IDX].Value = data.AvailableByDefault;
            row.Cells[REQUIRED_IDX].Value = data.IsRequiredForCompletion;
            row.Cells[MP_IDX].Value = data.IsOnlineMultiplayer;
            row.Cells[TEAM_IDX].Value = data.IsTeamActivity;
            row.Cells[NUMPLAYERS_IDX].Value = data.NumberOfPlayers;
            row.Cells[TOTALPLAYERS_IDX].Value = data.NumberOfTotalPlayers;

            row.Data = data;

            // Parallel.Invoke returns only after the action has finished. The large-image cell
            // therefore holds the image, or null when LoadImage returns null, before the row is
            // added.
            Parallel.Invoke(() =>
            {
                //load the image
                GameConfigImage imageFile = ImageController.LoadImage(data.PS5LargeImagePath);
                row.Cells[PS5LARGE_IDX].Value = imageFile != null ? imageFile.Image : null;
            });

            Table.DataGrid.Rows.Add(row);
        }

        /// <summary>
        /// The row gets its cells from Init and its task through Data. GetCurrentTasks reads Data
        /// back, so each row added here carries the task it shows.
        /// </summary>
        private void AddTask(ActivityTask task)
        {
            ActivityTaskRow taskRow = new ActivityTaskRow();
            taskRow.Init(TaskDataGridView);
            TaskDataGridView.Rows.Add(taskRow);
            taskRow.Data = task;
        }

        private void AddSubTask(ActivitySubTask subTask)
        {
            ActivitySubTaskRow subTaskRow = new ActivitySubTaskRow();
            subTaskRow.Init(SubTaskDataGridView);
            SubTaskDataGridView.Rows.Add(subTaskRow);
            subTaskRow.Data = subTask;
        }

        /// <summary>
        /// Replaces the displayed activity's Tasks with a new list built from the grid rows, so the
        /// grid's order and removals become the model's. Nothing happens when no activity is
        /// selected.
        /// </summary>
        private void ReapplyTasksFromTable()
        {
            if (_selectedRow != null)
            {
                _selectedRow.Data.Tasks = GetCurrentTasks();
            }
        }

        /// <summary>
        /// Writes the sub-task grid back onto the task selected in the task grid. Nothing happens
        /// when no task is selected.
        /// </summary>
        private void ReapplySubTasksFromTable()
        {
            if (TaskDataGridView.SelectedRows.Count > 0)
            {
                ActivityTaskRow row = TaskDataGridView.SelectedRows[0] as ActivityTaskRow;
                row.Data.SubTasks = GetCurrentSubTasks();
            }
        }

        #endregion

        #region Control Events
        /// <summary>
        /// Creates an activity with a random ObjectId and the English name "New Activity", then
        /// applies the name key after both are set. The handler adds the activity only to the grid,
        /// and GetActivities includes it because it reads the rows.
        /// </summary>
        private void Table_OnAdd(object sender, EventArgs e)
        {
            Activity activityData = new Activity();
            activityData.ObjectId = ActivityItem.RandomObjectId("Activity");
            activityData.Name[Global.ENGLISH] = "New Activity";
            activityData.ApplyNameKey();
            AddRow(activityData);
            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        /// <summary>
        /// Copies each selected activity with the Activity copy constructor and gives the copy a
        /// new random ObjectId so it does not share the original's id. The copies are appended at
        /// the end, and the last row is then selected.
        /// </summary>
        private void Table_OnDuplicate(object sender, EventArgs e)
        {
            foreach (ActivityRow row in Table.DataGrid.SelectedRows)
            {
                Activity activityData = new Activity(row.Data);
                activityData.ObjectId = ActivityItem.RandomObjectId("Activity");
                activityData.ApplyNameKey();
                AddRow(activityData);
            }
            Table.DataGrid.SelectLast();
            GeneralValueChanged();
        }

        private void Table_OnMoveDown(object sender, EventArgs e)
        {
            // Only the rows move here. The model order follows because GetActivities reads the
            // grid.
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

        /// <summary>
        /// Clears Global.IsInGameConfigMode while the detail panel refills, then puts back whatever
        /// value the flag had before.
        /// </summary>
        private void Table_OnSelectionChanged(object sender, EventArgs e)
        {
            bool lastMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            UpdateSelectionUi();
            Global.IsInGameConfigMode = lastMode;
        }

        /// <summary>
        /// Clicks on the header row (index -1) are ignored. In the image columns, the new path is
        /// stored only when EditImageCell returns true with a path that passed the PS5 validator,
        /// and the detail panel is then refreshed to show the image.
        /// </summary>
        private void Table_OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            ActivityRow row = Table.DataGrid.Rows[e.RowIndex] as ActivityRow;
            if (e.ColumnIndex == ActivityColumns.PS5IMAGE_IDX)
            {
                string path = "";
                if (Table.DataGrid.EditImageCell(ref path, PlatformControllerPS5.ActivityCardImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5ImagePath = path;
                    UpdateSelectionUi();
                    GeneralValueChanged();
                }
            }
            else if (e.ColumnIndex == PS5LARGE_IDX)
            {
                string path = "";
                if (Table.DataGrid.EditImageCell(ref path, PlatformControllerPS5.ActivityLargeImageValidator, row.Cells[e.ColumnIndex], e))
                {
                    row.Data.PS5LargeImagePath = path;
                    UpdateSelectionUi();
                    GeneralValueChanged();
                }
            }
            else if (e.ColumnIndex == ActivityColumns.HIDDEN_IDX || e.ColumnIndex == CATEGORY_IDX || e.ColumnIndex == SUBCAT_IDX || e.ColumnIndex == AVAILABLE_IDX || e.ColumnIndex == MP_IDX || e.ColumnIndex == REQUIRED_IDX || e.ColumnIndex == NUMPLAYERS_IDX || e.ColumnIndex == TEAM_IDX || e.ColumnIndex == TOTALPLAYERS_IDX)
            {
                // For the editable columns, making the clicked cell current and calling BeginEdit
                // lets one click start editing.
                DataGridViewCell cell = row.Cells[e.ColumnIndex];
                Table.DataGrid.CurrentCell = cell;
                Table.DataGrid.BeginEdit(true);
            }
        }

        /// <summary>
        /// Reads every editable column of the current row back into its activity, not just the cell
        /// that changed. Category goes through GetInt and a cast to eActivityCategory, and
        /// SubCategory is the stored ObjectId string. The handler returns when there is no current
        /// cell or row.
        /// </summary>
        private void Table_OnCellValueChanged(object sender, EventArgs e)
        {
            if (Table.DataGrid.CurrentCell == null || Table.DataGrid.CurrentCell.OwningRow == null)
                return;

            ActivityRow row = Table.DataGrid.CurrentCell.OwningRow as ActivityRow;
            
            row.Data.Hidden = ExtendedDataGridView.GetBool(row.Cells[ActivityColumns.HIDDEN_IDX].Value);
            row.Data.Category = (eActivityCategory)ExtendedDataGridView.GetInt(row.Cells[CATEGORY_IDX].Value);
            row.Data.AvailableByDefault = ExtendedDataGridView.GetBool(row.Cells[AVAILABLE_IDX].Value);
            row.Data.IsOnlineMultiplayer = ExtendedDataGridView.GetBool(row.Cells[MP_IDX].Value);
            row.Data.IsRequiredForCompletion = ExtendedDataGridView.GetBool(row.Cells[REQUIRED_IDX].Value);
            row.Data.IsTeamActivity = ExtendedDataGridView.GetBool(row.Cells[TEAM_IDX].Value);
            row.Data.NumberOfPlayers = ExtendedDataGridView.GetInt(row.Cells[NUMPLAYERS_IDX].Value);
            row.Data.NumberOfTotalPlayers = ExtendedDataGridView.GetInt(row.Cells[TOTALPLAYERS_IDX].Value);
            row.Data.SubCategory = ExtendedDataGridView.GetString(row.Cells[SUBCAT_IDX].Value);
            GeneralValueChanged();
        }

        private void StringsEditor_OnSaved()
        {
            GeneralValueChanged();
        }

        /// <summary>
        /// Clears the reference so the next request opens a new editor. It then rebuilds the rows
        /// from the project with the game-config flag off, leaves the flag set to true, and
        /// restores the parent window that was minimized when the editor opened.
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
        /// If the editor is already open, it is brought forward and the parent is minimized again.
        /// Otherwise a new editor receives each activity's Name and Description and each task's
        /// Name. Sub-task strings are not passed to it.
        /// </summary>
        private void Table_OnEditLocalizations(object sender, EventArgs e)
        {
            if (_stringsEditor != null)
            {
                _stringsEditor.BringToFront();
                ParentForm.WindowState = FormWindowState.Minimized;
                return;
            }

            _stringsEditor = new StringsEditorView(_project);

            foreach (ActivityRow r in Table.DataGrid.Rows)
            {
                _stringsEditor.AddString(r.Data.Name);
                _stringsEditor.AddString(r.Data.Description);
                if (r.Data.Tasks != null)
                foreach (ActivityTask t in r.Data.Tasks)
                {
                    _stringsEditor.AddString(t.Name);
                }
            }

            _stringsEditor.Show();
            _stringsEditor.FormClosed += StringsEditor_OnFormClosed;
            _stringsEditor.OnSaved += StringsEditor_OnSaved;
            ParentForm.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Reports valid when no project is bound. The check runs on the project's own activity
        /// list, and a new duplicates dictionary is passed on each call and not read afterwards.
        /// </summary>
        private bool Table_OnValidate()
        {
            var duplicates = new Dictionary<string, int>();

            if (_project == null)
                return true;

            return PlatformControllerPS5.ValidateActivity(_project.ActivitySet.Activities, duplicates);
        }

        /// <summary>
        /// Stores the new id, reapplies the name key with it, and copies the id into the row's
        /// object-id cell so the grid matches the model.
        /// </summary>
        private void ObjectIdBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;

            _selectedRow.Data.ObjectId = ObjectIdBox.Text;
            _selectedRow.Data.ApplyNameKey();
            _selectedRow.Cells[ActivityColumns.OBJECT_ID_IDX].Value = _selectedRow.Data.ObjectId;
            GeneralValueChanged();
        }

        /// <summary>
        /// Sets the name only for the current language and then refreshes the row's name cell
        /// through SetGameConfigCell.
        /// </summary>
        private void DisplayNameBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;

            string localeCode = Table.LanguageCode;
            _selectedRow.Data.Name[localeCode] = DisplayNameBox.Text;
            Table.DataGrid.SetGameConfigCell(_selectedRow.Cells[ActivityColumns.NAME_IDX], _selectedRow.Data.Name, localeCode);

            GeneralValueChanged();
        }

        /// <summary>
        /// Only the model changes, since the main grid has no description column for this class to
        /// update.
        /// </summary>
        private void DescriptionBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;

            string localeCode = Table.LanguageCode;
            _selectedRow.Data.Description[localeCode] = DescriptionBox.Text;
            GeneralValueChanged();
        }

        /// <summary>
        /// Stores the date straight on the activity. The grid has no column for it.
        /// </summary>
        private void AvailableFromBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;
            _selectedRow.Data.AvailableFrom = AvailableFromBox.DateAndTime;
            GeneralValueChanged();
        }

        private void AvailableUntilBox_OnValueChanged()
        {
            if (_selectedRow == null)
                return;
            _selectedRow.Data.AvailableUntil = AvailableUntilBox.DateAndTime;
            GeneralValueChanged();
        }

        private void TaskAddBtn_Click(object sender, EventArgs e)
        {
            // A task can be added only while an activity is shown in the detail panel.
            if (_selectedRow == null)
                return;

            ActivityTask task = new ActivityTask();
            task.ObjectId = ActivityItem.RandomObjectId("Task");
            task.Name[Global.ENGLISH] = "New Task";
            task.ApplyNameKey();
            // The task is added to the model (when it has a task list) and to the grid.
            // ReapplyTasksFromTable then rebuilds the list from the grid, so the grid order is
            // what is kept.
            _selectedRow.Data.Tasks?.Add(task);

            AddTask(task);
            TaskDataGridView.SelectLast();

            ReapplyTasksFromTable();

            GeneralValueChanged();
        }

        /// <summary>
        /// Both an activity and a task must be selected. The new sub-task gets only a random
        /// ObjectId, with no name. ReapplySubTasksFromTable then replaces the task's list with the
        /// grid's rows.
        /// </summary>
        private void SubTaskAddBtn_Click(object sender, EventArgs e)
        {
            if (_selectedRow == null || TaskDataGridView.SelectedRows.Count == 0)
                return;

            ActivitySubTask subTask = new ActivitySubTask();
            subTask.ObjectId = ActivityItem.RandomObjectId("SubTask");
            ActivityTaskRow row = TaskDataGridView.SelectedRows[0] as ActivityTaskRow;
            row.Data.SubTasks.Add(subTask);

            AddSubTask(subTask);
            SubTaskDataGridView.SelectLast();

            ReapplySubTasksFromTable();

            GeneralValueChanged();
        }

        private void TaskUpBtn_Click(object sender, EventArgs e)
        {
            // Moving the row first and then reapplying makes the model's task order match the
            // grid.
            TaskDataGridView.MoveSelectionUp();
            ReapplyTasksFromTable();
            GeneralValueChanged();
        }

        private void SubTaskUpBtn_Click(object sender, EventArgs e)
        {
            // Same order as for tasks, applied to the selected task's sub-tasks.
            SubTaskDataGridView.MoveSelectionUp();
            ReapplySubTasksFromTable();
            GeneralValueChanged();
        }

        private void TaskDownBtn_Click(object sender, EventArgs e)
        {
            TaskDataGridView.MoveSelectionDown();
            ReapplyTasksFromTable();
            GeneralValueChanged();
        }

        private void SubTaskDownBtn_Click(object sender, EventArgs e)
        {
            SubTaskDataGridView.MoveSelectionDown();
            ReapplySubTasksFromTable();
            GeneralValueChanged();
        }

        /// <summary>
        /// Returns true when the edit window is already open and has been brought forward, so
        /// callers reuse it instead of creating another.
        /// </summary>
        private bool BringActiveFormToFront()
        {
            if (_activityTaskForm != null)
            {
                _activityTaskForm.BringToFront();
                return true;
            }
            return false;
        }

        private void ResetForms()
        {
            _activityTaskForm = null;
        }

        /// <summary>
        /// The first edit creates the shared window and subscribes to its events once. Each later
        /// edit only calls SetTask, which loads the clicked row in the current language.
        /// </summary>
        private void TaskDataGridView_OnEdit(DataGridViewRow me)
        {
            if (!BringActiveFormToFront())
            {
                _activityTaskForm = new ActivityTaskForm();
                _activityTaskForm.FormClosed += FormClosed;
                _activityTaskForm.OnEditedTask += OnEditedTask;
                _activityTaskForm.OnEditedSubTask += OnEditedSubTask;
                _activityTaskForm.Show();
            }
            _activityTaskForm.SetTask(me as ActivityTaskRow, Table.LanguageCode);
        }

        /// <summary>
        /// Clearing the field makes the next edit request create a fresh window.
        /// </summary>
        private void FormClosed(object sender, FormClosedEventArgs e)
        {
            ResetForms();
        }

        /// <summary>
        /// Saves _selectedRow and sets it to null around reassigning row.Data to the same task. Any
        /// detail handler reached during that assignment then returns at its null check. The
        /// previous row is restored afterwards and OnValueChanged is raised.
        /// </summary>
        private void OnEditedTask(ActivityTaskRow row)
        {
            ActivityRow lastSelectedRow = _selectedRow;
            _selectedRow = null; //force the refill
            ActivityTask lastTask = row.Data; 
            row.Data = lastTask; //copy back the reference
            _selectedRow = lastSelectedRow; //restore the reference
            GeneralValueChanged();
        }

        private void OnEditedSubTask(ActivitySubTaskRow row)
        {
            ActivityRow lastSelectedRow = _selectedRow;
            _selectedRow = null; //force the refill
            ActivitySubTask lastSubTask = row.Data;
            row.Data = lastSubTask; //copy back the reference
            _selectedRow = lastSelectedRow; //restore the reference
            GeneralValueChanged();
        }

        /// <summary>
        /// Removes the row from the grid that owns it, then rebuilds the activity's task list from
        /// the remaining rows.
        /// </summary>
        private void TaskDataGridView_OnRemove(DataGridViewRow me)
        {
            me.DataGridView.Rows.Remove(me);
            ReapplyTasksFromTable();
            GeneralValueChanged();
        }

        /// <summary>
        /// Uses the same shared window as the task grid, loaded through the sub-task overload of
        /// SetTask.
        /// </summary>
        private void SubTaskDataGridView_OnEdit(DataGridViewRow me)
        {
            if (!BringActiveFormToFront())
            {
                _activityTaskForm = new ActivityTaskForm();
                _activityTaskForm.FormClosed += FormClosed;
                _activityTaskForm.OnEditedTask += OnEditedTask;
                _activityTaskForm.OnEditedSubTask += OnEditedSubTask;
                _activityTaskForm.Show();
            }
            _activityTaskForm.SetTask(me as ActivitySubTaskRow, Table.LanguageCode);
        }

        private void SubTaskDataGridView_OnRemove(DataGridViewRow me)
        {
            // Removes the sub-task row, then rebuilds the selected task's sub-task list from the
            // grid.
            me.DataGridView.Rows.Remove(me);
            ReapplySubTasksFromTable();
            GeneralValueChanged();
        }

        /// <summary>
        /// Refills the sub-task grid for the newly selected task, or hides it when none is
        /// selected. The handler is skipped while _selectedRow is null, as during
        /// UpdateSelectionUi's refill, where SetSelectionUi calls FillSubTasks with the first task
        /// itself.
        /// </summary>
        private void TaskDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_ignoreSelectionChange || _selectedRow == null)
                return;
            FillSubTasks(TaskDataGridView.SelectedRows.Count > 0 ? (TaskDataGridView.SelectedRows[0] as ActivityTaskRow).Data : null);
        }

        /// <summary>
        /// Returns in every case, so selecting a sub-task changes nothing.
        /// </summary>
        private void SubTaskDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_ignoreSelectionChange || _selectedRow == null)
                return;
        }

        /// <summary>
        /// Reads the id, hidden and required cells from the current task row. The model and its
        /// name key are updated only when one of them differs. OnValueChanged is raised either way.
        /// </summary>
        private void TaskDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_selectedRow == null || TaskDataGridView.CurrentCell == null || TaskDataGridView.CurrentCell.OwningRow == null)
                return;

            string localLanguageCode = Table.LanguageCode;
            ActivityTaskRow row = TaskDataGridView.CurrentCell.OwningRow as ActivityTaskRow;
            SelectionDataGridView g = TaskDataGridView as SelectionDataGridView;

            string objectId = ExtendedDataGridView.GetString(row.Cells[SelectionDataGridView.ID_IDX].Value);
            bool hidden = ExtendedDataGridView.GetBool(row.Cells[ActivityTaskRow.HIDDEN_IDX].Value);
            bool required = ExtendedDataGridView.GetBool(row.Cells[ActivityTaskRow.REQUIRED_IDX].Value);

            if (objectId != row.Data.ObjectId || hidden != row.Data.Hidden || required != row.Data.Required)
            {
                row.Data.ObjectId = objectId;
                row.Data.Hidden = hidden;
                row.Data.Required = required;
                row.Data.ApplyNameKey();
            }

            GeneralValueChanged();
        }

        /// <summary>
        /// Unlike the task handler, OnValueChanged is raised here only when the id or hidden flag
        /// actually differs from the model.
        /// </summary>
        private void SubTaskDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_selectedRow == null || SubTaskDataGridView.CurrentCell == null || SubTaskDataGridView.CurrentCell.OwningRow == null)
                return;

            string localLanguageCode = Table.LanguageCode;
            ActivitySubTaskRow row = SubTaskDataGridView.CurrentCell.OwningRow as ActivitySubTaskRow;
            SelectionDataGridView g = TaskDataGridView as SelectionDataGridView;

            string objectId = ExtendedDataGridView.GetString(row.Cells[SelectionDataGridView.ID_IDX].Value);
            bool hidden = ExtendedDataGridView.GetBool(row.Cells[ActivitySubTaskRow.HIDDEN_IDX].Value);

            if (objectId != row.Data.ObjectId || hidden != row.Data.Hidden)
            {
                row.Data.ObjectId = objectId;
                row.Data.Hidden = hidden;
                GeneralValueChanged();
            }
        }
        #endregion


        /// <summary>
        /// Rewrites every row's name cell for the new language code. UpdateSelectionUi then reloads
        /// the detail boxes and header in that language.
        /// </summary>
        private void Table_OnLanguageChanged(Language language)
        {
            string localeCode = Table.LanguageCode;
            foreach (ActivityRow row in Table.DataGrid.Rows)
            {
                Table.DataGrid.SetGameConfigCell(row.Cells[ActivityColumns.NAME_IDX], row.Data.Name, localeCode);
            }
            UpdateSelectionUi();
        }
    }
}
