using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
	/// <summary>
	/// The main window: the recent projects and the log in tabs, and the File menu that creates,
	/// opens and saves the project.
	/// </summary>
	public class ServiceConfigForm : Form
	{
		public static string UserConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ServiceConfig", "UserConfig.xml");

		public Project Project;
		private UserConfig _userConfig;

		private MenuStrip MainMenu;
		private FasterTabControl Tabs;
		private TabPage RecentTab;
		private TabPage LogTab;
		private RecentProjectsView RecentProjects;
		private LogView Log;

		public ServiceConfigForm()
		{
			InitializeComponent();
			LogController.SetLogView(LogTab, Log);

			_userConfig = UserConfigController.Load(UserConfigPath);
			Global.FileOpenPath = _userConfig.LastFileOpenLocation;
			foreach (string path in _userConfig.RecentProjects)
			{
				RecentProjects.Add(path);
			}
			RecentProjects.OnProjectSelected += OpenProject;
			RecentProjects.OnProjectRemoved += RecentProjects_OnProjectRemoved;
			UpdateTitle();
		}

		private void InitializeComponent()
		{
			MainMenu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("File");
			file.DropDownItems.Add("New Project", null, (s, e) => SetProject(new Project()));
			file.DropDownItems.Add("Open Project...", null, OpenProject_Click);
			file.DropDownItems.Add("Save", null, (s, e) => Save());
			file.DropDownItems.Add("Save As...", null, (s, e) => SaveAs());
			file.DropDownItems.Add("Exit", null, (s, e) => Close());
			MainMenu.Items.Add(file);

			RecentProjects = new RecentProjectsView();
			RecentProjects.Dock = DockStyle.Fill;
			RecentTab = new TabPage("Recent Projects");
			RecentTab.Controls.Add(RecentProjects);

			Log = new LogView();
			Log.Dock = DockStyle.Fill;
			LogTab = new TabPage("Log");
			LogTab.Controls.Add(Log);

			Tabs = new FasterTabControl();
			Tabs.Dock = DockStyle.Fill;
			Tabs.TabPages.Add(RecentTab);
			Tabs.TabPages.Add(LogTab);

			Controls.Add(Tabs);
			Controls.Add(MainMenu);
			MainMenuStrip = MainMenu;
			ClientSize = new Size(1280, 800);
			StartPosition = FormStartPosition.CenterScreen;
		}

		private void UpdateTitle()
		{
			if (Project == null)
			{
				Text = "ServiceConfig";
				return;
			}
			Text = "ServiceConfig - " + (string.IsNullOrEmpty(Project.Path) ? "New Project" : Project.Path);
		}

		private void SetProject(Project project)
		{
			Project = project;
			UpdateTitle();
		}

		public void OpenProject(string path)
		{
			Project project = ProjectController.LoadProject(path);
			if (project == null)
			{
				MessageBox.Show("Could not open " + path, "Open Project");
				return;
			}
			SetProject(project);
			AddRecentProject();
		}

		private void OpenProject_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = Global.FileOpenPath;
			dialog.Filter = "Project Files (*.xml)|*.xml|All files (*.*)|*";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				Global.FileOpenPath = Path.GetDirectoryName(dialog.FileName);
				OpenProject(dialog.FileName);
			}
		}

		public void Save()
		{
			if (Project == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(Project.Path))
			{
				SaveAs();
				return;
			}
			ProjectController.SaveProject(Project, Project.Path);
			AddRecentProject();
		}

		private void SaveAs()
		{
			if (Project == null)
			{
				return;
			}
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.InitialDirectory = Global.FileOpenPath;
			dialog.Filter = "Project Files (*.xml)|*.xml|All files (*.*)|*";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				Global.FileOpenPath = Path.GetDirectoryName(dialog.FileName);
				ProjectController.SaveProject(Project, dialog.FileName);
				AddRecentProject();
			}
		}

		private void AddRecentProject()
		{
			UserConfigController.AddRecentProject(_userConfig, Project);
			SaveUserConfig();
			UpdateTitle();
		}

		private void RecentProjects_OnProjectRemoved(string project)
		{
			_userConfig.RecentProjects.Remove(project);
			SaveUserConfig();
		}

		private void SaveUserConfig()
		{
			_userConfig.LastFileOpenLocation = Global.FileOpenPath;
			Directory.CreateDirectory(Path.GetDirectoryName(UserConfigPath));
			UserConfigController.Save(_userConfig, UserConfigPath);
		}
	}
}
