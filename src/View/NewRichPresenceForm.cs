/*
 * Dialog that builds a RichPresenceString: its name, one text per project language kept in
 * PresenceString by language code, and an ordered token list mirrored row for row in TokenGrid.
 * The language drop-down chooses which entry of that map the text box shows and writes, so
 * switching language swaps the text without losing the others. Tokens are added or edited through
 * one NewTokenForm at a time, which is offered the project's set names. Nothing reaches the caller
 * until the confirm button, which raises OnStringAdded, or OnStringEdit with the original and the
 * edited copy after EditMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Adds a rich presence string, or edits one in EditMode: its name, its text per language and
    /// its tokens, the sets whose members fill the text's {0}, {1}... in order.
    /// </summary>
    public class NewRichPresenceForm : Form
    {
        #region Fields
        Project _project = null;
        /// <summary>
        /// This stays null until the drop-down reports a selection, and text edits are not stored
        /// while it is null.
        /// </summary>
        Language _currentLanguage = null;
        RichPresenceString _oldString = null;
        RichPresenceString _newString = null;
        bool _edit = false;
        /// <summary>
        /// This is the open token form, or null; only one may be open, and its FormClosed handler
        /// resets this field.
        /// </summary>
        NewTokenForm _tokenForm = null;
        #endregion

        #region Events
        [Category("Data"), Description("String Added")]
        public event StringAddedHandler OnStringAdded;
        public delegate void StringAddedHandler(RichPresenceString newString);

        [Category("Data"), Description("String Edited")]
        public event StringEditHandler OnStringEdit;
        public delegate void StringEditHandler(RichPresenceString oldString, RichPresenceString newString);
        #endregion

        #region Constructors
        public NewRichPresenceForm(Project project)
        {
            _project = project;
            _newString = new RichPresenceString();
            InitializeComponent();
            PresenceRow.SetupTable(TokenGrid);
            // Choosing the first language raises LanguageBox_OnValueChanged, which sets
            // _currentLanguage and shows that language's text from _newString.
            LanguageBox.FillWithLanguages(_project.SupportedLanguages);
        }

        public void EditMode(RichPresenceString oldString)
        {
            _oldString = oldString;
            // Edits go to a copy, and both are passed to OnStringEdit so the handler can put the
            // new one in place of the old.
            _newString = new RichPresenceString(oldString);
            _edit = true;
            Text = "Edit " + oldString.StringName;
            AddStringBtn.Text = "OK";
            StringNameBox.Text = oldString.StringName;
            // When the project has languages, the constructor's fill has already set
            // _currentLanguage; with none, the box is left empty.
            PresenceTextBox.Text = _currentLanguage == null ? "" : _newString.PresenceString[_currentLanguage.Code];
            // Rows are added in token order, so a row's index always equals its token's index.
            foreach (string token in _newString.Tokens)
            {
                AddTokenRow(token);
            }
        }
        #endregion

        #region Form control events
        private void AddStringBtn_Click(object sender, EventArgs e)
        {
            // Only the name is checked; texts and tokens may be empty.
            if (string.IsNullOrEmpty(StringNameBox.Text))
            {
                MessageBox.Show("Rich Presence String name was invalid", "Error");
                return;
            }
            _newString.StringName = StringNameBox.Text;
            if (_edit)
            {
                OnStringEdit?.Invoke(_oldString, _newString);
            }
            else
            {
                OnStringAdded?.Invoke(_newString);
            }
            // The form closes after the event even when no handler is attached.
            Close();
        }

        private void LanguageBox_OnValueChanged()
        {
            _currentLanguage = LanguageBox.SelectedItem as Language;
            PresenceTextBox.Text = _currentLanguage == null ? "" : _newString.PresenceString[_currentLanguage.Code];
        }

        private void PresenceTextBox_OnValueChanged()
        {
            if (_currentLanguage != null)
            {
                _newString.PresenceString[_currentLanguage.Code] = PresenceTextBox.Text;
            }
        }

        private void AddTokenBtn_Click(object sender, EventArgs e)
        {
            // A click is ignored while a token form is already open.
            if (_tokenForm == null)
            {
                _tokenForm = OpenTokenForm();
                _tokenForm.OnTokenAdded += OnTokenAdded;
                _tokenForm.Show();
            }
        }

        private void TokenGrid_OnEdit(DataGridViewRow row)
        {
            // An edit request is ignored while a token form is open, so two forms never write to
            // the same list.
            if (_tokenForm == null)
            {
                _tokenForm = OpenTokenForm();
                _tokenForm.EditMode((row as PresenceRow).Data as string);
                _tokenForm.OnTokenEdit += OnTokenEdited;
                _tokenForm.Show();
            }
        }

        private void TokenGrid_OnRemove(DataGridViewRow row)
        {
            // The row index doubles as the token index, and removing from both keeps them aligned.
            _newString.Tokens.RemoveAt(row.Index);
            TokenGrid.Rows.Remove(row);
        }

        private NewTokenForm OpenTokenForm()
        {
            List<string> setNames = new List<string>();
            foreach (RichPresenceSet set in _project.RichPresenceSets)
            {
                setNames.Add(set.SetName);
            }
            NewTokenForm form = new NewTokenForm(setNames);
            // Clearing the field on close lets the next click open a fresh form.
            form.FormClosed += (s, e) => _tokenForm = null;
            return form;
        }

        private void OnTokenAdded(string token)
        {
            _newString.Tokens.Add(token);
            AddTokenRow(token);
        }

        private void OnTokenEdited(string oldToken, string newToken)
        {
            // The token keeps its place, since its index is the placeholder that names it.
            int index = _newString.Tokens.IndexOf(oldToken);
            // If the old token is no longer in the list, both the list and the grid stay
            // unchanged.
            if (index >= 0)
            {
                _newString.Tokens[index] = newToken;
                (TokenGrid.Rows[index] as PresenceRow).Data = newToken;
            }
        }
        #endregion

        private void AddTokenRow(string token)
        {
            PresenceRow row = new PresenceRow();
            row.Init(TokenGrid);
            // Data is set before the row is added, so the grid shows the token from the start.
            row.Data = token;
            TokenGrid.Rows.Add(row);
        }

        private void InitializeComponent()
        {
            Font titleFont = new Font("Calibri", 9.75F, FontStyle.Bold);
            StringNameBox = new NamedTextBox();
            StringNameBox.Header = "String Name";
            StringNameBox.TitleFont = titleFont;
            StringNameBox.Location = new Point(11, 11);
            StringNameBox.Size = new Size(323, 48);
            LanguageBox = new NamedDropdownBox();
            LanguageBox.Header = "Language";
            LanguageBox.Location = new Point(11, 63);
            LanguageBox.Size = new Size(203, 49);
            LanguageBox.OnValueChanged += LanguageBox_OnValueChanged;
            PresenceTextBox = new NamedTextBox();
            PresenceTextBox.Header = "Presence Text";
            PresenceTextBox.TitleFont = titleFont;
            PresenceTextBox.Multiline = true;
            PresenceTextBox.Location = new Point(11, 116);
            PresenceTextBox.Size = new Size(323, 80);
            PresenceTextBox.OnValueChanged += PresenceTextBox_OnValueChanged;
            TokensHeader = new NamedHeader();
            TokensHeader.Header = "Tokens";
            TokensHeader.Location = new Point(11, 204);
            TokensHeader.Size = new Size(295, 28);
            AddTokenBtn = new PictureBox();
            AddTokenBtn.Image = Properties.Resources.icon_add;
            AddTokenBtn.SizeMode = PictureBoxSizeMode.Zoom;
            AddTokenBtn.Location = new Point(312, 208);
            AddTokenBtn.Size = new Size(20, 20);
            AddTokenBtn.Click += AddTokenBtn_Click;
            TokenGrid = new SelectionDataGridView();
            TokenGrid.AllowUserToAddRows = false;
            TokenGrid.AllowUserToDeleteRows = false;
            TokenGrid.ColumnHeadersVisible = false;
            TokenGrid.RowHeadersVisible = false;
            TokenGrid.MultiSelect = false;
            TokenGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            TokenGrid.BackgroundColor = SystemColors.Control;
            TokenGrid.Location = new Point(11, 236);
            TokenGrid.Size = new Size(323, 120);
            TokenGrid.OnEdit += TokenGrid_OnEdit;
            TokenGrid.OnRemove += TokenGrid_OnRemove;
            AddStringBtn = new ConfigButton();
            AddStringBtn.FlatStyle = FlatStyle.Flat;
            AddStringBtn.Location = new Point(234, 364);
            AddStringBtn.Size = new Size(100, 32);
            AddStringBtn.Text = "Add String";
            AddStringBtn.Click += AddStringBtn_Click;
            ClientSize = new Size(346, 406);
            Controls.Add(StringNameBox);
            Controls.Add(LanguageBox);
            Controls.Add(PresenceTextBox);
            Controls.Add(TokensHeader);
            Controls.Add(AddTokenBtn);
            Controls.Add(TokenGrid);
            Controls.Add(AddStringBtn);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "Add New Rich Presence String";
        }

        private NamedTextBox StringNameBox;
        private NamedDropdownBox LanguageBox;
        private NamedTextBox PresenceTextBox;
        private NamedHeader TokensHeader;
        private PictureBox AddTokenBtn;
        private SelectionDataGridView TokenGrid;
        private ConfigButton AddStringBtn;
    }
}
