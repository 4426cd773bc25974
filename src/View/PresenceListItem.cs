/*
 * A bordered row control that shows one data object as a name label with edit and remove icons and
 * a hover tooltip. The Data setter chooses the label and tooltip text from the object's runtime
 * type, and the tooltip is attached to the row and to each child so it appears wherever the
 * pointer sits. Hover shading and the orange highlight from Activate share BackColor, and _active
 * decides which one wins. Edit and remove clicks are raised as events carrying the row itself, and
 * label clicks are forwarded as the row's own Click.
 */
using ServiceConfig.Model;
using ServiceConfig.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    public partial class PresenceListItem : UserControl
    {
        #region Fields
        /// <summary>
        /// Any object; only four types produce text, and any other value leaves the label and
        /// tooltip as they were.
        /// </summary>
        object _data = null;
        /// <summary>
        /// True while highlighted; it stops hover shading from replacing the orange.
        /// </summary>
        bool _active = false;
        #endregion

        #region Events
        [Category("Data"), Description("On Edit")]
        public event EditHandler OnEdit;
        public delegate void EditHandler(PresenceListItem me);

        [Category("Data"), Description("On Remove")]
        public event RemoveHandler OnRemove;
        public delegate void RemoveHandler(PresenceListItem me);
        #endregion

        #region Properties
        public bool Active
        {
            get
            {
                return _active;
            }
        }

        public object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Types are checked in order and the first match wins.
                if (_data is RichPresenceString)
                {
                    RichPresenceString d = Data as RichPresenceString;
                    NameString.Text = d.StringName;
                    PresenceTooltip.ToolTipTitle = NameString.Text;
                    // The tooltip body is the English string followed by the token count, so one
                    // token gives "1 token" and three give "3 tokens".
                    string tooltip = d.PresenceString[Global.ENGLISH] + Environment.NewLine + d.Tokens.Count + " token" + (d.Tokens.Count == 1 ? string.Empty : "s");
                    PresenceTooltip.SetToolTip(this, tooltip);
                    // Each child gets the same tooltip, since the label and icons cover most of
                    // the row and would otherwise show nothing.
                    foreach (Control c in Controls)
                    {
                        PresenceTooltip.SetToolTip(c, tooltip);
                    }
                }
                else if (_data is RichPresenceSet)
                {
                    // No ToolTipTitle is set in this branch, so a title left by a previous Data
                    // value stays.
                    NameString.Text = (_data as RichPresenceSet).SetName;
                    PresenceTooltip.SetToolTip(this, NameString.Text);
                    foreach (Control c in Controls)
                    {
                        PresenceTooltip.SetToolTip(c, NameString.Text);
                    }
                }
                else if (_data is GameConfigString)
                {
                    GameConfigString d = _data as GameConfigString;
                    NameString.Text = d.Key;
                    PresenceTooltip.ToolTipTitle = NameString.Text;
                    // The body is only the English text, while the key appears as the title.
                    string tooltip = d[Global.ENGLISH];
                    PresenceTooltip.SetToolTip(this, tooltip);
                    foreach (Control c in Controls)
                    {
                        PresenceTooltip.SetToolTip(c, tooltip);
                    }
                }
                else if (_data is string)
                {
                    string content = (_data as string);
                    NameString.Text = content;
                    PresenceTooltip.SetToolTip(this, content);
                    foreach (Control c in Controls)
                    {
                        PresenceTooltip.SetToolTip(c, content);
                    }
                }
            }
        }
        #endregion

        #region Constructors
        public PresenceListItem(object data)
        {
            InitializeComponent();
            // Set after InitializeComponent because the setter writes to NameString and
            // PresenceTooltip.
            Data = data;
            _active = false;
        }
        #endregion

        #region Methods
        public void Activate()
        {
            BackColor = Color.Orange;
            _active = true;
        }

        public void Deactivate()
        {
            _active = false;
            BackColor = SystemColors.Control;
        }
        #endregion

        #region Form control events
        private void EditBtn_Click(object sender, EventArgs e)
        {
            if (OnEdit != null)
            {
                OnEdit(this);
            }
        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            // Removal asks for confirmation first, and OnRemove fires only on Yes; nothing else
            // happens here, so listeners must take the row away themselves.
            DialogResult result = MessageBox.Show("Are you sure you want to remove this presence item?", "Confirm Removal", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                if (OnRemove != null)
                {
                    OnRemove(this);
                }
            }
        }

        private void RemoveBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Hand;
        }

        private void EditBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.Hand;
            // Also raises the row's own MouseMove with the icon's event args, so positions are
            // relative to the icon.
            base.OnMouseMove(e);
        }

        private void PresenceListItem_MouseLeave(object sender, EventArgs e)
        {
            // Leaving an active row keeps its orange highlight.
            if (!_active)
            {
                BackColor = SystemColors.Control;
            }
        }

        private void PresenceListItem_MouseEnter(object sender, EventArgs e)
        {
            if (!_active)
            {
                BackColor = SystemColors.ControlLight;
            }
            // Switching the tooltip off and on each time the pointer enters resets it before it
            // shows again.
            PresenceTooltip.Active = false;
            PresenceTooltip.Active = true;
        }
        private void NameString_Click(object sender, EventArgs e)
        {
            // Forwards label clicks as the row's Click, since the label covers most of the row.
            OnClick(e);
        }
        #endregion
    }
}
