/*
 * Stacks a header, a toolbar and a grid. The toolbar buttons and the language box only raise
 * events; the control itself never adds or moves rows, it only clears them. The grid allows
 * full-row single selection and programmatic editing only, and users cannot add or delete rows.
 * The grid's selection, cell and mouse events are raised again with this control as sender.
 * SetupProject clears the grid and refills the language box, and changing that box's selection
 * raises OnLanguageChanged with Locale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;
using ServiceConfig.Properties;

namespace ServiceConfig.View
{
    /// <summary>
    /// An editor's table: its header, a tool bar (add, remove, duplicate, move up and down, edit
    /// localizations, validate) whose buttons raise the events the views handle, the language the
    /// table shows, and the grid. The views add, move and remove the rows themselves.
    /// </summary>
    public class NamedDataGridView : UserControl
    {
        /// <summary>
        /// The handler returns whether validation passed, and Validate_Click turns the result into
        /// a message.
        /// </summary>
        public delegate bool ValidateHandler();
        public delegate void LanguageChangedHandler(Language language);

        public event EventHandler OnAdd;
        public event EventHandler OnRemove;
        public event EventHandler OnDuplicate;
        public event EventHandler OnMoveUp;
        public event EventHandler OnMoveDown;
        public event EventHandler OnEditLocalizations;
        public event EventHandler OnSelectionChanged;
        public event EventHandler OnCellValueChanged;
        public event DataGridViewCellMouseEventHandler OnCellMouseClick;
        public event DataGridViewCellMouseEventHandler OnCellMouseDoubleClick;
        public event ValidateHandler OnValidate;
        public event LanguageChangedHandler OnLanguageChanged;

        /// <summary>
        /// Public so that owners can add columns and rows to the grid directly.
        /// </summary>
        public ExtendedDataGridView DataGrid;
        private NamedHeader TableHeader;
        private Panel ToolBar;
        private ComboBox LanguageBox;
        private ToolTip Tips;

        public NamedDataGridView()
        {
            TableHeader = new NamedHeader();
            TableHeader.Dock = DockStyle.Top;
            Tips = new ToolTip();

            ToolBar = new Panel();
            ToolBar.Dock = DockStyle.Top;
            // A height of 34 fits the 30-pixel buttons, which are placed at y 1.
            ToolBar.Height = 34;
            // Each button's x comes from how many controls the toolbar already holds: Add at 0,
            // Remove at 36, and so on up to Validate at 216.
            AddTool("AddButton", Resources.icon_add, "Add", () => OnAdd?.Invoke(this, EventArgs.Empty));
            AddTool("RemoveButton", Resources.icon_remove_red, "Remove the selection", () => OnRemove?.Invoke(this, EventArgs.Empty));
            AddTool("DuplicateButton", Resources.icon_duplicate, "Duplicate the selection", () => OnDuplicate?.Invoke(this, EventArgs.Empty));
            AddTool("MoveUpButton", Resources.icon_up_arrow, "Move the selection up", () => OnMoveUp?.Invoke(this, EventArgs.Empty));
            AddTool("MoveDownButton", Resources.icon_down_arrow, "Move the selection down", () => OnMoveDown?.Invoke(this, EventArgs.Empty));
            AddTool("EditLocBtn", Resources.icon_database, "Edit all localizations", () => OnEditLocalizations?.Invoke(this, EventArgs.Empty));
            // Validate has its own method because it has to read the handler's result rather than
            // only raise an event.
            AddTool("ValidateBtn", Resources.icon_check, "Validate", Validate_Click);

            LanguageBox = new ComboBox();
            LanguageBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The box is docked right and added after all the buttons, so it sits at the right
            // edge and does not shift their positions.
            LanguageBox.Dock = DockStyle.Right;
            LanguageBox.Width = 160;
            // Also raised when SetupProject selects the starting language.
            LanguageBox.SelectedIndexChanged += (s, e) => OnLanguageChanged?.Invoke(Locale);
            ToolBar.Controls.Add(LanguageBox);

            DataGrid = new ExtendedDataGridView();
            DataGrid.Dock = DockStyle.Fill;
            DataGrid.AllowUserToAddRows = false;
            DataGrid.AllowUserToDeleteRows = false;
            DataGrid.AllowUserToResizeRows = false;
            DataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DataGrid.BackgroundColor = SystemColors.Window;
            // Cells enter edit mode only when code calls BeginEdit, so clicks alone never start an
            // edit.
            DataGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            DataGrid.MultiSelect = false;
            DataGrid.RowHeadersVisible = false;
            DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Raised with this control as sender, so handlers reach the grid through DataGrid
            // rather than through sender.
            DataGrid.SelectionChanged += (s, e) => OnSelectionChanged?.Invoke(this, e);
            DataGrid.CellValueChanged += (s, e) => OnCellValueChanged?.Invoke(this, e);
            DataGrid.CellMouseClick += (s, e) => OnCellMouseClick?.Invoke(this, e);
            DataGrid.CellMouseDoubleClick += (s, e) => OnCellMouseDoubleClick?.Invoke(this, e);
            // Check boxes and choices are committed at once, so their change is seen at once.
            DataGrid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                // Only dirty cells are committed. The commit raises CellValueChanged, and so
                // OnCellValueChanged, without waiting for the cell to lose focus.
                if (DataGrid.IsCurrentCellDirty)
                {
                    DataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };

            // Added grid, then toolbar, then header. Docking lays out the last added first, so the
            // header sits on top, the toolbar below it, and the grid fills the rest.
            Controls.Add(DataGrid);
            Controls.Add(ToolBar);
            Controls.Add(TableHeader);
        }

        private void AddTool(string name, Image image, string tip, Action click)
        {
            Button button = new Button();
            button.Name = name;
            button.FlatStyle = FlatStyle.Flat;
            button.Image = image;
            button.Size = new Size(30, 30);
            // x is 36 times the number of buttons already added, which is a 30-pixel button plus a
            // 6-pixel gap.
            button.Location = new Point(ToolBar.Controls.Count * 36, 1);
            button.Click += (s, e) => click();
            Tips.SetToolTip(button, tip);
            ToolBar.Controls.Add(button);
        }

        private void Validate_Click()
        {
            // With no handler attached, the button does nothing and no message appears.
            if (OnValidate != null)
            {
                // The handler's result picks the message, and the table header is used as the
                // caption.
                MessageBox.Show(OnValidate() ? "Validation passed." : "Validation failed, see the Log for why.", TableHeader.Header);
            }
        }

        public string Header
        {
            get { return TableHeader.Header; }
            set { TableHeader.Header = value; }
        }

        /// <summary>
        /// The language the table shows; null when the project has none.
        /// </summary>
        public Language Locale
        {
            // Also null before SetupProject and after a null project, because the list is then
            // empty.
            get { return LanguageBox.SelectedItem as Language; }
        }

        /// <summary>
        /// The code of the language the table shows; "" when there is none.
        /// </summary>
        public string LanguageCode
        {
            get { return Locale?.Code ?? ""; }
        }

        /// <summary>
        /// Empties the table and offers the project's languages, English first when it has it.
        /// </summary>
        public void SetupProject(Project project)
        {
            // Rows and languages are cleared even for a null project, which leaves an empty table
            // with no language.
            DataGrid.Rows.Clear();
            LanguageBox.Items.Clear();
            if (project == null)
            {
                return;
            }
            foreach (Language language in project.SupportedLanguages)
            {
                LanguageBox.Items.Add(language);
            }
            // Items.Contains compares with Equals, so this entry is chosen only if the project's
            // list holds a Language equal to Global.LanguageMap[0].
            if (LanguageBox.Items.Contains(Global.LanguageMap[0]))
            {
                LanguageBox.SelectedItem = Global.LanguageMap[0];
            }
            else if (LanguageBox.Items.Count > 0)
            {
                // Otherwise the project's first language is selected. With no languages, nothing
                // is selected and Locale stays null.
                LanguageBox.SelectedIndex = 0;
            }
        }
    }
}
