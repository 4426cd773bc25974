using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    public partial class RecentProjectsView : UserControl
    {
        // Delegate for the selection of a recent project
        public delegate void ProjectSelectedHandler(string project);
        public event ProjectSelectedHandler OnProjectSelected;


        // Delegate for the removal of a recent project
        public delegate void ProjectRemovedHandler(string project);
        public event ProjectRemovedHandler OnProjectRemoved;


        // Default constructor
        public RecentProjectsView()
        {
            InitializeComponent();
        }


        // Add a project to the control
        public bool Add(string path) 
        {
            // Create a project icon view
            ServiceConfigIconView icon = new ServiceConfigIconView();

            // Load the project
            Project project = ProjectController.LoadProject(path);
            // Adds nothing and returns false unless the project loads and its icon file exists on
            // disk.
            if (project != null && !string.IsNullOrEmpty(project.IconPath) && File.Exists(project.IconPath))  // The project is valid with an icon path
            {
                // Grab the icon image
                Image image = Image.FromStream(File.OpenRead(project.IconPath));
                if (image != null)
                {
                    // Create the icon image
                    Size iconSize = new Size(128, 128);
                    // Draws a scaled 128x128 copy of the loaded image for the icon.
                    icon.Icon.Image = new Bitmap(image, iconSize);
                    image.Dispose();
                    icon.Title.Text = string.Format("{0} ({1})", project.TitleName, project.Branch);
                    icon.Icon.SizeMode = PictureBoxSizeMode.StretchImage;
                    icon.ProjectPath = path;
                    icon.OnProjectSelected += GameConfigIcon_OnProjectSelected;
                    icon.OnProjectRemoved += GameConfigIcon_OnProjectRemoved;
                    icon.Margin = new Padding(5, 5, 10, 5);

                    // Add the icon to the list
                    RecentProjects.Controls.Add(icon);
                    // Hides the placeholder once any icon is shown; it is re-added when the last
                    // icon goes.
                    RecentProjects.Controls.Remove(NoProjectsLabel);
                    return true;
                }
            }

            return false;

        }


        void GameConfigIcon_OnProjectRemoved(string project)
        {
            // Find the icon
            Control iconControl = null;
            foreach (Control control in RecentProjects.Controls)
            {
                // Matches by stored path and stops at the first hit, so each removal event drops
                // at most one icon.
                if (control is ServiceConfigIconView && (control as ServiceConfigIconView).ProjectPath == project)
                {
                    iconControl = control;
                    break;
                }
            }

            if (iconControl != null)
            {
                RecentProjects.Controls.Remove(iconControl);
                iconControl.Dispose();
            }

            // Only the placeholder can be left after this, since it was removed when the first
            // icon was added.
            if (RecentProjects.Controls.Count == 0)
            {
                RecentProjects.Controls.Add(NoProjectsLabel);
            }

            // Raised even when no icon matched the path.
            if (OnProjectRemoved != null)
            {
                OnProjectRemoved(project);
            }
        }


        // Delegate for the selection of a project to callback out the view to the form
        private void GameConfigIcon_OnProjectSelected(string project)
        {
            if (OnProjectSelected != null)
            {
                OnProjectSelected(project);
            }
        }

    }
}
