/*
 * Sends log text to one LogView from any thread and marks its tab with a trailing asterisk. Log
 * does nothing until SetLogView has supplied both the view and the tab.
 */
using ServiceConfig.View;
using System;
using System.Windows.Forms;

namespace ServiceConfig.Controller
{
    public class LogController
    {
        private static LogView ViewControl;
        private static TabPage LogButton;

        public static void SetLogView(TabPage logButton, LogView view)
        {
            LogButton = logButton;
            ViewControl = view;
        }

        public static void Log(string log)
        {
            if (ViewControl != null && ViewControl.InvokeRequired)
            {
                // Calls from another thread re-run on the view's thread through Invoke, which
                // blocks until that call finishes.
                ViewControl.Invoke(new Action<string>(Log), new object[] { log });
                return;
            }

            if (ViewControl == null || LogButton == null)
                return;

            ViewControl.AddLog(log);

            // The asterisk is added only once, however many logs arrive.
            if (!LogButton.Text.EndsWith("*"))
                LogButton.Text = LogButton.Text + "*";
        }
    }
}
