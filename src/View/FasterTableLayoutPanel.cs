/*
 * A TableLayoutPanel painted as composited and double buffered to cut flicker. Redraw can be
 * paused with BeginUpdate and must be resumed with a matching EndUpdate.
 */
using System;
using System.Windows.Forms;


namespace ServiceConfig.View
{
    public class FasterTableLayoutPanel : TableLayoutPanel
    {
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.SetStyle( ControlStyles.OptimizedDoubleBuffer | ControlStyles.CacheText, true );
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.ExStyle |= NativeMethods.WS_EX_COMPOSITED;
                return param;
            }
        }

        public void BeginUpdate()
        {
            NativeMethods.SendMessage(this.Handle, NativeMethods.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// This turns redraw back on, then invalidates the parent and its children so changes made
        /// while paused are painted. A null Parent throws.
        /// </summary>
        public void EndUpdate()
        {
            NativeMethods.SendMessage(this.Handle, NativeMethods.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            this.Parent.Invalidate(true);
        }

    }
}
