/*
 * Extends the grid with helpers that add padded text, combo box, checkbox and image columns, and
 * that remove the selected rows or move one of them by a row. Image cells are filled through a
 * file dialog checked by an ImageValidataion, and localized strings fall back to English shown in
 * gray. Under Mono, combo box cells are kept on item values: the editing box is first set to the
 * cell's item, and display text committed to a cell is swapped for its item value. Static Get
 * helpers turn cell values into typed results, with null giving a default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;
using ServiceConfig.Controller;

namespace ServiceConfig.View
{
    public class ExtendedDataGridView : DataGridView
    {
        /// <summary>
        /// The normal text colors that SetGameConfigCell puts back on a cell once it shows its own
        /// locale's text instead of the gray fallback.
        /// </summary>
        private Color _ForeColor;
        private Color _SelectionForeColor;
        private IContainer components;

        public ExtendedDataGridView()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // This captures DefaultCellStyle as it stands during construction. A style set later
            // is not seen until RefreshDefaultColors is called again.
            RefreshDefaultColors();
        }

        /// <summary>
        /// 設計工具設定完 Designer 窗格後要呼叫。
        /// </summary>
        public void RefreshDefaultColors()
        {
            _ForeColor = this.DefaultCellStyle.ForeColor;
            _SelectionForeColor = this.DefaultCellStyle.SelectionForeColor;
        }

        /// <summary>
        /// The padding is set after the column is added. This still works because DefaultCellStyle
        /// belongs to the column. The result is a 6-pixel margin on all four sides of every cell.
        /// </summary>
        public DataGridViewTextBoxColumn AddTextColumn(string name, bool readOnly)
        {
            var textColumn = new DataGridViewTextBoxColumn();
            textColumn.Name = name;
            textColumn.ReadOnly = readOnly;
            this.Columns.Add(textColumn);
            
            var margin = new Padding(6);
            textColumn.DefaultCellStyle.Padding = margin;
            return textColumn;
        }

        /// <summary>
        /// Each element of src becomes one choice. With no ValueMember set, ItemValue treats the
        /// element itself as the cell value. DisplayStyle Nothing draws the cell without a
        /// drop-down button.
        /// </summary>
        public DataGridViewComboBoxColumn AddComboBoxColumn(string name, Type valueType, Array src) 
        {
            var col = new DataGridViewComboBoxColumn();
            col.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            col.ValueType = valueType;
            col.DataSource = src;
            col.Name = name;
            var margin = new Padding(5);
            col.DefaultCellStyle.Padding = margin;
            this.Columns.Add(col);
            return col;
        }

        public DataGridViewCheckBoxColumn AddCheckboxColumn(string name)
        {
            var col = new DataGridViewCheckBoxColumn();
            col.Name = name;
            this.Columns.Add(col);
            return col;
        }

        public DataGridViewImageColumn AddImageColumn(string name)
        {
            var imgCol = new DataGridViewImageColumn();
            imgCol.Name = name;
            imgCol.ImageLayout = DataGridViewImageCellLayout.Zoom;
            // A null NullValue makes empty cells draw nothing, instead of the default placeholder
            // image.
            imgCol.DefaultCellStyle.NullValue = null;
            imgCol.MinimumWidth = 64;
            var margin = new Padding(10, 1, 10, 1);
            imgCol.DefaultCellStyle.Padding = margin;
            this.Columns.Add(imgCol);
            return imgCol;
        }

        public void ClearImage(int row, int col)
        {
            var img = Rows[row].Cells[col].Value;

            Rows[row].Cells[col].Value = null;
        }

        /// <summary>
        /// This returns false only when no whole row is selected. Otherwise every row listed in
        /// SelectedRows is removed.
        /// </summary>
        public bool RemoveSelection()
        {
            if (this.SelectedRows.Count == 0)
                return false;

            foreach (DataGridViewRow r in this.SelectedRows)
            {
                this.Rows.RemoveAt(r.Index);
            }
            return true;
        }

        public void SelectLast()
        {
            if (Rows.Count > 0)
            {
                this.ClearSelection();
                Rows[Rows.Count - 1].Selected = true;
            }
        }

        /// <summary>
        /// Only the first selected row moves. It is removed and inserted one place higher, then
        /// selected again. Returns true whenever a row is selected, even when nothing moves: a row
        /// at index 3 goes to 2, but a row at index 0 stays.
        /// </summary>
        public bool MoveSelectionUp()
        {
            if (this.SelectedRows.Count == 0)
                return false;

            DataGridViewRow temp = this.SelectedRows[0];
            int current = temp.Index;
            if (current > 0)
            {
                int target = current - 1;
                this.Rows.RemoveAt(current);
                this.Rows.Insert(target, temp);
                this.Rows[target].Selected = true;
            }
            return true;
        }

        /// <summary>
        /// This mirrors MoveSelectionUp in the other direction, so the last row stays put while
        /// still returning true.
        /// </summary>
        public bool MoveSelectionDown()
        {
            if (this.SelectedRows.Count == 0)
                return false;

            DataGridViewRow temp = this.SelectedRows[0];
            int current = temp.Index;
            if (current < this.Rows.Count - 1)
            {
                int target = current + 1;
                this.Rows.RemoveAt(current);
                this.Rows.Insert(target, temp);
                this.Rows[target].Selected = true;
            }
            return true;
        }

        /// <summary>
        /// A right click on a filled cell clears both the image and path. A left click on an empty
        /// cell opens the picker. Any other click, including a left click on a filled cell, changes
        /// nothing and returns false.
        /// </summary>
        public bool EditImageCell(
            ref string path, 
            ImageValidataion validator,
            DataGridViewCell cell, 
            DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && cell.Value != null)
            {
                cell.Value = null;
                path = "";
                return true;
            }
            return e.Button == MouseButtons.Left && cell.Value == null && SetImageCell(ref path, validator, cell);
        }

        /// <summary>
        /// The dialog opens at Global.FileOpenPath, or the current directory if that is empty. Any
        /// chosen file name is written back before validation runs. A failed check shows reason and
        /// returns false. After a passing check this returns true even if LoadImage gives null,
        /// leaving cell and path unchanged. Cancel returns false.
        /// </summary>
        public bool SetImageCell(
            ref string path,
            ImageValidataion validator,
            DataGridViewCell cell)
        {
            // This is the text shown if the validator fails without setting a reason of its own.
            string reason = "Unexpected error";
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = Global.FileOpenPath;
            openFileDialog1.Title = validator.SupportedFormat;
            if (string.IsNullOrEmpty(openFileDialog1.InitialDirectory))
            {
                openFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            }
            openFileDialog1.Filter = "PNG Files (*.png)|*.png|All files (*.*)|*";
            openFileDialog1.FilterIndex = 0;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Global.FileOpenPath = openFileDialog1.FileName;
                if (validator.Validate(openFileDialog1.FileName, ref reason))
                {
                    var img = ImageController.LoadImage(openFileDialog1.FileName);
                    if (img != null)
                    {
                        cell.Value = img.Image;
                        path = openFileDialog1.FileName;
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(reason);
                }
            }
            return false;
        }

        /// <summary>
        /// The locale's text is shown in normal colors when the locale is English or its text is
        /// non-empty, even if the English text is itself empty. Otherwise the English text is shown
        /// in dark gray, so an untranslated entry is visible.
        /// </summary>
        public void SetGameConfigCell(DataGridViewCell cell, GameConfigString text, string locale)
        {
            if (locale == Global.ENGLISH || text[locale].Length > 0)
            {
                cell.Value = text[locale];
                cell.Style.ForeColor = _ForeColor;
                cell.Style.SelectionForeColor = _SelectionForeColor;
            }
            else
            {
                cell.Value = text[Global.ENGLISH];
                cell.Style.ForeColor = Color.DarkGray;
                cell.Style.SelectionForeColor = Color.DarkGray;
            }
        }

        /// <summary>
        /// Mono commits a choice in a combo box cell as the text it shows and raises no
        /// CellParsing, where .NET stores the item, or its ValueMember, that the text stands for.
        /// Returns that value when the cell holds such a text, else null.
        /// </summary>
        public static object ChosenValue(DataGridViewCell cell)
        {
            object chosen = null;
            if (cell is DataGridViewComboBoxCell combo && combo.Value is string text && combo.DataSource is IEnumerable items)
            {
                foreach (object item in items)
                {
                    object value = ItemValue(combo, item);
                    if (Equals(value, text))
                    {
                        // Already a value.
                        return null;
                    }
                    // The shown text is the item's ToString when there is no DisplayMember, or
                    // else the DisplayMember property read through TypeDescriptor.
                    string shown = string.IsNullOrEmpty(combo.DisplayMember) ? item.ToString() : Convert.ToString(TypeDescriptor.GetProperties(item)[combo.DisplayMember].GetValue(item));
                    // The first item whose shown text matches is kept. The loop still runs on so a
                    // later item whose value equals the text can return null. For example, a text
                    // of "Fast" matching the Name of the item whose Id is 2 yields 2.
                    if (chosen == null && shown == text)
                    {
                        chosen = value;
                    }
                }
            }
            return chosen;
        }

        /// <summary>
        /// .NET's editing combo box starts on the cell's value. Mono's starts on the item that its
        /// DataSource is at, and commits it when the edit ends, so the cell's item is selected.
        /// </summary>
        public static void SelectShownItem(DataGridViewCell cell, Control editingControl)
        {
            if (cell is DataGridViewComboBoxCell combo && editingControl is ComboBox box && combo.DataSource is IEnumerable items)
            {
                foreach (object item in items)
                {
                    // Items are matched by ItemValue. When no item matches, the box is left where
                    // it was.
                    if (Equals(ItemValue(combo, item), cell.Value))
                    {
                        box.SelectedItem = item;
                        return;
                    }
                }
            }
        }

        private static object ItemValue(DataGridViewComboBoxCell combo, object item)
        {
            return string.IsNullOrEmpty(combo.ValueMember) ? item : TypeDescriptor.GetProperties(item)[combo.ValueMember].GetValue(item);
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            // This runs before the base raises the event, so handlers already find the box on the
            // cell's item.
            SelectShownItem(CurrentCell, e.Control);
            base.OnEditingControlShowing(e);
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            // Header indexes of -1 are skipped. The converted value is either not a string or
            // equals an item's value, so ChosenValue returns null on the repeat pass. Subscribers
            // therefore see only the converted value, once.
            object chosen = e.RowIndex >= 0 && e.ColumnIndex >= 0 ? ChosenValue(Rows[e.RowIndex].Cells[e.ColumnIndex]) : null;
            if (chosen != null)
            {
                // Raises this event again, with the value.
                Rows[e.RowIndex].Cells[e.ColumnIndex].Value = chosen;
                return;
            }
            base.OnCellValueChanged(e);
        }

        /// <summary>
        /// Each Get helper maps null to a default: 0, false, empty string or null. Convert and the
        /// Image cast throw on values they cannot turn into that type.
        /// </summary>
        public static int GetInt(Object c)
        {
            return c == null ? 0 : Convert.ToInt32(c);
        }

        public static UInt64 GetUInt64(Object c)
        {
            // The text "N/A" counts as zero, the same as null.
            return c == null ? (UInt64)0 : (c.ToString() == "N/A" ? (UInt64)0 : Convert.ToUInt64(c));
        }

        public static bool GetBool(Object c)
        {
            return c != null && Convert.ToBoolean(c);
        }

        public static string GetString(Object c)
        {
            return c == null ? String.Empty : c.ToString();
        }

        public static Image GetImage(Object c)
        {
            return c == null ? null : (Image)c;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
