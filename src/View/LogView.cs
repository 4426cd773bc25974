/*
 * A user control that appends each log string as its own line in a read-only text box, which a
 * clear button empties.
 */
using System;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
        }

        public void AddLog(string log)
        {
            LogDisplay.Text += log;
            LogDisplay.Text += Environment.NewLine;
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            LogDisplay.Text = "";
        }
    }
}
