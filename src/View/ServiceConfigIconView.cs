/*
 * Builds a fixed-size tile with a 128-pixel picture docked at the top and a label filling the
 * rest. A left click on either child, or the Remove item of the context menu, raises an event that
 * carries ProjectPath.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// A recent project's tile: its icon over its title. A click opens the project; the Remove
    /// entry of its menu takes it off the list.
    /// </summary>
    public class ServiceConfigIconView : UserControl
    {
        public delegate void ProjectSelectedHandler(string project);
        public event ProjectSelectedHandler OnProjectSelected;

        public delegate void ProjectRemovedHandler(string project);
        public event ProjectRemovedHandler OnProjectRemoved;

        public PictureBox Icon;
        public Label Title;
        /// <summary>
        /// ProjectPath is read when the event fires, not when the handlers are wired, so it must be
        /// set before the first click or remove.
        /// </summary>
        public string ProjectPath;

        public ServiceConfigIconView()
        {
            Icon = new PictureBox();
            Icon.Dock = DockStyle.Top;
            Icon.Size = new Size(128, 128);
            Title = new Label();
            Title.Dock = DockStyle.Fill;
            Title.TextAlign = ContentAlignment.TopCenter;
            Size = new Size(128, 170);
            // Title is added before Icon so the top-docked Icon is laid out first and the filled
            // label takes only the space below it.
            Controls.Add(Title);
            Controls.Add(Icon);

            ContextMenu = new ContextMenu(new MenuItem[] { new MenuItem("Remove", (s, e) => OnProjectRemoved?.Invoke(ProjectPath)) });
            Icon.MouseClick += Selected;
            Title.MouseClick += Selected;
        }

        private void Selected(object sender, MouseEventArgs e)
        {
            // Right clicks are left to the context menu, so only the left button selects.
            if (e.Button == MouseButtons.Left)
            {
                OnProjectSelected?.Invoke(ProjectPath);
            }
        }
    }
}
