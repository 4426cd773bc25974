using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// The columns every activity item table starts with: id, name, hidden and its PS5 image.
    /// Views add their own columns after the image.
    /// </summary>
    public static class ActivityColumns
    {
        public const int OBJECT_ID_IDX = 0;
        public const int NAME_IDX = 1;
        public const int HIDDEN_IDX = 2;
        public const int PS5IMAGE_IDX = 3;

        public static void SetupTable(ExtendedDataGridView grid, string imageColumnName)
        {
            grid.AddTextColumn("Object Id", true).AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.AddTextColumn("Name", true);
            grid.AddCheckboxColumn("Hidden").AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.AddImageColumn(imageColumnName).AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Fills the shared cells of a row made with CreateCells; the name in the given language.
        /// </summary>
        public static void InitRow(ExtendedDataGridView grid, ActivityItem item, DataGridViewRow row, string languageCode)
        {
            row.Cells[OBJECT_ID_IDX].Value = item.ObjectId;
            grid.SetGameConfigCell(row.Cells[NAME_IDX], item.Name, languageCode);
            row.Cells[HIDDEN_IDX].Value = item.Hidden;
            row.Cells[PS5IMAGE_IDX].Value = ImageController.LoadImage(item.PS5ImagePath)?.Image;
            row.Height = 34;
        }
    }
}
