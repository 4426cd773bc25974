using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// A flat button of the settings forms; an active one is highlighted.
    /// </summary>
    public class ConfigButton : Button
    {
        private bool _active;

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                BackColor = value ? Color.Orange : Color.Transparent;
            }
        }
    }
}
