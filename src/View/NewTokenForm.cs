/*
 * Lets the user pick one token from a fixed list and reports it through OnTokenAdded or, after
 * EditMode, through OnTokenEdit. Value changes in the dropdown keep _newToken in step with the
 * selection, and AddSetBtn_Click validates that value, raises one event and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    public partial class NewTokenForm : Form
    {
        #region Fields
        List<string> _tokens = null;
        string _oldToken = null;
        string _newToken = null;
        bool _edit = false;
        #endregion

        #region Events
        [Category("Data"), Description("Token Added")]
        public event TokenAddedHandler OnTokenAdded;
        public delegate void TokenAddedHandler(string token);
        [Category("Data"), Description("Token Edited")]
        public event TokenEditedHandler OnTokenEdit;
        public delegate void TokenEditedHandler(string oldToken, string newToken);
        #endregion

        #region Constructors
        public NewTokenForm(List<string> tokens)
        {
            _tokens = tokens;
            _edit = false;
            // Starts empty so that, if no token ever gets selected, validation rejects the click.
            _newToken = "";
            InitializeComponent();
            foreach (string token in tokens)
            {
                TokenList.Add(token);
            }
            // With an empty list nothing is selected and _newToken stays empty.
            if (tokens.Count > 0)
            {
                TokenList.SelectedIndex = 0;
            }
        }

        public void EditMode(string oldSet)
        {
            _oldToken = oldSet;
            _edit = true;
            // Seeds _newToken with the old token's text, so pressing OK without changing the
            // selection reports the old token as the new one; String.Copy throws on null.
            _newToken = String.Copy(oldSet);
            AddSetBtn.Text = "OK";
        }
        #endregion

        #region Form control events
        private void AddSetBtn_Click(object sender, EventArgs e)
        {
            // When validation fails the message box appears and the form stays open.
            if (ValidateStrings())
            {
                if (_edit)
                {
                    if(OnTokenEdit != null)
                    {
                        OnTokenEdit(_oldToken, _newToken);
                    }
                }
                else
                {
                    if (OnTokenAdded != null)
                    {
                        OnTokenAdded(_newToken);
                    }
                }
                Close();
            }
        }
        private void TokenList_OnValueChanged()
        {
            // The "as" cast gives null when the selected item is not a string, which validation
            // then rejects.
            _newToken = TokenList.SelectedItem as string;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Validates that the new strings are valid
        /// </summary>
        private bool ValidateStrings()
        {
            // Rejects both a null and an empty token.
            if (String.IsNullOrEmpty(_newToken))
            {
                MessageBox.Show("Rich Presence Set was invalid", "Error");
                return false;
            }
            return true;
        }
        #endregion
    }
}
