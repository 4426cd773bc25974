/*
 * Dialog that names and describes a RichPresenceSet. The constructor starts from an empty set;
 * EditMode swaps in a copy of an existing set and fills both boxes from it, so the original object
 * is never changed here. The confirm button copies both boxes into the working set. It then raises
 * OnSetAdded, or OnSetEdit with the old and new sets after EditMode, and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Adds a rich presence set, or edits one in EditMode.
    /// </summary>
    public class NewSetForm : Form
    {
        #region Fields
        RichPresenceSet _oldSet = null;
        RichPresenceSet _newSet = null;
        bool _edit = false;
        #endregion

        #region Events
        [Category("Data"), Description("Set Added")]
        public event SetAddedHandler OnSetAdded;
        public delegate void SetAddedHandler(RichPresenceSet set);

        [Category("Data"), Description("Set Edited")]
        public event SetEditHandler OnSetEdit;
        public delegate void SetEditHandler(RichPresenceSet oldSet, RichPresenceSet newSet);
        #endregion

        #region Constructors
        public NewSetForm()
        {
            _newSet = new RichPresenceSet();
            InitializeComponent();
        }

        public void EditMode(RichPresenceSet oldSet)
        {
            _oldSet = oldSet;
            // Edits go to a copy, and both are passed to OnSetEdit so the handler can put the new
            // one in place of the old.
            _newSet = new RichPresenceSet(oldSet);
            // This flag makes the confirm button raise OnSetEdit instead of OnSetAdded.
            _edit = true;
            Text = "Edit " + oldSet.SetName;
            AddSetBtn.Text = "OK";
            SetNameBox.Text = oldSet.SetName;
            SetDescriptionBox.Text = oldSet.SetDescription;
        }
        #endregion

        #region Form control events
        private void AddSetBtn_Click(object sender, EventArgs e)
        {
            // An empty name keeps the dialog open so it can be corrected; the description may be
            // empty.
            if (string.IsNullOrEmpty(SetNameBox.Text))
            {
                MessageBox.Show("Rich Presence Set name was invalid", "Error");
                return;
            }
            _newSet.SetName = SetNameBox.Text;
            // The description is taken as typed, an empty box giving an empty description.
            _newSet.SetDescription = SetDescriptionBox.Text;
            if (_edit)
            {
                OnSetEdit?.Invoke(_oldSet, _newSet);
            }
            else
            {
                OnSetAdded?.Invoke(_newSet);
            }
            // The form closes even when nobody handles the event, and the set is then dropped.
            Close();
        }
        #endregion

        private void InitializeComponent()
        {
            SetNameBox = new NamedTextBox();
            SetNameBox.Header = "Set Name";
            SetNameBox.TitleFont = new Font("Calibri", 9.75F, FontStyle.Bold);
            SetNameBox.Location = new Point(11, 11);
            SetNameBox.Size = new Size(323, 48);
            SetDescriptionBox = new NamedTextBox();
            SetDescriptionBox.Header = "Description";
            SetDescriptionBox.TitleFont = SetNameBox.TitleFont;
            SetDescriptionBox.Location = new Point(11, 63);
            SetDescriptionBox.Size = new Size(323, 48);
            AddSetBtn = new ConfigButton();
            AddSetBtn.FlatStyle = FlatStyle.Flat;
            AddSetBtn.Location = new Point(234, 119);
            AddSetBtn.Size = new Size(100, 32);
            AddSetBtn.Text = "Add Set";
            AddSetBtn.Click += AddSetBtn_Click;
            ClientSize = new Size(346, 162);
            Controls.Add(SetNameBox);
            Controls.Add(SetDescriptionBox);
            Controls.Add(AddSetBtn);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "Add New Set";
        }

        private NamedTextBox SetNameBox;
        private NamedTextBox SetDescriptionBox;
        private ConfigButton AddSetBtn;
    }
}
