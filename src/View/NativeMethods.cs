/*
 * Declares the user32 SendMessage import plus the redraw message and composited window style used
 * by the tab control and table panel.
 */
using System;
using System.Runtime.InteropServices;
namespace ServiceConfig.View
{
    public static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        
        //減低閃爍的 Windows Message
        public static int WM_SETREDRAW = 0x000B;

        //減低閃爍的TabControl 的CreateWindow Flag.
        public static int WS_EX_COMPOSITED = 0x02000000;

    }
}
