/*
 * Starts Windows Forms with visual styles and GDI+ text rendering off by default, then runs a
 * ServiceConfigForm until it closes.
 */
using System;
using System.Windows.Forms;
using ServiceConfig.View;

namespace ServiceConfig
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ServiceConfigForm());
        }
    }
}
