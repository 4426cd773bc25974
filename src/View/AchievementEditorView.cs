/*
 * Edits a project's achievement list as a grid with one row per achievement, with buttons and
 * total labels above it and a panel below for the selected achievement's strings in the chosen
 * language. SetupProject fills the grid through AddRow, which ties each row to its Achievement
 * object, and GetAchievements copies the cells back into those objects. Adding, removing and
 * moving rows goes through the RowsAdded and RowsRemoved handlers, which renumber the rows,
 * refresh the count and score labels and raise OnValueChanged. Row 0 holds the platinum entry: it
 * is never renumbered, deleted or moved. Image cells are filled through file pickers that check
 * each platform's size rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.Properties;

namespace ServiceConfig.View {
    /// <summary>
    /// A user control that works on the Achievement objects of Project. Grid rows hold references
    /// to those same objects, so edits reach the project without a separate save step.
    /// </summary>
    public class AchievementEditorView : UserControl {
        /// <summary>
        /// The project being edited. It stays null until SetupProject is called, and several
        /// handlers read it without a null check.
        /// </summary>
        public Project Project;
        /// <summary>
        /// When set, the constructor adds a PS5 reward image column, and GetAchievements and
        /// RefreshVisibility handle it. Otherwise the reward icon path is written as an empty
        /// string.
        /// </summary>
        private readonly bool UseRewards;
        /// <summary>
        /// When set, the platinum row (row 0) can be edited like any other row: its full string
        /// panel is shown, its Xbox art can be picked, and clicks can start editing it.
        /// </summary>
        private readonly bool PlatinumUnlocked;
        /// <summary>
        /// Every *_IDX value must equal the position at which the constructor adds the matching
        /// *_COL column. AddRow and AddImage address cells by index, while GetAchievements
        /// addresses them by name.
        /// </summary>
        private int ID_IDX = 0;

        // column names/indices
        private string ID_COL      = "Id";
        /// <summary>
        /// The indices 1 through 14 follow the order of the Add*Column calls in the constructor. If
        /// a column is inserted there, every later index after it must be shifted.
        /// </summary>
        private int XDP_IDX        = 1;
        private string XDP_COL     = "Xbox Id";
        private int GROUP_IDX      = 2;
        private string GROUP_COL   = "Group";
        private int FRIENDLY_IDX   = 3;
        private string FRIENDLY_COL= "Friendly Name";
        private int UNLOCK_IDX     = 4;
        private string UNLOCK_COL  = "Unlock Type";
        private int GOAL_IDX       = 5;
        private string GOAL_COL    = "Goal";
        private int SCORE_IDX      = 6;
        private string SCORE_COL   = "Gamerscore";
        private int TROPHY_IDX     = 7;
        private string TROPHY_COL  = "Trophy";
        private int LIMIT_IDX      = 8;
        private string LIMIT_COL   = "Unlock Limit";
        private int HIDDEN_IDX     = 9;
        private string HIDDEN_COL  = "Hidden";
        private int PS4_IDX        = 10;
        private string PS4_COL     = "PS4";
        private int XB1_IDX        = 11;
        private string XB1_COL     = "XB1/XSX";
        private int SC_IDX         = 12;
        private string SC_COL      = "SC";
        private int PS5_IDX        = 13;
        private string PS5_COL     = "PS5";
        private int PS5_REWARD_IDX = 14;
        private string PS5_REWARD_COL = "PS5 Reward";

        // UI
        private AchievementStringsEditorView _achievementStringsEditor;
        /// <summary>
        /// Kept so that SetupProject can rebind the group and goal lists to the loaded project.
        /// </summary>
        private DataGridViewComboBoxColumn GroupDrop;
        private DataGridViewComboBoxColumn GoalDrop;
        /// <summary>
        /// Grid row index of the selection that was last shown in the string panel. A value of 0
        /// means there is nothing to write back, so the platinum row is never written back through
        /// this path.
        /// </summary>
        private int _previousSelectedIndex;

        // constants
        private const float PLATINUM_INDEX = 0;
        /// <summary>
        /// These are floats, but they are compared with integer counts and scores. The row count
        /// includes the platinum row, so 10 rows means the platinum entry plus 9 others.
        /// </summary>
        private const float MIN_ACHIEVEMENTS = 10f;
        private const float MAX_ACHIEVEMENTS = 100f;
        /// <summary>
        /// The gamerscore total must equal this exactly, and no single row may score more than
        /// MAX_INDIVIDUAL_GAMERSCORE.
        /// </summary>
        private const float REQUIRED_GAMERSCORE = 1000f;
        private const float MAX_INDIVIDUAL_GAMERSCORE = 200f;
        /// <summary>
        /// Trophy points are summed by CalculateGamerscore. A total from 950 to 1050, both ends
        /// included, passes.
        /// </summary>
        private const float MIN_TROPHYSCORE = 950f;
        private const float MAX_TROPHYSCORE = 1050f;
        /// <summary>
        /// Goal most recently picked in an editing combo box. CellParsing puts it into the goal
        /// cell in place of the text the combo box shows.
        /// </summary>
        private Goal CurrentGoal;
        private IContainer components;

        /// <summary>
        /// Built by InitializeComponent with AllowUserToAddRows false, MultiSelect false,
        /// FullRowSelect and EditMode EditProgrammatically. Rows therefore come only from the
        /// buttons, at most one row is selected, and editing starts only where the code calls
        /// BeginEdit.
        /// </summary>
        private DataGridView AchievementGrid;
        private Panel MainPanel;
        private NamedHeader namedHeader1;
        private Panel panel1;
        private Button RemoveButton;
        private Button AddButton;
        private Button DuplicateButton;
        private Button MoveDownButton;
        private Button MoveUpButton;
        private Label GamerScoreLbl;
        private Label TotalAchievementsLbl;
        private Label TrophyTotalLbl;
        private NamedTextBox AchievementUnlockedBox;
        private NamedTextBox AchievementLockedBox;
        private NamedTextBox AchievementTitleBox;
        private Panel AchievementLoc;
        private NamedHeader CurrentAchievementHdr;
        private ComboBox LanguageBox;
        private Label label1;
        private ToolTip AchievementsToolTip;
        private Button ValidateBtn;
        private Button EditLocBtn;
        private ImageList imageList1;
        private NamedIcon AchievementArt;
        private NamedTextBox RewardNameBox;
        private TableLayoutPanel TableLayoutPanel;

        // Events
        [Description("Value Changed"), Category("Data")]
        public event ValueChangedHandler OnValueChanged;

        /// <summary>
        /// Raised after the strings editor window reports that it saved, just after OnValueChanged.
        /// </summary>
        [Description("Save Requested"), Category("Data")]
        public event SaveRequestHandler OnSaveRequested;

        public delegate void SaveRequestHandler();
        public delegate void ValueChangedHandler();

        /// <summary>
        /// Columns are added in the *_IDX order. The grid then gets one platinum row before any
        /// project exists, so the handlers run once with Project still null.
        /// </summary>
        public AchievementEditorView() {
            InitializeComponent();
            this.AddTextColumn(this.ID_COL, true);
            this.AddTextColumn(this.XDP_COL, false);
            // The group column starts on the default groups and switches to the project's groups
            // in SetupProject. ValueMember "Me" makes each cell hold the AchievementGroup itself,
            // and DisplayMember controls the text shown.
            GroupDrop = this.AddComboBoxColumn(this.GROUP_COL, typeof(AchievementGroup), AchievementGroup.DefaultGroups.ToArray());
            GroupDrop.DataPropertyName = "AchievementGroup";
            GroupDrop.DisplayMember = "Display";
            GroupDrop.ValueMember = "Me";
            this.AddTextColumn(this.FRIENDLY_COL, true);
            this.AddComboBoxColumn(this.UNLOCK_COL, typeof(eUnlockType), Enum.GetValues(typeof(eUnlockType)));
            // The goal column's list is Global.Goals. A goal cell value must be one of these
            // instances, which is why AddRow looks up the matching entry.
            GoalDrop = this.AddComboBoxColumn(this.GOAL_COL, typeof(Goal), Global.Goals.ToArray());
            this.AddTextColumn(this.SCORE_COL, false);
            this.AddComboBoxColumn(this.TROPHY_COL, typeof(eTrophyGrade), Enum.GetValues(typeof(eTrophyGrade)));
            this.AddTextColumn(this.LIMIT_COL, false);
            this.AddCheckboxColumn(this.HIDDEN_COL);
            this.AddImageColumn(this.PS4_COL);
            this.AddImageColumn(this.XB1_COL);
            this.AddImageColumn(this.SC_COL);
            this.AddImageColumn(this.PS5_COL);
            // Every later use of PS5_REWARD_COL is guarded by UseRewards in the same way, because
            // the column exists only when this branch runs.
            if (this.UseRewards) {
                this.AddImageColumn(this.PS5_REWARD_COL);
            }
            ExtensionMethods.DoubleBuffered(this.AchievementGrid, true);
            this.AchievementGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // The two columns that fill the rest keep room for a name: Mono sizes an image column
            // to its image's full width, not zoomed to the row as .NET does.
            this.AchievementGrid.Columns[this.FRIENDLY_COL].MinimumWidth = 150;
            this.AchievementGrid.Columns[this.GOAL_COL].MinimumWidth = 150;
            // Every column except Friendly Name and Goal sizes to its displayed cells. Under the
            // grid's Fill mode, those two share the remaining width.
            this.AchievementGrid.Columns[this.ID_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.XDP_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.GROUP_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.UNLOCK_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.SCORE_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.TROPHY_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.LIMIT_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.HIDDEN_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.PS4_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.XB1_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.SC_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.AchievementGrid.Columns[this.PS5_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            if (this.UseRewards) {
                this.AchievementGrid.Columns[this.PS5_REWARD_COL].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            }
            // With this handler attached, grid data errors are logged and the default error dialog
            // is not shown.
            this.AchievementGrid.DataError += new DataGridViewDataErrorEventHandler(this.AchievementGrid_DataError);
            // This platinum row is not added to any project. SetupProject clears it along with
            // every other row.
            this.AddRow(Achievement.CreatePlatAchievement());
            // Rows are kept in their real order. UpdateAchievementIds ties each Index to its row
            // position, and the code assumes the platinum row is first, so sorting by a header
            // must stay off.
            foreach (DataGridViewColumn column in this.AchievementGrid.Columns) {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (Language language in Global.LanguageMap) {
                this.LanguageBox.Items.Add(language);
            }
            // The first entry of Global.LanguageMap is chosen when it is in the list, and
            // otherwise the first item is chosen. Either choice raises
            // LanguageBox_SelectedIndexChanged.
            if (this.LanguageBox.Items.Contains(Global.LanguageMap[0])) {
                this.LanguageBox.SelectedItem = Global.LanguageMap[0];
            } else {
                this.LanguageBox.SelectedIndex = 0;
            }
            this.AchievementArt.IconSizeMode = PictureBoxSizeMode.Zoom;
            this._previousSelectedIndex = 0;
        }

        /// <summary>
        /// e.Exception is read without a null check. The message shows the cell's row and column so
        /// that a bad value can be found.
        /// </summary>
        private void AchievementGrid_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            LogController.Log(string.Format("AchievementGrid Error at [{0},{1}] ({2})", e.RowIndex, e.ColumnIndex, e.Exception.Message));
        }

        /// <summary>
        /// Read-only is set per column here. Id and Friendly Name are read-only, so BeginEdit on
        /// them starts no editor.
        /// </summary>
        private DataGridViewTextBoxColumn AddTextColumn(string name, bool readOnly) {
            DataGridViewTextBoxColumn textBoxColumn = new DataGridViewTextBoxColumn();
            textBoxColumn.Name = name;
            textBoxColumn.ReadOnly = readOnly;
            this.AchievementGrid.Columns.Add(textBoxColumn);
            Padding padding = new Padding(6);
            textBoxColumn.DefaultCellStyle.Padding = padding;
            return textBoxColumn;
        }

        /// <summary>
        /// DisplayStyle Nothing hides the drop-down button until the cell is being edited.
        /// ValueType together with the DataSource array decides which values the cell accepts, and
        /// anything else ends in DataError.
        /// </summary>
        private DataGridViewComboBoxColumn AddComboBoxColumn(string name, Type valueType, Array src) {
            DataGridViewComboBoxColumn comboBoxColumn = new DataGridViewComboBoxColumn();
            comboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            comboBoxColumn.ValueType = valueType;
            comboBoxColumn.DataSource = src;
            comboBoxColumn.Name = name;
            Padding padding = new Padding(5);
            comboBoxColumn.DefaultCellStyle.Padding = padding;
            this.AchievementGrid.Columns.Add(comboBoxColumn);
            return comboBoxColumn;
        }

        private DataGridViewCheckBoxColumn AddCheckboxColumn(string name) {
            DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
            checkBoxColumn.Name = name;
            this.AchievementGrid.Columns.Add(checkBoxColumn);
            return checkBoxColumn;
        }

        /// <summary>
        /// A null NullValue makes an empty image cell draw nothing, in place of the grid's default
        /// missing-image glyph. AchievementGrid_CellMouseClick treats a null value as "no image
        /// yet".
        /// </summary>
        private DataGridViewImageColumn AddImageColumn(string name) {
            DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
            imageColumn.Name = name;
            imageColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
            imageColumn.DefaultCellStyle.NullValue = null;
            imageColumn.MinimumWidth = 64;
            Padding padding = new Padding(10, 1, 10, 1);
            imageColumn.DefaultCellStyle.Padding = padding;
            this.AchievementGrid.Columns.Add(imageColumn);
            return imageColumn;
        }

        /// <summary>
        /// Cells are built from the grid's columns and filled from the achievement before the row
        /// is added. Rows.Add then raises RowsAdded, which renumbers the rows and refreshes the
        /// labels.
        /// </summary>
        private void AddRow(Achievement ach) {
            AchievementGridViewRow row = new AchievementGridViewRow();
            row.CreateCells(this.AchievementGrid);
            row.Achievement = ach;
            row.Cells[this.ID_IDX].Value = ach.Index;
            row.Cells[this.XDP_IDX].Value = ach.XboxId;
            row.Cells[this.FRIENDLY_IDX].Value = ach.FriendlyName;
            row.Cells[this.UNLOCK_IDX].Value = ach.Unlock;
            row.Cells[this.SCORE_IDX].Value = ach.Score;
            // The limit cell is filled here from UnlockLimit(), and UpdateProgressNA and
            // RefreshUnlockLimitDisplay can later overwrite it with a goal's MaxProgress.
            row.Cells[this.LIMIT_IDX].Value = ach.UnlockLimit();
            // The achievement stores its group as a number, and the cell needs the
            // AchievementGroup item from the project, so ProjectController converts one to the
            // other.
            row.Cells[this.GROUP_IDX].Value = ProjectController.GetAchievementGroup(this.Project, ach.Group);
            // With one goal or none, every row shows Goal.NA. Otherwise a valid goal is swapped
            // for its equal instance from Global.Goals so that the combo box cell finds it in its
            // list.
            if (Global.Goals.Count > 1) {
                Goal goal = ach.Goal == null || !ach.Goal.IsValid() ? Goal.NA : Global.Goals.Find(a => a == ach.Goal);
                // For any unlock type other than Goal, the achievement's own goal object is kept
                // as it is, even when it is null or invalid. The next line turns a null into
                // Goal.NA.
                if (ach.Unlock != eUnlockType.Goal) {
                    goal = ach.Goal;
                }
                row.Cells[this.GOAL_IDX].Value = (goal == null ? Goal.NA : goal);
            } else {
                row.Cells[this.GOAL_IDX].Value = Goal.NA;
            }
            row.Cells[this.TROPHY_IDX].Value = ach.TrophyGrade;
            row.Cells[this.HIDDEN_IDX].Value = ach.Hidden;
            // Parallel.Invoke returns only after all five loads finish, so every image cell is set
            // before Rows.Add. Each delegate writes to a different cell of a row that is not yet
            // in the grid.
            Parallel.Invoke(() => {
                GameConfigImage gameConfigImage = ImageController.LoadImage(ach.PS4IconPath);
                row.Cells[this.PS4_IDX].Value = (gameConfigImage != null ? gameConfigImage.Image : null);
            }, () => {
                GameConfigImage gameConfigImage = ImageController.LoadImage(ach.PS5.IconPath);
                row.Cells[this.PS5_IDX].Value = (gameConfigImage != null ? gameConfigImage.Image : null);
            }, () => {
                if (this.UseRewards) {
                    GameConfigImage gameConfigImage = ImageController.LoadImage(ach.PS5.RewardIconPath);
                    row.Cells[this.PS5_REWARD_IDX].Value = (gameConfigImage != null ? gameConfigImage.Image : null);
                }
            }, () => {
                GameConfigImage gameConfigImage = ImageController.LoadImage(ach.XB1IconPath);
                row.Cells[this.XB1_IDX].Value = (gameConfigImage != null ? gameConfigImage.Image : null);
            }, () => {
                GameConfigImage gameConfigImage = ImageController.LoadImage(ach.SCIconPath);
                row.Cells[this.SC_IDX].Value = (gameConfigImage != null ? gameConfigImage.Image : null);
            });
            // A fixed height of 34 pixels matches the image columns' 1-pixel top and bottom
            // padding for icon display.
            row.Height = 34;
            this.AchievementGrid.Rows.Add(row);
        }

        /// <summary>
        /// The grid is walked in display order, and the values it finds are written into each row's
        /// own Achievement object, which is changed in place and also returned in the list.
        /// Conversions go through the Get* helpers, so a null cell becomes 0, false, empty text or
        /// null.
        /// </summary>
        public List<Achievement> GetAchievements() {
            List<Achievement> list = new List<Achievement>();
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                Achievement achievement = row.Achievement;
                achievement.Index = this.GetInt(row.Cells[this.ID_COL].Value);
                achievement.XboxId = this.GetInt(row.Cells[this.XDP_COL].Value);
                achievement.Hidden = this.GetBool(row.Cells[this.HIDDEN_COL].Value);
                achievement.Score = this.GetInt(row.Cells[this.SCORE_COL].Value);
                // The enum cells hold enum values, and Convert.ToInt32 turns them into their
                // numbers before the cast back.
                achievement.TrophyGrade = (eTrophyGrade)this.GetInt(row.Cells[this.TROPHY_COL].Value);
                achievement.Goal = this.GetGoal(row.Cells[this.GOAL_COL].Value);
                achievement.Unlock = (eUnlockType)this.GetInt(row.Cells[this.UNLOCK_COL].Value);
                // For an Awarded unlock, the goal is replaced by a copy of Goal.NA whose
                // MaxProgress is the Unlock Limit cell. For example, a limit of 5 gives an NA goal
                // with MaxProgress 5.
                if (achievement.Unlock == eUnlockType.Awarded) {
                    achievement.Goal = new Goal(Goal.NA);
                    achievement.Goal.MaxProgress = this.GetInt(row.Cells[this.LIMIT_COL].Value);
                }
                achievement.PS4IconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.PS4_COL].Value));
                achievement.XB1IconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.XB1_COL].Value));
                achievement.SCIconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.SC_COL].Value));
                achievement.PS5.IconPath =ImageController.GetImagePath(this.GetImage(row.Cells[this.PS5_COL].Value));
                achievement.PS5.RewardIconPath = this.UseRewards ? ImageController.GetImagePath(this.GetImage(row.Cells[this.PS5_REWARD_COL].Value)) : "";
                AchievementGroup group = this.GetGroup(row.Cells[this.GROUP_COL].Value);
                // The group is stored back as a number through ProjectController.
                // ValidateAchievements treats -1 as "no group".
                achievement.Group=ProjectController.GetAchievementGroupIdx(this.Project, group);
                // A non-empty English title wins over the Friendly Name cell, so the name follows
                // the English title string.
                if (achievement.Title != null && achievement.Title[Global.ENGLISH].Length > 0) {
                    achievement.FriendlyName = achievement.Title[Global.ENGLISH];
                } else {
                    achievement.FriendlyName = this.GetString(row.Cells[this.FRIENDLY_COL].Value);
                }
                // Called after Index and FriendlyName are final, because the localization keys are
                // refreshed from the updated achievement.
                achievement.UpdateLocalizationKeys();
                list.Add(achievement);
            }
            return list;
        }

        /// <summary>
        /// Reloads the grid from a project: it rebinds the group and goal lists, adds one row per
        /// achievement, refreshes the goal and limit cells, rebuilds the language list and shows
        /// only the platform columns in use.
        /// </summary>
        public void SetupProject(Project project) {
            // Rows.Clear raises RowsRemoved, so a null project still leaves an empty, renumbered
            // grid. The selection change it raises writes the text boxes back to the old project.
            this.AchievementGrid.Rows.Clear();
            this.Project = project;
            if (this.Project == null || this.Project.Achievements == null) {
                return;
            }
            // ValueType is set again with each DataSource so that the combo box cells keep holding
            // objects and not their text.
            this.GroupDrop.ValueType = typeof(AchievementGroup);
            this.GroupDrop.DataSource = this.Project.AchievementGroups;
            this.GoalDrop.ValueType = typeof(Goal);
            this.GoalDrop.DataSource = Global.Goals.ToArray();
            foreach (Achievement ach in this.Project.Achievements) {
                this.AddRow(ach);
            }
            // A project with no achievements still gets a platinum row in the grid. That row is
            // not added to Project.Achievements.
            if (this.Project.Achievements.Count == 0) {
                this.AddRow(Achievement.CreatePlatAchievement());
            }
            // Run once all rows exist, because it sets the goal and limit cells of every row.
            this.UpdateProgressNA();
            // The list now holds only the project's languages. The selection logic below matches
            // the constructor's, but runs only when the list has items.
            this.LanguageBox.Items.Clear();
            foreach (Language language in this.Project.SupportedLanguages) {
                this.LanguageBox.Items.Add(language);
            }
            if (this.LanguageBox.Items.Count > 0) {
                if (this.LanguageBox.Items.Contains(Global.LanguageMap[0])) {
                    this.LanguageBox.SelectedItem = Global.LanguageMap[0];
                } else {
                    this.LanguageBox.SelectedIndex = 0;
                }
            }
            this.RefreshVisibility(project);
        }

        /// <summary>
        /// Requires a non-null project. Columns for platforms the project does not support are
        /// hidden but stay in the grid, so hidden cells still keep their values.
        /// </summary>
        public void RefreshVisibility(Project project) {
            bool ps4 = project.SupportedPlatforms.Contains(ePlatform.PS4);
            bool ps5 = project.SupportedPlatforms.Contains(ePlatform.PS5);
            bool sc = project.SupportedPlatforms.Contains(ePlatform.SocialClub);
            bool xb1 = project.SupportedPlatforms.Contains(ePlatform.XboxOne);
            bool xsx = project.SupportedPlatforms.Contains(ePlatform.XboxSeriesX);
            this.AchievementGrid.Columns[this.PS4_COL].Visible = ps4;
            this.AchievementGrid.Columns[this.PS5_COL].Visible = ps5;
            if (this.UseRewards) {
                this.AchievementGrid.Columns[this.PS5_REWARD_COL].Visible = ps5;
            }
            this.AchievementGrid.Columns[this.SC_COL].Visible = sc;
            // One column serves both Xbox platforms, so it is shown if either one is supported.
            this.AchievementGrid.Columns[this.XB1_COL].Visible = xb1 || xsx;
        }

        /// <summary>
        /// Null becomes 0. Anything else must be convertible to Int32, so text that is not numeric
        /// throws FormatException.
        /// </summary>
        private int GetInt(object c) {
            if (c != null) {
                return Convert.ToInt32(c);
            }
            return 0;
        }

        /// <summary>
        /// Treats both null and the text "N/A" as 0, and otherwise converts with Convert.ToUInt64.
        /// </summary>
        private ulong GetUInt64(object c) {
            if (c != null && c.ToString() != "N/A") {
                return Convert.ToUInt64(c);
            }
            return 0UL;
        }

        private bool GetBool(object c) {
            return c != null && Convert.ToBoolean(c);
        }

        private string GetString(object c) {
            if (c != null) {
                return c.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// A hard cast: a non-null value that is not an Image throws InvalidCastException. GetGoal
        /// and GetGroup below follow the same pattern.
        /// </summary>
        private Image GetImage(object c) {
            if (c != null) {
                return (Image)c;
            }
            return null;
        }

        private Goal GetGoal(object c) {
            if (c != null) {
                return (Goal)c;
            }
            return null;
        }

        private AchievementGroup GetGroup(object g) {
            if (g != null) {
                return (AchievementGroup)g;
            }
            return null;
        }

        /// <summary>
        /// Rows whose unlock value converts to 1 get a read-only goal cell, with any valid goal
        /// replaced by Goal.NA, and an editable limit cell. All other rows get the reverse. Each
        /// row's limit cell then shows the MaxProgress of whatever goal its goal cell holds.
        /// </summary>
        private void UpdateProgressNA() {
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                if (this.GetInt(row.Cells[this.UNLOCK_COL].Value) == 1) {
                    Goal goal = row.Cells[this.GOAL_COL].Value as Goal;
                    // Assumes every goal cell holds a Goal. A cell holding anything else makes the
                    // "as" cast yield null.
                    if (goal.IsValid()) {
                        row.Cells[this.GOAL_COL].Value = Goal.NA;
                    }
                    row.Cells[this.GOAL_COL].ReadOnly = true;
                    row.Cells[this.LIMIT_COL].ReadOnly = false;
                } else {
                    row.Cells[this.GOAL_COL].ReadOnly = false;
                    row.Cells[this.LIMIT_COL].ReadOnly = true;
                }
                this.RefreshUnlockLimitDisplay(row, row.Cells[this.GOAL_COL].Value as Goal);
            }
        }

        /// <summary>
        /// A null row is ignored, but goal must not be null, because its MaxProgress is read
        /// without a check.
        /// </summary>
        private void RefreshUnlockLimitDisplay(AchievementGridViewRow row, Goal goal) {
            if (row == null) {
                return;
            }
            row.Cells[this.LIMIT_IDX].Value = goal.MaxProgress;
        }

        /// <summary>
        /// Writes the four text boxes back into the achievement shown before the selection moved.
        /// It looks that achievement up by comparing its Index with the old row index, which
        /// matches after UpdateAchievementIds because rows 1 and up have Index equal to their
        /// position.
        /// </summary>
        private void UpdatePreviousSelection() {
            if (this._previousSelectedIndex > 0 && this._previousSelectedIndex < this.AchievementGrid.Rows.Count) {
                // Starts at 1, so entry 0 of Project.Achievements is never written here, in line
                // with the "greater than 0" check above.
                for (int i = 1; i < this.Project.Achievements.Count; i++) {
                    if (this.Project.Achievements[i].Index == this._previousSelectedIndex && this.LanguageBox.SelectedItem != null) {
                        string code = ((Language)this.LanguageBox.SelectedItem).Code;
                        this.Project.Achievements[i].Title[code] = this.AchievementTitleBox.Text;
                        this.Project.Achievements[i].UnlockedDescription[code] = this.AchievementUnlockedBox.Text;
                        this.Project.Achievements[i].LockedDescription[code] = this.AchievementLockedBox.Text;
                        this.Project.Achievements[i].PS5.RewardName[code] = this.RewardNameBox.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the string panel for the selected row in the current language. The achievement is
        /// found by matching its Index to the row's Id cell. The selected row index is recorded
        /// last, so the next selection change can write the boxes back.
        /// </summary>
        private void UpdateSelectionUi() {
            if (this.AchievementGrid.SelectedRows.Count == 0 || this.AchievementGrid.SelectedRows[0].Cells.Count == 0 || this.Project == null) {
                this.AchievementLoc.Visible = false;
                return;
            }
            this.AchievementLoc.Visible = true;
            bool titleOnly = false;
            // The platinum row shows only its title unless PlatinumUnlocked is set. titleOnly stops
            // the loop before the descriptions, reward name and art are loaded.
            if (this.AchievementGrid.SelectedRows[0].Index == (int)AchievementEditorView.PLATINUM_INDEX && !this.PlatinumUnlocked) {
                this.AchievementLockedBox.Visible = false;
                this.AchievementUnlockedBox.Visible = false;
                this.RewardNameBox.Visible = false;
                this.AchievementArt.Visible = false;
                titleOnly = true;
            } else {
                this.AchievementLockedBox.Visible = true;
                this.AchievementUnlockedBox.Visible = true;
                this.RewardNameBox.Visible = true;
                this.AchievementArt.Visible = true;
            }
            // The loop finds the first project achievement whose Index equals the Id cell. With no
            // language selected, it stops before any text box is changed.
            int idx = this.GetInt(this.AchievementGrid.SelectedRows[0].Cells[this.ID_IDX].Value);
            for (int i = 0; i < this.Project.Achievements.Count; i++) {
                if (this.Project.Achievements[i].Index != idx) {
                    continue;
                }
                if (this.LanguageBox.SelectedItem == null) {
                    break;
                }
                this.CurrentAchievementHdr.Header = this.Project.Achievements[i].FriendlyName + " - " + this.LanguageBox.SelectedItem.ToString();
                string code = ((Language)this.LanguageBox.SelectedItem).Code;
                this.AchievementTitleBox.Text = this.Project.Achievements[i].Title[code];
                if (titleOnly) {
                    break;
                }
                this.AchievementUnlockedBox.Text = this.Project.Achievements[i].UnlockedDescription[code];
                this.AchievementLockedBox.Text = this.Project.Achievements[i].LockedDescription[code];
                this.RewardNameBox.Text = this.Project.Achievements[i].PS5.RewardName[code];
                // The art preview uses the first non-empty path in the order Xbox art, PS5 icon,
                // Social Club icon. The PS4 icon is never shown here.
                string iconPath = null;
                if (!string.IsNullOrEmpty(this.Project.Achievements[i].XB1IconPath)) {
                    iconPath = this.Project.Achievements[i].XB1IconPath;
                } else if (!string.IsNullOrEmpty(this.Project.Achievements[i].PS5.IconPath)) {
                    iconPath = this.Project.Achievements[i].PS5.IconPath;
                } else if (!string.IsNullOrEmpty(this.Project.Achievements[i].SCIconPath)) {
                    iconPath = this.Project.Achievements[i].SCIconPath;
                }
                // A path that is set but points to no file clears the preview and keeps Zoom mode.
                // With no path at all, the preview is cleared and switched to CenterImage.
                if (!string.IsNullOrEmpty(iconPath)) {
                    if (File.Exists(iconPath)) {
                        this.AchievementArt.Icon = Image.FromStream(File.OpenRead(iconPath));
                    } else {
                        this.AchievementArt.Icon = null;
                    }
                    this.AchievementArt.IconSizeMode = PictureBoxSizeMode.Zoom;
                } else {
                    this.AchievementArt.Icon = null;
                    this.AchievementArt.IconSizeMode = PictureBoxSizeMode.CenterImage;
                }
                break;
            }
            this._previousSelectedIndex = this.AchievementGrid.SelectedRows[0].Index;
        }

        /// <summary>
        /// Collects every rule failure into one message box, or shows "Achievements are OK" when
        /// none is found. Nothing is blocked: this only reports.
        /// </summary>
        private void ValidateAchievements() {
            // Renumbering first makes each Index match its row, and the cells are copied into each
            // row's achievement, before the checks run.
            this.UpdateAchievementIds();
            this.GetAchievements();
            List<string> list = new List<string>();
            int numRows = this.AchievementGrid.Rows.Count;
            // The count includes the platinum row, so a grid of 1 platinum row and 9 others passes
            // at 10.
            if (numRows < (int)MIN_ACHIEVEMENTS || numRows > (int)MAX_ACHIEVEMENTS) {
                list.Add("There must be between 10-100 achievements.");
            }
            var gsScore = this.CalculateGamerscore();
            int gamerscore = gsScore.Item1;
            int trophyScore = gsScore.Item2;
            // Same score rules as UpdateGamerScore, but here every failing rule is reported and
            // not only the first.
            if (gsScore.Item3 > MAX_INDIVIDUAL_GAMERSCORE) {
                list.Add("Max individual gamer score is 200 pts");
            }
            if (gamerscore != REQUIRED_GAMERSCORE) {
                list.Add("Gamer score must be 1000 pts");
            }
            if (trophyScore < MIN_TROPHYSCORE || trophyScore > MAX_TROPHYSCORE) {
                list.Add("Trophy score must be 950-1050 pts");
            }
            // Goals must be unique by Name across every row, the platinum row included. Invalid
            // goals such as N/A are skipped, so any number of rows may share them.
            HashSet<string> goalNames = new HashSet<string>();
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                Achievement achievement = row.Achievement;
                if (achievement.Goal.IsValid()) {
                    if (goalNames.Contains(achievement.Goal.Name)) {
                        list.Add(string.Format("Goal {0} is contained in multiple achievements.", achievement.Goal.Name));
                    } else {
                        goalNames.Add(achievement.Goal.Name);
                    }
                }
            }
            // Every row, the platinum row included, must have a distinct Xbox Id. Each repeat
            // after the first adds its own line, so three rows sharing an Id give two lines.
            List<int> xboxIds = new List<int>();
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                Achievement achievement = row.Achievement;
                if (xboxIds.Contains(achievement.XboxId)) {
                    list.Add(string.Format("Xbox Id {0} is contained in multiple achievements.", achievement.XboxId));
                } else {
                    xboxIds.Add(achievement.XboxId);
                }
            }
            bool allArt = true;
            bool allGrouped = true;
            bool allGoalsSet = true;
            int longestTitle = 0;
            int numLongTitles = 0;
            int rowIndex = 0;
            // rowIndex skips the first row, so the platinum entry is exempt from the art, group,
            // goal and title length checks.
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                Achievement achievement = row.Achievement;
                if (rowIndex == 0) {
                    rowIndex++;
                    continue;
                }
                // Art counts as complete only when the Xbox, PS4 and Social Club paths are all
                // set. PS5 paths are not checked.
                if (string.IsNullOrEmpty(achievement.XB1IconPath) || string.IsNullOrEmpty(achievement.PS4IconPath) || string.IsNullOrEmpty(achievement.SCIconPath)) {
                    allArt = false;
                }
                if (achievement.Group == -1) {
                    allGrouped = false;
                }
                if (achievement.Unlock == eUnlockType.Goal && !achievement.Goal.IsValid()) {
                    allGoalsSet = false;
                }
                foreach (LocalizationString localizationString in achievement.Title.Localizations) {
                    // Any localized title of 44 characters or more is reported with its locale and
                    // text, and also counted for the summary line below. For example, titles of 45
                    // and 50 characters give two lines and "2 ... (longest: 50)".
                    if (localizationString.Text.Length >= 44) {
                        if (localizationString.Text.Length > longestTitle) {
                            longestTitle = localizationString.Text.Length;
                        }
                        numLongTitles++;
                        list.Add(string.Format("Achievement '{0}' in '{1}` was too long ({2} chars). Text: {3}", achievement.FriendlyName, localizationString.Locale, localizationString.Text.Length, localizationString.Text));
                    }
                }
                rowIndex++;
            }
            if (numLongTitles > 0) {
                list.Add(string.Format("{0} achievement names were too long (longest: {1})", numLongTitles, longestTitle));
            }
            if (!allArt) {
                list.Add("An achievement was missing an icon or art image.");
            }
            if (!allGrouped) {
                list.Add("An achievement was missing a group.");
            }
            if (!allGoalsSet) {
                list.Add("A 'Goal' achievement had the default 'N/A' goal.");
            }
            string text = string.Empty;
            if (list.Count > 0) {
                foreach (string line in list) {
                    text += line;
                    text += Environment.NewLine;
                }
            } else {
                text = "Achievements are OK";
            }
            MessageBox.Show(text);
        }

        /// <summary>
        /// Colours the count label red with a tooltip outside 10 to 100 rows, and green with an
        /// empty tooltip inside that range. The platinum row is counted.
        /// </summary>
        private void UpdateNumRows() {
            int count = this.AchievementGrid.Rows.Count;
            if (count < (int)MIN_ACHIEVEMENTS || count > (int)MAX_ACHIEVEMENTS) {
                this.TotalAchievementsLbl.BackColor = Color.DarkRed;
                this.AchievementsToolTip.SetToolTip(this.TotalAchievementsLbl, "There must be between 10-100 achievements.");
            } else {
                this.TotalAchievementsLbl.BackColor = Color.DarkGreen;
                this.AchievementsToolTip.SetToolTip(this.TotalAchievementsLbl, "");
            }
            this.TotalAchievementsLbl.Text = "Total Achievements: " + count;
        }

        private int GetNumRows() => this.AchievementGrid.Rows.Count;

        /// <summary>
        /// Returns (total gamerscore, total trophy points, highest single gamerscore). Bronze adds
        /// 15, Silver 30 and Gold 90, and any other grade adds nothing. For example, a platinum row
        /// plus 10 Gold and 3 Silver gives 0 + 900 + 90 = 990 trophy points, which is within 950 to
        /// 1050.
        /// </summary>
        private Tuple<int, int, int> CalculateGamerscore() {
            int totalGamerscore = 0;
            int totalTrophyPoints = 0;
            int maxGamerscore = 0;
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                // Cells are looked up by literal column names here, so these strings must stay
                // equal to SCORE_COL and TROPHY_COL.
                int score = this.GetInt(row.Cells["Gamerscore"].Value);
                totalGamerscore += score;
                if (score > maxGamerscore) {
                    maxGamerscore = score;
                }
                switch ((eTrophyGrade)this.GetInt(row.Cells["Trophy"].Value)) {
                    case eTrophyGrade.Bronze:
                        totalTrophyPoints += 15;
                        break;
                    case eTrophyGrade.Silver:
                        totalTrophyPoints += 30;
                        break;
                    case eTrophyGrade.Gold:
                        totalTrophyPoints += 90;
                        break;
                }
            }
            return new Tuple<int, int, int>(totalGamerscore, totalTrophyPoints, maxGamerscore);
        }

        /// <summary>
        /// The gamerscore label shows only the first failing rule, in this order: the single-row
        /// limit, then the 1000 total. For example, a total of 1000 with one row at 250 is red with
        /// the 200-point message.
        /// </summary>
        private void UpdateGamerScore() {
            var gsScore = this.CalculateGamerscore();
            int gamerscore = gsScore.Item1;
            int trophyScore = gsScore.Item2;
            if (gsScore.Item3 > MAX_INDIVIDUAL_GAMERSCORE) {
                this.GamerScoreLbl.BackColor = Color.DarkRed;
                this.AchievementsToolTip.SetToolTip(this.GamerScoreLbl, "Max individual gamer score is 200 pts");
            } else if (gamerscore != REQUIRED_GAMERSCORE) {
                this.GamerScoreLbl.BackColor = Color.DarkRed;
                this.AchievementsToolTip.SetToolTip(this.GamerScoreLbl, "Gamer score must be 1000 pts");
            } else {
                this.GamerScoreLbl.BackColor = Color.DarkGreen;
                this.AchievementsToolTip.SetToolTip(this.GamerScoreLbl, "");
            }
            if (trophyScore < MIN_TROPHYSCORE || trophyScore > MAX_TROPHYSCORE) {
                this.TrophyTotalLbl.BackColor = Color.DarkRed;
                this.AchievementsToolTip.SetToolTip(this.TrophyTotalLbl, "Trophy score must be 950-1050 pts");
            } else {
                this.TrophyTotalLbl.BackColor = Color.DarkGreen;
                this.AchievementsToolTip.SetToolTip(this.TrophyTotalLbl, "");
            }
            this.GamerScoreLbl.Text = "Gamerscore: " + gamerscore;
            this.TrophyTotalLbl.Text = "Trophy Points: " + trophyScore;
        }

        private void AlertCannotDeletePlatinumTrophy() {
            MessageBox.Show("The Platinum Trophy cannot be moved or deleted", "Invalid Action", MessageBoxButtons.OK);
        }

        /// <summary>
        /// EnableEditing and DisableEditing switch the same controls. DisableEditing is used while
        /// the strings editor window is open, and EnableEditing when that window closes.
        /// </summary>
        private void EnableEditing() {
            this.RemoveButton.Enabled = true;
            this.AddButton.Enabled = true;
            this.DuplicateButton.Enabled = true;
            this.MoveDownButton.Enabled = true;
            this.MoveUpButton.Enabled = true;
            this.AchievementUnlockedBox.Enabled = true;
            this.AchievementLockedBox.Enabled = true;
            this.AchievementTitleBox.Enabled = true;
            this.RewardNameBox.Enabled = true;
            this.AchievementLoc.Enabled = true;
            this.AchievementArt.Enabled = true;
            this.ValidateBtn.Enabled = true;
            this.EditLocBtn.Enabled = true;
            this.AchievementGrid.Enabled = true;
        }

        private void DisableEditing() {
            this.RemoveButton.Enabled = false;
            this.AddButton.Enabled = false;
            this.DuplicateButton.Enabled = false;
            this.MoveDownButton.Enabled = false;
            this.MoveUpButton.Enabled = false;
            this.AchievementUnlockedBox.Enabled = false;
            this.AchievementLockedBox.Enabled = false;
            this.AchievementTitleBox.Enabled = false;
            this.RewardNameBox.Enabled = false;
            this.AchievementArt.Enabled = false;
            this.AchievementLoc.Enabled = false;
            this.ValidateBtn.Enabled = false;
            this.EditLocBtn.Enabled = false;
            this.AchievementGrid.Enabled = false;
        }

        private void MainPanel_VisibleChanged(object sender, EventArgs e) {
            this.MainPanel.Visible = this.Visible;
        }

        /// <summary>
        /// Appends a new achievement with empty title and description strings in every supported
        /// language. Its name uses the row count before the add, so 12 rows give "Achievement12".
        /// The RowsAdded handler then renumbers it to its row position and resets
        /// NextAchievementId.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e) {
            Achievement achievement = new Achievement();
            // The post-increment uses the current NextAchievementId and then increases it.
            // UpdateAchievementIds then sets NextAchievementId to the row count anyway.
            achievement.Index = this.Project.NextAchievementId++;
            achievement.FriendlyName = "Achievement" + this.GetNumRows();
            foreach (Language supportedLanguage in this.Project.SupportedLanguages) {
                achievement.UnlockedDescription[supportedLanguage.Code] = "";
                achievement.LockedDescription[supportedLanguage.Code] = "";
                achievement.Title[supportedLanguage.Code] = "";
            }
            achievement.UpdateLocalizationKeys();
            LogController.Log("Adding new achievement " + achievement.FriendlyName);
            this.Project.Achievements.Add(achievement);
            this.AddRow(achievement);
        }

        /// <summary>
        /// Asks for confirmation only when rows are selected. The platinum row at index 0 is
        /// refused with a message. Each removal deletes the project achievement whose Index matches
        /// the Id cell, then the grid row, and then renumbers the rest.
        /// </summary>
        private void RemoveButton_Click(object sender, EventArgs e) {
            bool confirmed = false;
            if (this.AchievementGrid.SelectedRows != null && this.AchievementGrid.SelectedRows.Count > 0) {
                if (MessageBox.Show("Are you sure you want to delete the selected rows?", "Confirm Row Deletion", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                    confirmed = true;
                }
            } else {
                confirmed = true;
            }
            if (!confirmed) {
                return;
            }
            // Cleared before removal so that the selection changes caused by removing rows do not
            // write the text boxes into an achievement at a shifted index.
            this._previousSelectedIndex = 0;
            foreach (AchievementGridViewRow selectedRow in this.AchievementGrid.SelectedRows) {
                if (selectedRow.Index == 0) {
                    this.AlertCannotDeletePlatinumTrophy();
                    continue;
                }
                int id = this.GetInt(this.AchievementGrid.SelectedRows[0].Cells[this.ID_IDX].Value);
                LogController.Log("Removing achievement id " + id);
                for (int i = 0; i < this.Project.Achievements.Count; i++) {
                    if (this.Project.Achievements[i].Index == id) {
                        this.Project.Achievements.RemoveAt(i);
                        break;
                    }
                }
                this.AchievementGrid.Rows.RemoveAt(selectedRow.Index);
                this._previousSelectedIndex = 0;
                this.UpdateAchievementIds();
            }
        }

        /// <summary>
        /// Gives rows 1 and up an Index equal to their grid position, in both the Achievement and
        /// the Id cell, and leaves row 0 as it is. For example, rows [platinum, A(5), B(2)] become
        /// A=1 and B=2. NextAchievementId then becomes the row count, here 3.
        /// </summary>
        private void UpdateAchievementIds() {
            bool changed = false;
            short index = 0;
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                if (index == 0) {
                    index++;
                    continue;
                }
                Achievement achievement = row.Achievement;
                if (achievement.Index != index) {
                    LogController.Log($"   Updating achievement '{achievement.FriendlyName}' id from {achievement.Index} to {index}");
                    achievement.Index = index;
                    row.Cells[this.ID_IDX].Value = index;
                    changed = true;
                }
                index++;
            }
            if (this.Project != null) {
                this.Project.NextAchievementId = index;
            }
            // "|=" does not short-circuit, so every row's localization keys are refreshed even
            // after one reports a change. Any renumbering or key change raises OnValueChanged
            // once.
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                changed |= row.Achievement.UpdateLocalizationKeys();
            }
            if (changed) {
                this.GeneralValueChanged();
            }
        }

        /// <summary>
        /// Copies the selected row's achievement, overlays values read from its cells, and appends
        /// the copy as a new last row. The goal is copied with new Goal, so the two rows do not
        /// share one goal object.
        /// </summary>
        private void DuplicateButton_Click(object sender, EventArgs e) {
            if (this.AchievementGrid.SelectedRows.Count == 0) {
                return;
            }
            if (this.AchievementGrid.SelectedRows[0] is AchievementGridViewRow row) {
                Achievement achievement = new Achievement(row.Achievement);
                LogController.Log($"Duplicating achievement {achievement.Index} - {achievement.FriendlyName} ");
                achievement.Index = this.Project.NextAchievementId++;
                achievement.XboxId = this.GetInt(row.Cells[this.XDP_COL].Value);
                achievement.Hidden = this.GetBool(row.Cells[this.HIDDEN_COL].Value);
                achievement.Score = this.GetInt(row.Cells[this.SCORE_COL].Value);
                achievement.TrophyGrade = (eTrophyGrade)this.GetInt(row.Cells[this.TROPHY_COL].Value);
                achievement.Goal = new Goal(this.GetGoal(row.Cells[this.GOAL_COL].Value));
                achievement.Unlock = (eUnlockType)this.GetInt(row.Cells[this.UNLOCK_COL].Value);
                achievement.PS4IconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.PS4_COL].Value));
                achievement.XB1IconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.XB1_COL].Value));
                achievement.SCIconPath = ImageController.GetImagePath(this.GetImage(row.Cells[this.SC_COL].Value));
                if (achievement.Title != null && achievement.Title[Global.ENGLISH].Length > 0) {
                    achievement.FriendlyName = achievement.Title[Global.ENGLISH];
                } else {
                    achievement.FriendlyName = this.GetString(row.Cells[this.FRIENDLY_COL].Value);
                }
                achievement.UpdateLocalizationKeys();
                this.Project.Achievements.Add(achievement);
                this.AddRow(achievement);
            }
        }

        /// <summary>
        /// Moves the selected row one place up by removing it and inserting the same row object
        /// again, then selects it at its new place. Rows 0 and 1 are refused, so nothing can move
        /// above the platinum row.
        /// </summary>
        private void MoveUpButton_Click(object sender, EventArgs e) {
            if (this.AchievementGrid.SelectedRows.Count == 0) {
                return;
            }
            AchievementGridViewRow row = this.AchievementGrid.SelectedRows[0] as AchievementGridViewRow;
            int index = row.Index;
            if (index == 0 || index == 1) {
                this.AlertCannotDeletePlatinumTrophy();
                return;
            }
            LogController.Log("Moving achievement " + index + " up");
            this._previousSelectedIndex = 0;
            if (index > 0) {
                int newIndex = index - 1;
                this.AchievementGrid.Rows.RemoveAt(index);
                // Cleared again after RemoveAt, because the RowsRemoved and selection handlers it
                // triggers may have recorded another row before the Insert.
                this._previousSelectedIndex = 0;
                this.AchievementGrid.Rows.Insert(newIndex, row);
                this.AchievementGrid.Rows[newIndex].Selected = true;
            }
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.UpdateAchievementIds();
        }

        /// <summary>
        /// Mirror of MoveUpButton_Click. Only row 0 is refused, and the last row stays where it is.
        /// The labels are refreshed and the rows renumbered even when nothing moved.
        /// </summary>
        private void MoveDownButton_Click(object sender, EventArgs e) {
            if (this.AchievementGrid.SelectedRows.Count == 0) {
                return;
            }
            AchievementGridViewRow row = this.AchievementGrid.SelectedRows[0] as AchievementGridViewRow;
            int index = row.Index;
            if (index == 0) {
                this.AlertCannotDeletePlatinumTrophy();
                return;
            }
            LogController.Log("Moving achievement " + index + " down");
            this._previousSelectedIndex = 0;
            if (index < this.AchievementGrid.Rows.Count - 1) {
                int newIndex = index + 1;
                this.AchievementGrid.Rows.RemoveAt(index);
                this._previousSelectedIndex = 0;
                this.AchievementGrid.Rows.Insert(newIndex, row);
                this.AchievementGrid.Rows[newIndex].Selected = true;
            }
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.UpdateAchievementIds();
        }

        /// <summary>
        /// RowsAdded and RowsRemoved both refresh the count and score labels, renumber the rows and
        /// raise OnValueChanged, so every path that adds or removes rows keeps Index equal to row
        /// position.
        /// </summary>
        private void AchievementGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.UpdateAchievementIds();
            this.GeneralValueChanged();
        }

        private void AchievementGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e) {
            // The selection is cleared before renumbering, so the selection change runs while the
            // removed row's old index is still stored.
            this.AchievementGrid.ClearSelection();
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.UpdateAchievementIds();
            this.GeneralValueChanged();
        }

        private void AchievementGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Under Mono a chosen goal or group arrives as its text: the item goes back in the
            // cell, which raises this handler again.
            object chosen = e.RowIndex >= 0 ? ExtendedDataGridView.ChosenValue(this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex]) : null;
            // When a chosen value had to be put back in the cell, the handler returns early. The
            // second CellValueChanged raised by that write then runs the label refresh.
            if (chosen != null) {
                this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = chosen;
                if (chosen is Goal goal) {
                    this.RefreshUnlockLimitDisplay(this.AchievementGrid.Rows[e.RowIndex] as AchievementGridViewRow, goal);
                }
                return;
            }
            // Only a change in the Unlock Type column reapplies the goal and limit locking, and
            // that pass covers every row.
            if (e.ColumnIndex == this.UNLOCK_IDX) {
                this.UpdateProgressNA();
            }
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.GeneralValueChanged();
        }

        /// <summary>
        /// Committing on the first dirty change makes combo box and checkbox choices raise
        /// CellValueChanged at once, without the user having to leave the cell.
        /// </summary>
        private void AchievementGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (this.AchievementGrid.IsCurrentCellDirty) {
                this.AchievementGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            this.UpdateNumRows();
            this.UpdateGamerScore();
            this.GeneralValueChanged();
        }

        private void GeneralValueChanged() {
            if (this.OnValueChanged != null) {
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// Hover highlighting for the row under the pointer. Cells in edit mode keep the colour set
        /// by CellBeginEdit.
        /// </summary>
        private void AchievementGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) {
                return;
            }
            foreach (DataGridViewCell cell in this.AchievementGrid.Rows[e.RowIndex].Cells) {
                if (!cell.IsInEditMode) {
                    cell.Style.BackColor = SystemColors.ControlLight;
                }
            }
        }

        private void AchievementGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) {
                return;
            }
            foreach (DataGridViewCell cell in this.AchievementGrid.Rows[e.RowIndex].Cells) {
                if (!cell.IsInEditMode) {
                    cell.Style.BackColor = Color.White;
                }
            }
        }

        private void AchievementGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) {
                return;
            }
            this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// CellLeave and CellEndEdit both reset every cell of the row to white, which undoes both
        /// the hover colour and the edit shading.
        /// </summary>
        private void AchievementGrid_CellLeave(object sender, DataGridViewCellEventArgs e) {
            foreach (DataGridViewCell cell in this.AchievementGrid.Rows[e.RowIndex].Cells) {
                cell.Style.BackColor = Color.White;
            }
        }

        private void AchievementGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            foreach (DataGridViewCell cell in this.AchievementGrid.Rows[e.RowIndex].Cells) {
                cell.Style.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Writes the old selection back before loading the new one. Reversing these two steps
        /// would overwrite the old achievement's strings with the new one's.
        /// Global.IsInGameConfigMode is false during both steps and then restored to its earlier
        /// value.
        /// </summary>
        private void AchievementGrid_SelectionChanged(object sender, EventArgs e) {
            bool isInGameConfigMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            this.UpdatePreviousSelection();
            this.UpdateSelectionUi();
            Global.IsInGameConfigMode = isInGameConfigMode;
        }

        /// <summary>
        /// Moves focus to the grid when the pointer enters it, unless one of the string boxes has
        /// focus, the strings editor is open, or this control's form is not the active one.
        /// </summary>
        private void AchievementGrid_MouseEnter(object sender, EventArgs e) {
            if (this.AchievementTitleBox.Focused || this.AchievementUnlockedBox.Focused || this.AchievementLockedBox.Focused || this.RewardNameBox.Focused) {
                return;
            }
            if (this._achievementStringsEditor == null && Form.ActiveForm == this.ParentForm) {
                this.AchievementGrid.Focus();
            }
        }

        private void ValidateBtn_Click(object sender, EventArgs e) {
            this.ValidateAchievements();
        }

        /// <summary>
        /// Mirrors the title into the selected row's Friendly Name cell. It also stores the title
        /// on the project achievement whose Index equals the selected row index, which holds for
        /// rows 1 and up after renumbering.
        /// </summary>
        private void AchievementTitleBox_OnValueChanged() {
            if (this.AchievementGrid.SelectedRows == null) {
                return;
            }
            this.AchievementGrid.SelectedRows[0].Cells[this.FRIENDLY_IDX].Value = this.AchievementTitleBox.Text;
            foreach (Achievement achievement in this.Project.Achievements) {
                if (achievement.Index == this.AchievementGrid.SelectedRows[0].Index) {
                    string code = ((Language)this.LanguageBox.SelectedItem).Code;
                    achievement.Title[code] = this.AchievementTitleBox.Text;
                    break;
                }
            }
            this.GeneralValueChanged();
        }

        private void AchievementLockedBox_OnValueChanged() {
            string code = ((Language)this.LanguageBox.SelectedItem).Code;
            // The selected row's own achievement takes the text, whatever the order of
            // Project.Achievements.
            ((AchievementGridViewRow)this.AchievementGrid.SelectedRows[0]).Achievement.LockedDescription[code] = this.AchievementLockedBox.Text;
            this.GeneralValueChanged();
        }

        /// <summary>
        /// Uses the same row-bound write as AchievementLockedBox_OnValueChanged, for the unlocked
        /// description.
        /// </summary>
        private void AchievementUnlockedBox_OnValueChanged() {
            string code = ((Language)this.LanguageBox.SelectedItem).Code;
            ((AchievementGridViewRow)this.AchievementGrid.SelectedRows[0]).Achievement.UnlockedDescription[code] = this.AchievementUnlockedBox.Text;
            this.GeneralValueChanged();
        }

        /// <summary>
        /// Only one strings editor window exists at a time. A second click brings the open one to
        /// the front. While it is open, editing here is disabled and this form is minimized.
        /// </summary>
        private void EditLocBtn_Click(object sender, EventArgs e) {
            if (this._achievementStringsEditor != null) {
                this._achievementStringsEditor.BringToFront();
                this.ParentForm.WindowState = FormWindowState.Minimized;
                return;
            }
            this._achievementStringsEditor = new AchievementStringsEditorView(this.Project);
            this._achievementStringsEditor.Show();
            this._achievementStringsEditor.FormClosed += new FormClosedEventHandler(this.AchievementStringsEditor_FormClosed);
            this._achievementStringsEditor.OnSaved += new AchievementStringsEditorView.ValueChangedHandler(this.AchievementStringsEditor_OnSaved);
            this.DisableEditing();
            this.ParentForm.WindowState = FormWindowState.Minimized;
        }

        private void AchievementStringsEditor_OnSaved() {
            this.GeneralValueChanged();
            if (this.OnSaveRequested != null) {
                this.OnSaveRequested();
            }
        }

        /// <summary>
        /// When the editor closes, the grid is rebuilt from the project, because the editor changed
        /// the same project. The rebuild runs with Global.IsInGameConfigMode false, and the flag is
        /// then set to true and not to its earlier value.
        /// </summary>
        private void AchievementStringsEditor_FormClosed(object sender, FormClosedEventArgs e) {
            this._achievementStringsEditor = null;
            this.EnableEditing();
            Global.IsInGameConfigMode = false;
            this.SetupProject(this.Project);
            Global.IsInGameConfigMode = true;
            this.ParentForm.WindowState = FormWindowState.Normal;
            this.ParentForm.BringToFront();
        }

        /// <summary>
        /// Shows each row's title in the newly selected language, falling back to FriendlyName when
        /// that title is empty, and then reloads the string panel. It requires a selected language,
        /// because the Code cast runs for every row.
        /// </summary>
        private void LanguageBox_SelectedIndexChanged(object sender, EventArgs e) {
            foreach (AchievementGridViewRow row in this.AchievementGrid.Rows) {
                Achievement achievement = row.Achievement;
                string code = ((Language)this.LanguageBox.SelectedItem).Code;
                row.Cells[this.FRIENDLY_IDX].Value = ((achievement.Title[code].Length > 0) ? achievement.Title[code] : achievement.FriendlyName);
            }
            bool isInGameConfigMode = Global.IsInGameConfigMode;
            Global.IsInGameConfigMode = false;
            this.UpdateSelectionUi();
            Global.IsInGameConfigMode = isInGameConfigMode;
        }

        /// <summary>
        /// Opens a file picker for the clicked image cell and checks the file against that
        /// platform's rules before loading it. Clicks on other columns do nothing. Each accepted
        /// path is stored in Global.FileOpenPath and used as the starting folder next time.
        /// </summary>
        private void AddImage(int row, int col) {
            if (col == this.PS4_IDX) {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Global.FileOpenPath;
                if (string.IsNullOrEmpty(openFileDialog.InitialDirectory)) {
                    openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
                }
                openFileDialog.Filter = "PNG Files (*.png)|*.png|All files (*.*)|*";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    Global.FileOpenPath = openFileDialog.FileName;
                    if (File.Exists(openFileDialog.FileName)) {
                        FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
                        // PlayStation icons must be at most 204,800 bytes, exactly 240x240, and
                        // 24-bit RGB or one of three 32-bit formats. The size check runs before
                        // the file is decoded.
                        if (fileInfo.Length > 204800L) {
                            MessageBox.Show("PlayStation Trophy Icons must be under 204,800 bytes");
                            return;
                        }
                        Image image = Image.FromFile(openFileDialog.FileName);
                        if (image.Width != 240 || image.Height != 240) {
                            image.Dispose();
                            MessageBox.Show("PlayStation Trophy Icons must be 240x240");
                            return;
                        }
                        if (image.PixelFormat != PixelFormat.Format24bppRgb && image.PixelFormat != PixelFormat.Format32bppArgb && image.PixelFormat != PixelFormat.Format32bppPArgb && image.PixelFormat != PixelFormat.Format32bppRgb) {
                            image.Dispose();
                            MessageBox.Show("Trophy image must be 240x240, 32bit or 24bit png");
                            return;
                        }
                        // Image.FromFile keeps the file locked until disposed, so the probe image
                        // is released before ImageController loads the file for the cell.
                        image.Dispose();
                        GameConfigImage gameConfigImage = ImageController.LoadImage(openFileDialog.FileName);
                        if (gameConfigImage != null) {
                            this.AchievementGrid.Rows[row].Cells[col].Value = gameConfigImage.Image;
                        }
                    }
                }
            } else if (col == this.PS5_IDX || col == this.PS5_REWARD_IDX) {
                PlatformController platformController = PlatformController.GetController(ePlatform.PS5);
                // This message is shown when no PS5 controller is found, or when validation fails
                // without changing it.
                string response = "Unexpected error";
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Global.FileOpenPath;
                if (string.IsNullOrEmpty(openFileDialog.InitialDirectory)) {
                    openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
                }
                openFileDialog.Filter = "PNG Files (*.png)|*.png|All files (*.*)|*";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    Global.FileOpenPath = openFileDialog.FileName;
                    if (platformController != null && platformController.ValidateAchievementArt(openFileDialog.FileName, ref response)) {
                        GameConfigImage gameConfigImage = ImageController.LoadImage(openFileDialog.FileName);
                        if (gameConfigImage != null) {
                            this.AchievementGrid.Rows[row].Cells[col].Value = gameConfigImage.Image;
                        }
                    } else {
                        MessageBox.Show(response);
                    }
                }
            } else if (col == this.XB1_IDX) {
                // The platinum row's Xbox art is locked unless PlatinumUnlocked is set. Xbox art
                // must be exactly 1920x1080, and only .png files are offered.
                if (row == 0 && !this.PlatinumUnlocked) {
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Global.FileOpenPath;
                if (string.IsNullOrEmpty(openFileDialog.InitialDirectory)) {
                    openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
                }
                openFileDialog.Filter = "PNG Files (*.png)|*.png";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    Global.FileOpenPath = openFileDialog.FileName;
                    if (File.Exists(openFileDialog.FileName)) {
                        Image image = Image.FromFile(openFileDialog.FileName);
                        if (image.Width != 1920 || image.Height != 1080) {
                            image.Dispose();
                            MessageBox.Show("Achievement art must be 1920x1080px");
                            return;
                        }
                        image.Dispose();
                        GameConfigImage gameConfigImage = ImageController.LoadImage(openFileDialog.FileName);
                        if (gameConfigImage != null) {
                            this.AchievementGrid.Rows[row].Cells[col].Value = gameConfigImage.Image;
                        }
                    }
                }
            } else if (col == this.SC_IDX) {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Global.FileOpenPath;
                if (string.IsNullOrEmpty(openFileDialog.InitialDirectory)) {
                    openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
                }
                openFileDialog.Filter = "PNG Files (*.png)|*.png|All files (*.*)|*";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    Global.FileOpenPath = openFileDialog.FileName;
                    if (File.Exists(openFileDialog.FileName)) {
                        FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
                        // Social Club icons must be at most 64,000 bytes. The load-and-dispose on
                        // the next line rejects a file that GDI+ cannot decode by throwing before
                        // the cell is touched.
                        if (fileInfo.Length > 64000L) {
                            MessageBox.Show("Social Club Achievement Icons must be under 64,000 bytes");
                            return;
                        }
                        Image.FromFile(openFileDialog.FileName).Dispose();
                        GameConfigImage gameConfigImage = ImageController.LoadImage(openFileDialog.FileName);
                        if (gameConfigImage != null) {
                            this.AchievementGrid.Rows[row].Cells[col].Value = gameConfigImage.Image;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting an image cell to null makes GetAchievements write an empty icon path through
        /// ImageController.GetImagePath.
        /// </summary>
        private void ClearImage(int row, int col) {
            this.AchievementGrid.Rows[row].Cells[col].Value = null;
        }

        private void AchievementGrid_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e) {
            this.AddImage(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// In image columns, a right click clears a filled cell and a left click on an empty cell
        /// opens the picker. In the combo box and checkbox columns, one click starts editing, which
        /// EditProgrammatically would otherwise never do.
        /// </summary>
        private void AchievementGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.RowIndex == -1) {
                return;
            }
            if (e.ColumnIndex == PS4_IDX || e.ColumnIndex == PS5_IDX || e.ColumnIndex == PS5_REWARD_IDX || e.ColumnIndex == XB1_IDX || e.ColumnIndex == SC_IDX) {
                if (e.Button == MouseButtons.Right) {
                    if (this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null) {
                        this.ClearImage(e.RowIndex, e.ColumnIndex);
                        return;
                    }
                } else if (e.Button == MouseButtons.Left && this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
                    this.AddImage(e.RowIndex, e.ColumnIndex);
                    return;
                }
            } else {
                // This lock checks the selected row and not the clicked one. While the platinum
                // row is selected and locked, clicks outside the image columns start no editing.
                if (this.AchievementGrid.SelectedRows[0].Index == 0 && !this.PlatinumUnlocked) {
                    return;
                }
                if (e.RowIndex < 0 || e.ColumnIndex < 0) {
                    return;
                }
                if (e.ColumnIndex == HIDDEN_IDX || e.ColumnIndex == TROPHY_IDX || e.ColumnIndex == UNLOCK_IDX || e.ColumnIndex == GOAL_IDX || e.ColumnIndex == GROUP_IDX) {
                    DataGridViewCell cell = this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    this.AchievementGrid.CurrentCell = cell;
                    this.AchievementGrid.BeginEdit(selectAll: true);
                }
            }
        }

        /// <summary>
        /// A double click edits any cell of the row that is already selected. Read-only columns and
        /// a locked platinum row start no editor.
        /// </summary>
        private void AchievementGrid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (this.AchievementGrid.SelectedRows[0].Index == 0 && !this.PlatinumUnlocked) {
                return;
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) {
                return;
            }
            if (e.RowIndex == this.AchievementGrid.SelectedRows[0].Index) {
                DataGridViewCell cell = this.AchievementGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                this.AchievementGrid.CurrentCell = cell;
                this.AchievementGrid.BeginEdit(selectAll: true);
            }
        }

        /// <summary>
        /// For the goal column, the Goal last recorded from the combo box is stored in place of the
        /// parsed text, and default parsing is skipped. The limit cell is updated to that goal's
        /// MaxProgress at the same time.
        /// </summary>
        private void AchievementGrid_CellParsing(object sender, DataGridViewCellParsingEventArgs e) {
            if (e.ColumnIndex == this.GOAL_IDX) {
                e.Value = this.CurrentGoal;
                e.ParsingApplied = true;
                if (e.RowIndex >= 0 && e.RowIndex < this.AchievementGrid.Rows.Count) {
                    this.RefreshUnlockLimitDisplay(this.AchievementGrid.Rows[e.RowIndex] as AchievementGridViewRow, this.CurrentGoal);
                }
            }
        }

        /// <summary>
        /// The grid reuses its editing combo box across cells, so each handler is detached before
        /// it is attached. Without that, every edit would add one more subscription.
        /// </summary>
        private void AchievementGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            if (e.Control is ComboBox combo) {
                combo.SelectedIndexChanged -= this.cb_SelectedIndexChanged;
                combo.SelectedIndexChanged += this.cb_SelectedIndexChanged;
                combo.SelectionChangeCommitted -= this.cb_SelectionChangeCommitted;
                combo.SelectionChangeCommitted += this.cb_SelectionChangeCommitted;
                ExtendedDataGridView.SelectShownItem(this.AchievementGrid.CurrentCell, combo);
            }
        }

        /// <summary>
        /// .NET's editing combo box marks the cell dirty when the user chooses, and the dirty
        /// handler commits the choice at once. Mono's raises no CurrentCellDirtyStateChanged, so a
        /// choice that the cell does not show yet is committed here.
        /// </summary>
        private void cb_SelectionChangeCommitted(object sender, EventArgs e) {
            if (sender is ComboBox cb && !Equals(this.AchievementGrid.CurrentCell.FormattedValue, cb.Text)) {
                this.AchievementGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Only Goal items are recorded. Choices in the group or enum columns leave CurrentGoal
        /// holding the last goal picked.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e) {
            if (sender is ComboBox cb && cb.SelectedItem is Goal goal) {
                this.CurrentGoal = goal;
            }
        }

        /// <summary>
        /// Uses the same Index-equals-row-position lookup as the title box, storing the PS5 reward
        /// name for the selected language.
        /// </summary>
        private void RewardNameBox_OnValueChanged() {
            if (this.AchievementGrid.SelectedRows == null) {
                return;
            }
            foreach (Achievement achievement in this.Project.Achievements) {
                if (achievement.Index == this.AchievementGrid.SelectedRows[0].Index) {
                    string code = ((Language)this.LanguageBox.SelectedItem).Code;
                    achievement.PS5.RewardName[code] = this.RewardNameBox.Text;
                    break;
                }
            }
            this.GeneralValueChanged();
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip and the image list.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: a four-row table holding the header, the button bar with the total
        /// labels and language box, the grid, and the string panel with a fixed height of 360. It
        /// also wires every grid and text box event handled above.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();

            this.AchievementGrid = new DataGridView();
            this.MainPanel = new Panel();
            this.AchievementLoc = new Panel();
            this.RewardNameBox = new NamedTextBox();
            this.AchievementArt = new NamedIcon();
            this.CurrentAchievementHdr = new NamedHeader();
            this.AchievementUnlockedBox = new NamedTextBox();
            this.AchievementTitleBox = new NamedTextBox();
            this.AchievementLockedBox = new NamedTextBox();
            this.panel1 = new Panel();
            this.EditLocBtn = new Button();
            this.ValidateBtn = new Button();
            this.LanguageBox = new ComboBox();
            this.label1 = new Label();
            this.TrophyTotalLbl = new Label();
            this.GamerScoreLbl = new Label();
            this.TotalAchievementsLbl = new Label();
            this.MoveDownButton = new Button();
            this.MoveUpButton = new Button();
            this.DuplicateButton = new Button();
            this.RemoveButton = new Button();
            this.AddButton = new Button();
            this.namedHeader1 = new NamedHeader();
            this.AchievementsToolTip = new ToolTip(components);
            this.imageList1 = new ImageList(components);
            this.TableLayoutPanel = new TableLayoutPanel();
            ((ISupportInitialize)this.AchievementGrid).BeginInit();
            this.MainPanel.SuspendLayout();
            this.AchievementLoc.SuspendLayout();
            this.panel1.SuspendLayout();
            this.TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            this.AchievementGrid.AllowUserToAddRows = false;
            this.AchievementGrid.AllowUserToDeleteRows = false;
            this.AchievementGrid.AllowUserToResizeRows = false;
            this.AchievementGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.AchievementGrid.BackgroundColor = SystemColors.Window;
            this.AchievementGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            defaultStyle.BackColor = SystemColors.Window;
            defaultStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.SelectionBackColor = Color.NavajoWhite;
            defaultStyle.SelectionForeColor = SystemColors.ControlText;
            defaultStyle.WrapMode = DataGridViewTriState.False;
            this.AchievementGrid.DefaultCellStyle = defaultStyle;
            this.AchievementGrid.Dock = DockStyle.Fill;
            this.AchievementGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.AchievementGrid.Location = new Point(3, 80);
            this.AchievementGrid.MultiSelect = false;
            this.AchievementGrid.Name = "AchievementGrid";
            this.AchievementGrid.RowHeadersVisible = false;
            this.AchievementGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.AchievementGrid.Size = new Size(1267, 297);
            this.AchievementGrid.TabIndex = 0;
            this.AchievementGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.AchievementGrid_CellBeginEdit);
            this.AchievementGrid.CellContentDoubleClick += new DataGridViewCellEventHandler(this.AchievementGrid_CellContentDoubleClick);
            this.AchievementGrid.CellEndEdit += new DataGridViewCellEventHandler(this.AchievementGrid_CellEndEdit);
            this.AchievementGrid.CellLeave += new DataGridViewCellEventHandler(this.AchievementGrid_CellLeave);
            this.AchievementGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.AchievementGrid_CellMouseClick);
            this.AchievementGrid.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.AchievementGrid_CellMouseDoubleClick);
            this.AchievementGrid.CellMouseEnter += new DataGridViewCellEventHandler(this.AchievementGrid_CellMouseEnter);
            this.AchievementGrid.CellMouseLeave += new DataGridViewCellEventHandler(this.AchievementGrid_CellMouseLeave);
            this.AchievementGrid.CellParsing += new DataGridViewCellParsingEventHandler(this.AchievementGrid_CellParsing);
            this.AchievementGrid.CellValueChanged += new DataGridViewCellEventHandler(this.AchievementGrid_CellValueChanged);
            this.AchievementGrid.CurrentCellDirtyStateChanged += new EventHandler(this.AchievementGrid_CurrentCellDirtyStateChanged);
            this.AchievementGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.AchievementGrid_EditingControlShowing);
            this.AchievementGrid.RowsAdded += new DataGridViewRowsAddedEventHandler(this.AchievementGrid_RowsAdded);
            this.AchievementGrid.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.AchievementGrid_RowsRemoved);
            this.AchievementGrid.SelectionChanged += new EventHandler(this.AchievementGrid_SelectionChanged);
            this.AchievementGrid.MouseEnter += new EventHandler(this.AchievementGrid_MouseEnter);
            this.MainPanel.AutoSize = true;
            this.MainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MainPanel.Controls.Add(this.TableLayoutPanel);
            this.MainPanel.Dock = DockStyle.Fill;
            this.MainPanel.Location = new Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new Size(1273, 740);
            this.MainPanel.TabIndex = 1;
            this.AchievementLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AchievementLoc.Controls.Add(this.RewardNameBox);
            this.AchievementLoc.Controls.Add(this.AchievementArt);
            this.AchievementLoc.Controls.Add(this.CurrentAchievementHdr);
            this.AchievementLoc.Controls.Add(this.AchievementUnlockedBox);
            this.AchievementLoc.Controls.Add(this.AchievementTitleBox);
            this.AchievementLoc.Controls.Add(this.AchievementLockedBox);
            this.AchievementLoc.Location = new Point(3, 383);
            this.AchievementLoc.Name = "AchievementLoc";
            this.AchievementLoc.Size = new Size(1267, 354);
            this.AchievementLoc.TabIndex = 26;
            this.RewardNameBox.BoxFont = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.RewardNameBox.Header = "Reward Name (Optional)";
            this.RewardNameBox.IsPassword = false;
            this.RewardNameBox.Location = new Point(4, 260);
            this.RewardNameBox.Margin = new Padding(4);
            this.RewardNameBox.MaxChars = 120;
            this.RewardNameBox.Multiline = false;
            this.RewardNameBox.Name = "RewardNameBox";
            this.RewardNameBox.Size = new Size(551, 44);
            this.RewardNameBox.TabIndex = 27;
            this.RewardNameBox.TitleFont = new Font("Calibri", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.RewardNameBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.RewardNameBox_OnValueChanged);
            this.AchievementArt.Header = "Art";
            this.AchievementArt.Icon = Resources.icon_circle_question_mark;
            this.AchievementArt.IconBorder = BorderStyle.FixedSingle;
            this.AchievementArt.IconSizeMode = PictureBoxSizeMode.CenterImage;
            this.AchievementArt.Location = new Point(907, 41);
            this.AchievementArt.Margin = new Padding(4);
            this.AchievementArt.Name = "AchievementArt";
            this.AchievementArt.Padding = new Padding(0, 0, 0, 1);
            this.AchievementArt.Size = new Size(341, 262);
            this.AchievementArt.TabIndex = 26;
            this.CurrentAchievementHdr.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CurrentAchievementHdr.AutoSize = true;
            this.CurrentAchievementHdr.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CurrentAchievementHdr.Header = "Current Achievement";
            this.CurrentAchievementHdr.Location = new Point(3, 3);
            this.CurrentAchievementHdr.Margin = new Padding(4);
            this.CurrentAchievementHdr.Name = "CurrentAchievementHdr";
            this.CurrentAchievementHdr.Size = new Size(1245, 29);
            this.CurrentAchievementHdr.TabIndex = 25;
            this.AchievementUnlockedBox.BoxFont = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.AchievementUnlockedBox.Header = "Unlocked Description";
            this.AchievementUnlockedBox.IsPassword = false;
            this.AchievementUnlockedBox.Location = new Point(3, 173);
            this.AchievementUnlockedBox.Margin = new Padding(4);
            this.AchievementUnlockedBox.MaxChars = 32767;
            this.AchievementUnlockedBox.Multiline = true;
            this.AchievementUnlockedBox.Name = "AchievementUnlockedBox";
            this.AchievementUnlockedBox.Size = new Size(882, 89);
            this.AchievementUnlockedBox.TabIndex = 24;
            this.AchievementUnlockedBox.TitleFont = new Font("Calibri", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.AchievementUnlockedBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.AchievementUnlockedBox_OnValueChanged);
            this.AchievementTitleBox.BoxFont = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.AchievementTitleBox.Header = "Title String";
            this.AchievementTitleBox.IsPassword = false;
            this.AchievementTitleBox.Location = new Point(3, 41);
            this.AchievementTitleBox.Margin = new Padding(4);
            this.AchievementTitleBox.MaxChars = 33;
            this.AchievementTitleBox.Multiline = false;
            this.AchievementTitleBox.Name = "AchievementTitleBox";
            this.AchievementTitleBox.Size = new Size(551, 44);
            this.AchievementTitleBox.TabIndex = 22;
            this.AchievementTitleBox.TitleFont = new Font("Calibri", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.AchievementTitleBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.AchievementTitleBox_OnValueChanged);
            this.AchievementLockedBox.BoxFont = new Font("Calibri", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.AchievementLockedBox.Header = "Locked Description";
            this.AchievementLockedBox.IsPassword = false;
            this.AchievementLockedBox.Location = new Point(3, 90);
            this.AchievementLockedBox.Margin = new Padding(4);
            this.AchievementLockedBox.MaxChars = 32767;
            this.AchievementLockedBox.Multiline = true;
            this.AchievementLockedBox.Name = "AchievementLockedBox";
            this.AchievementLockedBox.Size = new Size(882, 87);
            this.AchievementLockedBox.TabIndex = 23;
            this.AchievementLockedBox.TitleFont = new Font("Calibri", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.AchievementLockedBox.OnValueChanged += new NamedTextBox.ValueChangedHandler(this.AchievementLockedBox_OnValueChanged);
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.EditLocBtn);
            this.panel1.Controls.Add(this.ValidateBtn);
            this.panel1.Controls.Add(this.LanguageBox);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.TrophyTotalLbl);
            this.panel1.Controls.Add(this.GamerScoreLbl);
            this.panel1.Controls.Add(this.TotalAchievementsLbl);
            this.panel1.Controls.Add(this.MoveDownButton);
            this.panel1.Controls.Add(this.MoveUpButton);
            this.panel1.Controls.Add(this.DuplicateButton);
            this.panel1.Controls.Add(this.RemoveButton);
            this.panel1.Controls.Add(this.AddButton);
            this.panel1.Location = new Point(3, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1267, 34);
            this.panel1.TabIndex = 21;
            this.EditLocBtn.BackgroundImageLayout = ImageLayout.Zoom;
            this.EditLocBtn.FlatStyle = FlatStyle.Flat;
            this.EditLocBtn.Image = Resources.icon_database;
            this.EditLocBtn.Location = new Point(180, 1);
            this.EditLocBtn.Name = "EditLocBtn";
            this.EditLocBtn.Size = new Size(30, 30);
            this.EditLocBtn.TabIndex = 12;
            this.AchievementsToolTip.SetToolTip(this.EditLocBtn, "Edit all achievement localizations");
            this.EditLocBtn.UseVisualStyleBackColor = true;
            this.EditLocBtn.Click += new EventHandler(this.EditLocBtn_Click);
            this.ValidateBtn.FlatStyle = FlatStyle.Flat;
            this.ValidateBtn.Image = Resources.icon_check;
            this.ValidateBtn.Location = new Point(216, 1);
            this.ValidateBtn.Name = "ValidateBtn";
            this.ValidateBtn.Size = new Size(30, 30);
            this.ValidateBtn.TabIndex = 11;
            this.AchievementsToolTip.SetToolTip(this.ValidateBtn, "Validate the achievement config");
            this.ValidateBtn.UseVisualStyleBackColor = true;
            this.ValidateBtn.Click += new EventHandler(this.ValidateBtn_Click);
            this.LanguageBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LanguageBox.FormattingEnabled = true;
            this.LanguageBox.Location = new Point(1119, 7);
            this.LanguageBox.Name = "LanguageBox";
            this.LanguageBox.Size = new Size(145, 21);
            this.LanguageBox.TabIndex = 10;
            this.LanguageBox.SelectedIndexChanged += new EventHandler(this.LanguageBox_SelectedIndexChanged);
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.label1.Location = new Point(1037, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(76, 19);
            this.label1.TabIndex = 9;
            this.label1.Text = "Language:";
            this.TrophyTotalLbl.BackColor = Color.DarkGreen;
            this.TrophyTotalLbl.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.TrophyTotalLbl.ForeColor = SystemColors.ControlLightLight;
            this.TrophyTotalLbl.Location = new Point(644, 0);
            this.TrophyTotalLbl.Name = "TrophyTotalLbl";
            this.TrophyTotalLbl.Padding = new Padding(2);
            this.TrophyTotalLbl.Size = new Size(190, 32);
            this.TrophyTotalLbl.TabIndex = 7;
            this.TrophyTotalLbl.Text = "Trophy Points: 0";
            this.TrophyTotalLbl.TextAlign = ContentAlignment.MiddleCenter;
            this.AchievementsToolTip.SetToolTip(this.TrophyTotalLbl, "OK");
            this.GamerScoreLbl.BackColor = Color.DarkGreen;
            this.GamerScoreLbl.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.GamerScoreLbl.ForeColor = SystemColors.ControlLightLight;
            this.GamerScoreLbl.Location = new Point(448, 0);
            this.GamerScoreLbl.Name = "GamerScoreLbl";
            this.GamerScoreLbl.Size = new Size(190, 32);
            this.GamerScoreLbl.TabIndex = 6;
            this.GamerScoreLbl.Text = "Total Gamerscore: 0";
            this.GamerScoreLbl.TextAlign = ContentAlignment.MiddleCenter;
            this.AchievementsToolTip.SetToolTip(this.GamerScoreLbl, "OK");
            this.TotalAchievementsLbl.BackColor = Color.DarkGreen;
            this.TotalAchievementsLbl.Font = new Font("Calibri", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.TotalAchievementsLbl.ForeColor = SystemColors.ControlLightLight;
            this.TotalAchievementsLbl.Location = new Point(252, 0);
            this.TotalAchievementsLbl.Name = "TotalAchievementsLbl";
            this.TotalAchievementsLbl.Padding = new Padding(2);
            this.TotalAchievementsLbl.Size = new Size(190, 32);
            this.TotalAchievementsLbl.TabIndex = 5;
            this.TotalAchievementsLbl.Text = "Total Achievements: 0";
            this.TotalAchievementsLbl.TextAlign = ContentAlignment.MiddleCenter;
            this.AchievementsToolTip.SetToolTip(this.TotalAchievementsLbl, "OK");
            this.MoveDownButton.FlatStyle = FlatStyle.Flat;
            this.MoveDownButton.Image = Resources.icon_down_arrow;
            this.MoveDownButton.Location = new Point(144, 1);
            this.MoveDownButton.Name = "MoveDownButton";
            this.MoveDownButton.Size = new Size(30, 30);
            this.MoveDownButton.TabIndex = 4;
            this.AchievementsToolTip.SetToolTip(this.MoveDownButton, "Move the selected achievement down");
            this.MoveDownButton.UseVisualStyleBackColor = true;
            this.MoveDownButton.Click += new EventHandler(this.MoveDownButton_Click);
            this.MoveUpButton.FlatStyle = FlatStyle.Flat;
            this.MoveUpButton.Image = Resources.icon_up_arrow;
            this.MoveUpButton.Location = new Point(108, 1);
            this.MoveUpButton.Name = "MoveUpButton";
            this.MoveUpButton.Size = new Size(30, 30);
            this.MoveUpButton.TabIndex = 3;
            this.AchievementsToolTip.SetToolTip(this.MoveUpButton, "Move the selected achievement up");
            this.MoveUpButton.UseVisualStyleBackColor = true;
            this.MoveUpButton.Click += new EventHandler(this.MoveUpButton_Click);
            this.DuplicateButton.FlatStyle = FlatStyle.Flat;
            this.DuplicateButton.Image = Resources.icon_duplicate;
            this.DuplicateButton.Location = new Point(72, 1);
            this.DuplicateButton.Name = "DuplicateButton";
            this.DuplicateButton.Size = new Size(30, 30);
            this.DuplicateButton.TabIndex = 2;
            this.AchievementsToolTip.SetToolTip(this.DuplicateButton, "Duplicate the selected achievement");
            this.DuplicateButton.UseVisualStyleBackColor = true;
            this.DuplicateButton.Click += new EventHandler(this.DuplicateButton_Click);
            this.RemoveButton.FlatStyle = FlatStyle.Flat;
            this.RemoveButton.Image = Resources.icon_remove_red;
            this.RemoveButton.Location = new Point(36, 1);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new Size(30, 30);
            this.RemoveButton.TabIndex = 1;
            this.AchievementsToolTip.SetToolTip(this.RemoveButton, "Remove the selected achievement");
            this.RemoveButton.UseVisualStyleBackColor = true;
            this.RemoveButton.Click += new EventHandler(this.RemoveButton_Click);
            this.AddButton.FlatStyle = FlatStyle.Flat;
            this.AddButton.ForeColor = SystemColors.ControlText;
            this.AddButton.Image = Resources.icon_add;
            this.AddButton.Location = new Point(0, 1);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new Size(30, 30);
            this.AddButton.TabIndex = 0;
            this.AchievementsToolTip.SetToolTip(this.AddButton, "Add a new achievement");
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new EventHandler(this.AddButton_Click);
            this.namedHeader1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.namedHeader1.AutoSize = true;
            this.namedHeader1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.namedHeader1.Header = "Achievements";
            this.namedHeader1.Location = new Point(4, 4);
            this.namedHeader1.Margin = new Padding(4);
            this.namedHeader1.Name = "namedHeader1";
            this.namedHeader1.Size = new Size(1265, 29);
            this.namedHeader1.TabIndex = 20;
            this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.TransparentColor = Color.Transparent;
            this.TableLayoutPanel.ColumnCount = 1;
            this.TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.TableLayoutPanel.Controls.Add(this.AchievementLoc, 0, 3);
            this.TableLayoutPanel.Controls.Add(this.panel1, 0, 1);
            this.TableLayoutPanel.Controls.Add(this.AchievementGrid, 0, 2);
            this.TableLayoutPanel.Controls.Add(this.namedHeader1, 0, 0);
            this.TableLayoutPanel.Dock = DockStyle.Fill;
            this.TableLayoutPanel.Location = new Point(0, 0);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 4;
            this.TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 360f));
            this.TableLayoutPanel.Size = new Size(1273, 740);
            this.TableLayoutPanel.TabIndex = 27;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.MainPanel);
            this.Name = "AchievementEditorView";
            this.Padding = new Padding(0, 0, 12, 0);
            this.Size = new Size(1285, 740);
            ((ISupportInitialize)this.AchievementGrid).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.AchievementLoc.ResumeLayout(false);
            this.AchievementLoc.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
