using System;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// The editors' grid rows: each carries the object it shows, which the editors hand back to
    /// the project.
    /// </summary>
    public class AchievementGridViewRow : DataGridViewRow
    {
        public Achievement Achievement;
    }

    public class AchievementGroupGridViewRow : DataGridViewRow
    {
        public AchievementGroup Data;
    }

    public class ActivityItemRow : DataGridViewRow
    {
        public ActivityItem Data;
    }

    public class ActivityRow : DataGridViewRow
    {
        public Activity Data;
    }

    public class ActivityZoneRow : DataGridViewRow
    {
        public ActivityZone Data;
    }

    public class ActivitySubCategoryRow : DataGridViewRow
    {
        public ActivitySubCategory Data;
    }

    /// <summary>
    /// A row of a rich presence list: a string, a set, a set member or a token. Its name shows in
    /// the first cell and its text in the tooltip.
    /// </summary>
    public class PresenceRow : DataGridViewRow
    {
        private object _data;

        public static void SetupTable(SelectionDataGridView grid)
        {
            DataGridViewTextBoxColumn name = grid.AddTextColumn("Name", true);
            name.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Mono draws no text in the first row of a grid without headers when the cell has
            // vertical padding.
            name.DefaultCellStyle.Padding = new Padding(6, 0, 6, 0);
            grid.AddSelectionColumns();
        }

        public void Init(SelectionDataGridView grid)
        {
            CreateCells(grid);
            Height = 34;
        }

        public object Data
        {
            get { return _data; }
            set
            {
                _data = value;
                DataGridViewCell cell = Cells[SelectionDataGridView.ID_IDX];
                if (_data is RichPresenceString str)
                {
                    cell.Value = str.StringName;
                    cell.ToolTipText = str.PresenceString[Global.ENGLISH] + Environment.NewLine + str.Tokens.Count + " token" + (str.Tokens.Count == 1 ? string.Empty : "s");
                }
                else if (_data is RichPresenceSet set)
                {
                    cell.Value = set.SetName;
                    cell.ToolTipText = set.SetDescription;
                }
                else if (_data is GameConfigString member)
                {
                    cell.Value = member.Key;
                    cell.ToolTipText = member[Global.ENGLISH];
                }
                else if (_data is string token)
                {
                    cell.Value = token;
                }
            }
        }
    }

    /// <summary>
    /// A task of the selected activity: id, name, hidden and required.
    /// </summary>
    public class ActivityTaskRow : DataGridViewRow
    {
        public const int NAME_IDX = 1;
        public const int HIDDEN_IDX = 2;
        public const int REQUIRED_IDX = 3;
        private ActivityTask _data;

        public static void SetupTable(SelectionDataGridView grid)
        {
            grid.AddTextColumn("Object Id", false);
            grid.AddTextColumn("Name", true);
            grid.AddCheckboxColumn("Hidden").Width = 50;
            grid.AddCheckboxColumn("Required").Width = 60;
            grid.AddSelectionColumns();
        }

        public void Init(SelectionDataGridView grid)
        {
            CreateCells(grid);
            Height = 34;
        }

        public ActivityTask Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Cells[SelectionDataGridView.ID_IDX].Value = _data.ObjectId;
                Cells[NAME_IDX].Value = _data.FriendlyName;
                Cells[HIDDEN_IDX].Value = _data.Hidden;
                Cells[REQUIRED_IDX].Value = _data.Required;
            }
        }
    }

    /// <summary>
    /// A sub-task of the selected task: id and hidden.
    /// </summary>
    public class ActivitySubTaskRow : DataGridViewRow
    {
        public const int HIDDEN_IDX = 1;
        private ActivitySubTask _data;

        public static void SetupTable(SelectionDataGridView grid)
        {
            grid.AddTextColumn("Object Id", false);
            grid.AddCheckboxColumn("Hidden").Width = 50;
            grid.AddSelectionColumns();
        }

        public void Init(SelectionDataGridView grid)
        {
            CreateCells(grid);
            Height = 34;
        }

        public ActivitySubTask Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Cells[SelectionDataGridView.ID_IDX].Value = _data.ObjectId;
                Cells[HIDDEN_IDX].Value = _data.Hidden;
            }
        }
    }
}
