/*
 * Builds a panel with a result header docked at the top over a read-only rich text box that fills
 * the rest. SetResult picks the header colour, and WorstResult combines several results into one.
 * Each Add* method adds its own prefix and colour, then passes the text to AddText. AddText runs
 * on the UI thread, fixes line ends and appends the text as one line.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// One step of an export in the TaskViewer: a header coloured by the step's result over the
    /// messages the step writes. The Add* methods may be called from the export thread.
    /// </summary>
    public class TaskControl : UserControl
    {
        public NamedHeader TaskSummary;
        private FasterRichTextBox Messages;

        public TaskControl()
        {
            TaskSummary = new NamedHeader();
            TaskSummary.Dock = DockStyle.Top;
            Messages = new FasterRichTextBox();
            Messages.Dock = DockStyle.Fill;
            Messages.ReadOnly = true;
            Size = new Size(630, 160);
            // The Fill box is added before the header so that the header is docked first and the
            // box gets only the space left below it.
            Controls.Add(Messages);
            Controls.Add(TaskSummary);
        }

        /// <summary>
        /// Failed outranks Warnings, which outranks Success.
        /// </summary>
        public static eTaskResult WorstResult(eTaskResult a, eTaskResult b)
        {
            if (a == eTaskResult.Failed || b == eTaskResult.Failed)
            {
                return eTaskResult.Failed;
            }
            if (a == eTaskResult.Warnings || b == eTaskResult.Warnings)
            {
                return eTaskResult.Warnings;
            }
            // Neither result is Failed or Warnings here, so WorstResult(Pending, Success) gives
            // Success, and only two Pending results stay Pending.
            return a == eTaskResult.Success || b == eTaskResult.Success ? eTaskResult.Success : eTaskResult.Pending;
        }

        public void SetResult(eTaskResult result)
        {
            switch (result)
            {
                case eTaskResult.Success: TaskSummary.BackColor = Color.DarkGreen; break;
                case eTaskResult.Failed: TaskSummary.BackColor = Color.DarkRed; break;
                case eTaskResult.Warnings: TaskSummary.BackColor = Color.DarkOrange; break;
                // Pending and any other value show SteelBlue.
                default: TaskSummary.BackColor = Color.SteelBlue; break;
            }
        }

        public void AddMessage(string message)
        {
            AddText(message, SystemColors.ControlText);
        }

        public void AddWarning(string message)
        {
            AddText("Warning: " + message, Color.DarkOrange);
        }

        public void AddError(string message)
        {
            AddText("Error: " + message, Color.Red);
        }

        public void AddException(Exception e)
        {
            AddText("Exception: " + e, Color.Red);
        }

        private void AddText(string text, Color color)
        {
            if (InvokeRequired)
            {
                // Invoke waits until the UI thread has appended the text, so messages from the
                // export thread keep their order.
                Invoke(new Action<string, Color>(AddText), text, color);
                return;
            }
            // Windows line ends throughout, whatever the message was built with.
            text = Regex.Replace(text, @"(?<!\r)\n", "\r\n");
            Messages.AppendTextWithFont(text + "\r\n", Messages.Font, color);
        }
    }
}
