/*
 * Collects a member key and one display string per language for a RichPresenceSet, then reports
 * the result through OnMemberAdded or, after EditMode, through OnMemberEdit. The language dropdown
 * chooses which language's text DisplayNameBox shows and writes to, and each edit lands in
 * _newMember under that language's code. The key is read from MemberNameBox only when the user
 * confirms with the button or Return, after which DoClose validates, raises one event and closes.
 */
using ServiceConfig.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    public partial class NewSetMemberForm : Form
    {
        #region Fields
        RichPresenceSet _parent = null;
        List<Language> _languages = null;
        /// <summary>
        /// Language whose text DisplayNameBox currently edits; it starts as the first entry of the
        /// list passed in.
        /// </summary>
        Language _currentLanguage = null;
        GameConfigString _oldMember = null;
        /// <summary>
        /// Member being built; listeners receive this object, and EditMode replaces it.
        /// </summary>
        GameConfigString _newMember = null;
        bool _edit = false;
        #endregion

        #region Events
        [Category("Data"), Description("Member Added")]
        public event MemberAddedHandler OnMemberAdded;
        public delegate void MemberAddedHandler(RichPresenceSet parent, GameConfigString member);

        [Category("Data"), Description("Member Edited")]
        public event MemberEditHandler OnMemberEdit;
        public delegate void MemberEditHandler(RichPresenceSet parent, GameConfigString oldMember, GameConfigString newMember);
        #endregion

        #region Constructors
        public NewSetMemberForm(RichPresenceSet parent, List<Language> languages)
        {
            _parent = parent;
            _languages = languages;
            // The list must hold at least one language, since indexing an empty List throws here.
            _currentLanguage = _languages[0];
            _newMember = new GameConfigString();
            InitializeComponent();
            // Filled after InitializeComponent because LanguageBox does not exist before that
            // call.
            LanguageBox.FillWithLanguages(_languages);
        }

        public void EditMode(GameConfigString oldMember)
        {
            _oldMember = oldMember;
            // Edits are made on a new GameConfigString built from oldMember, so the edit event can
            // pass both the original and the edited object.
            _newMember = new GameConfigString(oldMember);
            _edit = true;
            Text = "Edit " + oldMember.Key;
            AddMemberBtn.Text = "OK";
            MemberNameBox.Text = oldMember.Key;
            // Shows the text for the current language, which is still the first language unless
            // the dropdown has already changed.
            DisplayNameBox.Text = _newMember[_currentLanguage.Code];
        }
        #endregion

        #region Form control events
        private void AddMemberBtn_Click(object sender, EventArgs e)
        {
            // The key is taken from the box only here and in the Return handler; typing in the box
            // does not update it.
            _newMember.Key = MemberNameBox.Text;
            DoClose();
        }

        private void DisplayNameBox_OnValueChanged()
        {
            _newMember[_currentLanguage.Code] = DisplayNameBox.Text;
        }

        private void LanguageBox_OnValueChanged()
        {
            // Assumes the dropdown's index matches the position in _languages; an index of -1
            // would throw.
            _currentLanguage = _languages[LanguageBox.SelectedIndex];
            DisplayNameBox.Text = _newMember[_currentLanguage.Code];
        }
        #endregion

        #region Methods
        private void DoClose()
        {
            // When validation fails the form stays open with the user's input kept.
            if (ValidateStrings())
            {
                if (_edit)
                {
                    if(OnMemberEdit != null)
                    {
                        OnMemberEdit.Invoke(_parent, _oldMember, _newMember);
                    }
                }
                else
                {
                    if (OnMemberAdded != null)
                    {
                        OnMemberAdded.Invoke(_parent, _newMember);
                    }
                }
                // The form closes only after the listener has run.
                this.Close();
            }
        }

        /// <summary>
        /// Validates that the new strings are valid
        /// </summary>
        private bool ValidateStrings()
        {
            // Only the key is checked, so display strings may be empty.
            if (string.IsNullOrEmpty(MemberNameBox.Text))
            {
                MessageBox.Show("Set Member name was invalid", "Error");
                return false;
            }
            

            return true;
        }
        #endregion

        /// <summary>
        /// When the user hits enter
        /// </summary>
        private void NewSetMemberForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so Return reaches the form before the focused control, and
            // suppressing the key press keeps it from also reaching that control; the steps match
            // AddMemberBtn_Click.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                _newMember.Key = MemberNameBox.Text;
                DoClose();
            }
        }
    }
}
