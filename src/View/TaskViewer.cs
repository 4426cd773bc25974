/*
 * A form that shows the progress of queued tasks as controls and messages in a scrolling flow
 * panel. Tasks are queued with AddTask and then run in order on one background task by Execute.
 * StartTask, AddResult and AddMessage marshal themselves onto the UI thread, so running tasks can
 * call them. AddResult records whether any task failed or warned, and after all tasks and the
 * changelist step those flags choose the closing message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    public partial class TaskViewer : Form
    {
        /// <summary>
        /// Tasks must not have been started already, since RunSynchronously throws on a started
        /// task.
        /// </summary>
        private List<Task> _taskList;
        /// <summary>
        /// Written by AddResult on the UI thread and read by the background task after all tasks
        /// have run; neither flag is ever reset.
        /// </summary>
        private bool bHadError;
        private bool bHadWarnings;

        public TaskViewer()
        {
            InitializeComponent();
            _taskList = new List<Task>();
            bHadError = false;
            bHadWarnings = false;
           
        }
        
        public void AddTask(Task task)
        {
            _taskList.Add(task);
        }

        public void StartTask(TaskControl c, string header)
        {
            if (TaskPanel.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the call, so
                // messages from the background task appear in the order they were sent.
                TaskPanel.Invoke(new Action<TaskControl, string>(StartTask), c, header);
            }
            else
            {
                c.TaskSummary.Header = header;
                // The control shows Pending until AddResult sets its final result.
                c.SetResult(eTaskResult.Pending);
                TaskPanel.Controls.Add(c);
            }
        }

        public void AddResult(TaskControl c, eTaskResult result)
        {
            if (TaskPanel.InvokeRequired)
            {
                TaskPanel.Invoke(new Action<TaskControl, eTaskResult>(AddResult), c, result);
            }
            else
            {
                c.SetResult(result);
                TaskPanel.Controls.Add(c);

                // Failed sets the error flag and Warnings sets the warning flag; any other result
                // leaves both flags as they are.
                if (result == eTaskResult.Failed)
                {
                    bHadError = true;
                }
                else if(result == eTaskResult.Warnings)
                {
                    bHadWarnings = true;
                }
            }
        }

        public void AddMessage(string message)
        {
            if (TaskPanel.InvokeRequired)
            {
                TaskPanel.Invoke(new Action<string>(AddMessage), message);
            }
            else
            {
                Label l = new Label();
                l.AutoSize = true;
                // Keeps the label's default font family at 11 points.
                l.Font = new Font(l.Font.FontFamily, 11, FontStyle.Regular);
                l.Text = message;
                TaskPanel.Controls.Add(l);
            }
        }

        /// <summary>
        /// Returns at once; the tasks then run one after another on a single background task, and
        /// a failure of that task is shown as an "Export failed" message.
        /// </summary>
        public void Execute(Project project)
        {
            Task.Factory.StartNew(() =>
            {
                foreach (Task t in _taskList)
                {
                    // An exception thrown inside a task is kept in that Task rather than rethrown
                    // here, so the tasks after it still run.
                    t.RunSynchronously();
                }

                // Runs only after every task; an exception here or below faults the outer task and
                // so reaches the "Export failed" continuation.
                string clNum = P4.FindOrCreateChangelist(Project2c.GetPendingChangelist(project));

                P4.RevertUnchanged(clNum);

                // Errors take precedence, so an export with both errors and warnings reports
                // errors.
                if (bHadError)
                {
                    AddMessage("Exported completed but with errors. Pending Changelist:");
                }
                else if (bHadWarnings)
                {
                    AddMessage("Exported completed but with warnings. Pending Changelist:");
                }
                else
                {
                    AddMessage("Export completed successfully. Pending Changelist: ");
                }
                AddMessage(String.Format("CL#{0} - {1}", clNum, Project2c.GetPendingChangelist(project)));
            }).ContinueWith(t => AddMessage("Export failed: " + t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void TaskPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Focus is taken only while this form is the active form, never from another window.
            if(Form.ActiveForm == this)
            {
                this.Focus();
            }
        }
    }
}
