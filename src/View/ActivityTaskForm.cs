/*
 * Lets the user edit one task row or one sub-task row in a small fixed dialog. The caller picks
 * the mode with one of the SetTask overloads. Each overload stores its row, clears the other row
 * field and fills the boxes; for sub-tasks the name and required boxes are hidden. On OK, an empty
 * ObjectId is refused. Otherwise the boxes are written into the row's Data, the matching event is
 * raised with that same row, and the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// Edits the task or sub-task of a row of the activity editor; OK writes the row's data and
    /// raises OnEditedTask or OnEditedSubTask.
    /// </summary>
    public class ActivityTaskForm : Form
    {
        #region Fields
        /// <summary>
        /// After SetTask runs, exactly one of these two fields is non-null, and OkBtn_Click picks
        /// the task or sub-task path by which one is set.
        /// </summary>
        ActivityTaskRow _taskRow = null;
        ActivitySubTaskRow _subTaskRow = null;
        /// <summary>
        /// This is the key into the task's Name map. SetTask always overwrites it, so only that
        /// language's name is shown and saved.
        /// </summary>
        string _languageCode = Global.ENGLISH;
        #endregion

        #region Events
        [Category("Data"), Description("Task Edited")]
        public event EditedTaskHandler OnEditedTask;
        public delegate void EditedTaskHandler(ActivityTaskRow row);

        [Category("Data"), Description("Sub-Task Edited")]
        public event EditedSubTaskHandler OnEditedSubTask;
        public delegate void EditedSubTaskHandler(ActivitySubTaskRow row);
        #endregion

        public ActivityTaskForm()
        {
            InitializeComponent();
        }

        public void SetTask(ActivityTaskRow row, string languageCode)
        {
            _taskRow = row;
            _subTaskRow = null;
            _languageCode = languageCode;
            Text = "Edit Task";
            ObjectIdBox.Text = row.Data.ObjectId;
            // Only the chosen language's text is shown. The other entries of Name are left as they
            // are when OK writes back.
            NameBox.Text = row.Data.Name[languageCode];
            HiddenBox.Checked = row.Data.Hidden;
            RequiredBox.Checked = row.Data.Required;
            NameBox.Visible = true;
            RequiredBox.Visible = true;
        }

        public void SetTask(ActivitySubTaskRow row, string languageCode)
        {
            _subTaskRow = row;
            _taskRow = null;
            _languageCode = languageCode;
            Text = "Edit Sub-Task";
            ObjectIdBox.Text = row.Data.ObjectId;
            HiddenBox.Checked = row.Data.Hidden;
            NameBox.Visible = false;
            RequiredBox.Visible = false;
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            // An empty ObjectId keeps the form open and writes nothing, so the row keeps its old
            // values.
            if (string.IsNullOrEmpty(ObjectIdBox.Text))
            {
                MessageBox.Show("ObjectId was invalid", "Error");
                return;
            }
            if (_taskRow != null)
            {
                ActivityTask task = _taskRow.Data;
                task.ObjectId = ObjectIdBox.Text;
                task.Name[_languageCode] = NameBox.Text;
                task.Hidden = HiddenBox.Checked;
                task.Required = RequiredBox.Checked;
                // This runs after ObjectId and Name are stored, so it works on the edited values.
                task.ApplyNameKey();
                // Handlers get the same row object whose Data was just changed in place.
                OnEditedTask?.Invoke(_taskRow);
            }
            else if (_subTaskRow != null)
            {
                _subTaskRow.Data.ObjectId = ObjectIdBox.Text;
                _subTaskRow.Data.Hidden = HiddenBox.Checked;
                OnEditedSubTask?.Invoke(_subTaskRow);
            }
            // If SetTask was never called, both row fields are null, so OK writes nothing and just
            // closes the form.
            Close();
        }

        private void InitializeComponent()
        {
            Font titleFont = new Font("Calibri", 9.75F, FontStyle.Bold);
            ObjectIdBox = new NamedTextBox();
            ObjectIdBox.Header = "ObjectId";
            ObjectIdBox.TitleFont = titleFont;
            ObjectIdBox.MaxChars = 32;
            ObjectIdBox.Location = new Point(11, 11);
            ObjectIdBox.Size = new Size(323, 48);
            NameBox = new NamedTextBox();
            NameBox.Header = "Display Name";
            NameBox.TitleFont = titleFont;
            NameBox.MaxChars = 127;
            NameBox.Location = new Point(11, 63);
            NameBox.Size = new Size(323, 48);
            HiddenBox = new CheckBox();
            HiddenBox.Text = "Hidden";
            HiddenBox.Location = new Point(11, 119);
            RequiredBox = new CheckBox();
            RequiredBox.Text = "Required";
            RequiredBox.Location = new Point(120, 119);
            OkBtn = new ConfigButton();
            OkBtn.FlatStyle = FlatStyle.Flat;
            OkBtn.Location = new Point(234, 150);
            OkBtn.Size = new Size(100, 32);
            OkBtn.Text = "OK";
            OkBtn.Click += OkBtn_Click;
            ClientSize = new Size(346, 193);
            Controls.Add(ObjectIdBox);
            Controls.Add(NameBox);
            Controls.Add(HiddenBox);
            Controls.Add(RequiredBox);
            Controls.Add(OkBtn);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
        }

        private NamedTextBox ObjectIdBox;
        private NamedTextBox NameBox;
        private CheckBox HiddenBox;
        private CheckBox RequiredBox;
        private ConfigButton OkBtn;
    }
}
