/*
 * Main window that holds the open Project and keeps it in step with the editor tabs. Loading,
 * creating, importing or creating placeholders fills every editor from the project with
 * Global.IsInGameConfigMode off, so the editors' own change events during that fill are not taken
 * as edits. After that, each editor change copies all editors back into the project and marks it
 * modified. Saving, exporting and importing first pull the editors' state into the project with
 * ApplyEditors. The user config remembers recent projects, the last folder and the export choices,
 * and is written back whenever these change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View.Editor.Activities;

namespace ServiceConfig.View
{
    /// <summary>
    /// The main window: the recent projects, one tab per editor of the open project and the log,
    /// and the File menu that creates, opens and saves the project.
    /// </summary>
    public class ServiceConfigForm : Form
    {
        /// <summary>
        /// This is a per-user file under the roaming application data folder, and SaveUserConfig
        /// creates its folder when needed.
        /// </summary>
        public static string UserConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ServiceConfig", "UserConfig.xml");

        /// <summary>
        /// This is null until a project is created or opened, and the actions that use it return
        /// early while it is null.
        /// </summary>
        public Project Project;
        public EditorSet Editors;
        private UserConfig _userConfig;
        /// <summary>
        /// Any editor change after a fill sets this; loading, creating and saving clear it. It
        /// shows as the trailing * in the title.
        /// </summary>
        private bool _modified;

        private MenuStrip MainMenu;
        private FasterTabControl Tabs;
        private TabPage RecentTab;
        private TabPage LogTab;
        private RecentProjectsView RecentProjects;
        private LogView Log;

        public ServiceConfigForm()
        {
            InitializeComponent();
            // The log view has to exist, so this comes after InitializeComponent.
            LogController.SetLogView(LogTab, Log);
            // The editors come after InitializeComponent because AddEditor inserts into Tabs,
            // which must already hold the Log tab.
            CreateEditors();

            _userConfig = UserConfigController.Load(UserConfigPath);
            // The dialogs for opening, saving and importing start in this folder.
            Global.FileOpenPath = _userConfig.LastFileOpenLocation;
            foreach (string path in _userConfig.RecentProjects)
            {
                RecentProjects.Add(path);
            }
            // The handlers are attached after the stored paths are listed.
            RecentProjects.OnProjectSelected += OpenProject;
            RecentProjects.OnProjectRemoved += RecentProjects_OnProjectRemoved;
            UpdateTitle();
        }

        /// <summary>
        /// The PS4 and text importers return nothing, so their lambdas report true and only a
        /// thrown exception counts as failure; the PS5 importers return their own result. All
        /// importers take Project by ref and may replace it.
        /// </summary>
        private void InitializeComponent()
        {
            MainMenu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New Project", null, (s, e) => SetProject(NewProject()));
            file.DropDownItems.Add("Open Project...", null, OpenProject_Click);
            file.DropDownItems.Add("Save", null, (s, e) => Save());
            file.DropDownItems.Add("Save As...", null, (s, e) => SaveAs());
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            MainMenu.Items.Add(file);
            ToolStripMenuItem tools = new ToolStripMenuItem("Tools");
            tools.DropDownItems.Add("Export...", null, Export_Click);
            tools.DropDownItems.Add("Import PS4 Trophy Definition...", null, (s, e) => Import("Trophy Definitions (*.trx)|*.trx|All files (*.*)|*", path => { PS4TrophyImporter.ImportFromPS4TrophyDefinition(ref Project, path); return true; }));
            tools.DropDownItems.Add("Import PS5 Trophies...", null, (s, e) => Import("Trophy Definitions (*.json)|*.json|All files (*.*)|*", path => PS5Writer.ImportTrophyObjectsDefinition(ref Project, path)));
            tools.DropDownItems.Add("Import PS5 Activities...", null, (s, e) => Import("Activity Definitions (*.json)|*.json|All files (*.*)|*", path => PS5Writer.ImportUDSObjectsDefinition(ref Project, path)));
            tools.DropDownItems.Add("Import Rich Presence Text...", null, (s, e) => Import("Rich Presence Text (*RichPresence.txt)|*RichPresence.txt|All files (*.*)|*", path => { PresenceImporter.ImportFromSolvitraTextFile(ref Project, path); return true; }));
            ToolStripMenuItem placeholders = new ToolStripMenuItem("Create Placeholder Images");
            placeholders.DropDownItems.Add("PS4 Trophies...", null, (s, e) => CreatePlaceholders(PlatformControllerPS4.CreatePlaceholderTrophyImages));
            placeholders.DropDownItems.Add("PS5 Trophies...", null, (s, e) => CreatePlaceholders(PlatformControllerPS5.CreatePlaceholderTrophyImages));
            placeholders.DropDownItems.Add("PS5 Actors...", null, (s, e) => CreatePlaceholders(PlatformControllerPS5.CreatePlaceholderActorImages));
            placeholders.DropDownItems.Add("PS5 Mechanics...", null, (s, e) => CreatePlaceholders(PlatformControllerPS5.CreatePlaceholderMechanicImages));
            placeholders.DropDownItems.Add("PS5 Zones...", null, (s, e) => CreatePlaceholders(PlatformControllerPS5.CreatePlaceholderZoneImages));
            placeholders.DropDownItems.Add("PS5 Activities...", null, (s, e) => CreatePlaceholders(PlatformControllerPS5.CreatePlaceholderActivityImages));
            placeholders.DropDownItems.Add("Social Club...", null, (s, e) => CreatePlaceholders(PlatformControllerSocialClub.CreatePlaceholderImages));
            placeholders.DropDownItems.Add("Xbox Series X...", null, (s, e) => CreatePlaceholders(PlatformControllerXboxSeriesX.CreatePlaceholderImages));
            tools.DropDownItems.Add(placeholders);
            tools.DropDownItems.Add("Register .trp File Association", null, (s, e) => PS4TrophyWriter.CreateTrophyAssociations());
            MainMenu.Items.Add(tools);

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

        /// <summary>
        /// One tab per editor, after the recent projects; their edits go back into the project.
        /// </summary>
        private void CreateEditors()
        {
            // Each editor goes in before the Log tab, so the tabs run Recent Projects, the editors
            // in this order, then Log.
            Editors = new EditorSet();
            Editors.Config = AddEditor("Config", new ConfigEditorView());
            Editors.Achievements = AddEditor("Achievements", new AchievementEditorView());
            Editors.AchievementGroup = AddEditor("Achievement Groups", new AchievementGroupEditorView());
            Editors.RichPresence = AddEditor("Rich Presence", new RichPresenceEditorView());
            Editors.Activities = AddEditor("Activities", new ActivityEditorView());
            Editors.ActivityActor = AddEditor("Actors", new ActivityActorEditorView());
            Editors.ActivityMechanic = AddEditor("Mechanics", new ActivityMechanicEditorView());
            Editors.ActivityZone = AddEditor("Zones", new ActivityZoneEditorView());
            Editors.ActivitySubCategory = AddEditor("Sub Categories", new ActivitySubCategoryEditorView());
            Editors.HeroStats = AddEditor("Hero Stats", new HeroStatsEditorView());

            Editors.Config.OnValueChanged += Editor_OnValueChanged;
            // A platform change only shows or hides tabs; nothing is refilled.
            Editors.Config.OnPlatformsChanged += () => Editors.RefreshVisibility(Project);
            // A language change refills every editor except Config, which raised it and already
            // shows the new languages.
            Editors.Config.OnLanguagesChanged += () => SetupEditors(false);
            Editors.Achievements.OnValueChanged += Editor_OnValueChanged;
            // Achievements, AchievementGroup and HeroStats can ask for a save themselves.
            Editors.Achievements.OnSaveRequested += Save;
            Editors.AchievementGroup.OnValueChanged += Editor_OnValueChanged;
            Editors.AchievementGroup.OnSaveRequested += Save;
            Editors.RichPresence.OnValueChanged += Editor_OnValueChanged;
            Editors.Activities.OnValueChanged += Editor_OnValueChanged;
            Editors.ActivityActor.OnValueChanged += Editor_OnValueChanged;
            Editors.ActivityMechanic.OnValueChanged += Editor_OnValueChanged;
            Editors.ActivityZone.OnValueChanged += Editor_OnValueChanged;
            Editors.ActivitySubCategory.OnValueChanged += Editor_OnValueChanged;
            Editors.HeroStats.OnValueChanged += Editor_OnValueChanged;
            Editors.HeroStats.OnSaveRequested += Save;
        }

        private T AddEditor<T>(string title, T editor) where T : Control
        {
            editor.Dock = DockStyle.Fill;
            TabPage tab = new TabPage(title);
            tab.Controls.Add(editor);
            // Count - 1 is the Log tab's index. With Recent and Log (Count 2), Config goes in at
            // 1; with Count 3, Achievements goes in at 2, after Config.
            Tabs.TabPages.Insert(Tabs.TabPages.Count - 1, tab);
            return editor;
        }

        private void UpdateTitle()
        {
            if (Project == null)
            {
                Text = "ServiceConfig";
                return;
            }
            // A project never saved shows as "ServiceConfig - New Project", and a star follows
            // while it has unsaved edits.
            Text = "ServiceConfig - " + (string.IsNullOrEmpty(Project.Path) ? "New Project" : Project.Path) + (_modified ? "*" : "");
        }

        /// <summary>
        /// A new project holds the default achievement group and sub category, which the editors
        /// take for their first row, and the first language, which they show a selected row in.
        /// </summary>
        private static Project NewProject()
        {
            Project project = new Project();
            project.SupportedLanguages.Add(Global.LanguageMap[0]);
            project.AchievementGroups.Add(new AchievementGroup(AchievementGroup.Default));
            project.ActivitySet.SubCategories.Add(new ActivitySubCategory(ActivitySubCategory.Default));
            return project;
        }

        private void SetProject(Project project)
        {
            Project = project;
            // A freshly set project starts unmodified even though the editors are about to fire
            // change events.
            _modified = false;
            GoalController.LoadGoals(project);
            SetupEditors(true);
            UpdateTitle();
        }

        /// <summary>
        /// Fills the editors from the project; what they do meanwhile is not an edit.
        /// </summary>
        private void SetupEditors(bool withConfig)
        {
            // While this is false, Editor_OnValueChanged ignores every editor event, so filling
            // the grids never copies half-filled data back into Project.
            Global.IsInGameConfigMode = false;
            if (withConfig)
            {
                // withConfig is false only when the Config editor itself changed the languages.
                Editors.Config.SetupProject(Project);
            }
            Editors.Achievements.SetupProject(Project);
            Editors.AchievementGroup.SetupProject(Project);
            Editors.RichPresence.SetupProject(Project);
            Editors.Activities.SetupProject(Project);
            Editors.ActivityActor.SetupProject(Project);
            Editors.ActivityMechanic.SetupProject(Project);
            Editors.ActivityZone.SetupProject(Project);
            Editors.ActivitySubCategory.SetupProject(Project);
            Editors.HeroStats.SetupProject(Project);
            // Tab visibility is refreshed from the project's platforms after every fill.
            Editors.RefreshVisibility(Project);
            Global.IsInGameConfigMode = true;
        }

        /// <summary>
        /// The editors keep their edits in their grids; this hands them to the project.
        /// </summary>
        private void ApplyEditors()
        {
            // Every list is replaced with what the editors hold, so Import and CreatePlaceholders
            // call this before changing Project and refill the editors afterwards; otherwise their
            // changes would be overwritten by the next editor event.
            Project.Achievements = Editors.Achievements.GetAchievements();
            Project.AchievementGroups = Editors.AchievementGroup.GetGroups();
            Project.TrophySetName = Editors.AchievementGroup.GetTrophySetName();
            Project.RichPresenceSets = Editors.RichPresence.GetRichPresenceSets();
            Project.RichPresenceStrings = Editors.RichPresence.GetRichPresenceStrings();
            Project.ActivitySet.Activities = Editors.Activities.GetActivities();
            Project.ActivitySet.Actors = Editors.ActivityActor.GetActors();
            Project.ActivitySet.Mechanics = Editors.ActivityMechanic.GetMechanics();
            Project.ActivitySet.Zones = Editors.ActivityZone.GetZones();
            Project.ActivitySet.SubCategories = Editors.ActivitySubCategory.GetSubCategories();
            Project.HeroStats = Editors.HeroStats.GetHeroStats();
        }

        private void Editor_OnValueChanged()
        {
            // Events are ignored during a fill and while no project is open.
            if (!Global.IsInGameConfigMode || Project == null)
            {
                return;
            }
            // Every single edit copies all editors back, not just the one that changed.
            ApplyEditors();
            _modified = true;
            UpdateTitle();
        }

        public void OpenProject(string path)
        {
            // A null result means the load failed, and the open project stays as it was.
            Project project = ProjectController.LoadProject(path);
            if (project == null)
            {
                MessageBox.Show("Could not open " + path, "Open Project");
                return;
            }
            SetProject(project);
            // This marks the project unmodified, moves it into the recent list and saves the user
            // config.
            AddRecentProject();
        }

        private void OpenProject_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Global.FileOpenPath;
            dialog.Filter = "Project Files (*.xml)|*.xml|All files (*.*)|*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The folder is remembered for the next dialog and stored at the next save of the
                // user config.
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
            // A project that was never saved has no Path, so Save falls back to the dialog.
            if (string.IsNullOrEmpty(Project.Path))
            {
                SaveAs();
                return;
            }
            // The editors are applied first so the file holds the latest edits.
            ApplyEditors();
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
                ApplyEditors();
                // The title is rebuilt from Project.Path in AddRecentProject.
                ProjectController.SaveProject(Project, dialog.FileName);
                AddRecentProject();
            }
        }

        /// <summary>
        /// Imports the chosen file into the project, which the editors then show.
        /// </summary>
        private void Import(string filter, Func<string, bool> import)
        {
            if (Project == null)
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Global.FileOpenPath;
            dialog.Filter = filter;
            // Cancelling leaves the project untouched.
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            Global.FileOpenPath = Path.GetDirectoryName(dialog.FileName);
            // The editor state goes into the project first, so the import adds to the current
            // edits.
            ApplyEditors();
            bool imported;
            try
            {
                imported = import(dialog.FileName);
            }
            catch (Exception e)
            {
                // An importer that throws, as the PS4 one does on a file that is not XML, fails
                // the same way as one that returns false.
                LogController.Log("Import failed: " + e.Message);
                // A thrown importer and one returning false are treated the same.
                imported = false;
            }
            if (imported)
            {
                // This refills every editor, Config included, and marks the project modified.
                Changed();
            }
            else
            {
                MessageBox.Show("The import failed, the Log tab says why.", "Import");
            }
        }

        /// <summary>
        /// Writes placeholder images into the chosen folder for the entries without an image, or
        /// for all of them; the editors then show them.
        /// </summary>
        private void CreatePlaceholders(Action<Project, string, bool> create)
        {
            if (Project == null)
            {
                return;
            }
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Yes replaces the images already set, No fills only the entries without one.
            bool replaceExisting = MessageBox.Show("Replace the images that are already set?", "Create Placeholder Images", MessageBoxButtons.YesNo) == DialogResult.Yes;
            ApplyEditors();
            // The editors were applied first, so the images attach to the current edits.
            create(Project, dialog.SelectedPath, replaceExisting);
            Changed();
        }

        private void Changed()
        {
            SetupEditors(true);
            _modified = true;
            UpdateTitle();
        }

        private void Export_Click(object sender, EventArgs e)
        {
            if (Project == null)
            {
                return;
            }
            using (ExportForm form = new ExportForm(Project, _userConfig))
            {
                // Only OK continues; the dialog is disposed before the user config is saved and
                // the export runs.
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }
            SaveUserConfig();
            Export();
        }

        /// <summary>
        /// Runs the export the user settings choose in a TaskViewer, one task per step: each
        /// platform, each code generator whose output path is set, and the hub page.
        /// </summary>
        public TaskViewer Export()
        {
            ApplyEditors();
            // Taking locals means the queued steps keep this project and these choices even if
            // Project is replaced before they run.
            Project project = Project;
            UserConfig choices = _userConfig;
            TaskViewer viewer = new TaskViewer();
            viewer.Show();
            // Only platforms the project supports and the user chose are exported; with PS4 and
            // PS5 supported and only PS5 chosen, there is a single PS5 Export step.
            foreach (ePlatform platform in project.SupportedPlatforms.Where(p => choices.ExportPlatforms.Contains(p)))
            {
                AddStep(viewer, platform + " Export", c => ExportPlatform(project, platform, choices, c));
            }
            // A code step is added only when its output path is set, so an empty path skips it
            // without an error.
            if (choices.ExportAchievements && !string.IsNullOrEmpty(project.AchievementsConfigPath))
            {
                AddStep(viewer, "Achievements Code", c => Achievements2c.CreateAchievements(project, c));
            }
            if (choices.ExportPresence)
            {
                if (!string.IsNullOrEmpty(project.RichPresenceUtilPath))
                {
                    AddStep(viewer, "Rich Presence C++ Code", c => Presence2c.CreatePresence(project, c));
                }
                if (!string.IsNullOrEmpty(project.RichPresenceCSharpPath))
                {
                    AddStep(viewer, "Rich Presence C# Code", c => Presence2cs.Create(project, c));
                }
                if (!string.IsNullOrEmpty(project.RichPresenceScriptPath))
                {
                    AddStep(viewer, "Rich Presence Script", c => Presence2script.CreatePresence(project, c));
                }
                if (!string.IsNullOrEmpty(project.RichPresenceTextPath))
                {
                    // All stops at the first language that fails, so later languages are not
                    // written and the step is Failed.
                    AddStep(viewer, "Rich Presence Text", c => project.SupportedLanguages.All(l => Presence2text.CreatePresenceStrings(project, l, c)) ? eTaskResult.Success : eTaskResult.Failed);
                }
                if (!string.IsNullOrEmpty(project.ActivityUtilPath))
                {
                    AddStep(viewer, "Activity C++ Code", c => Activity2c.Create(project, c));
                }
                if (!string.IsNullOrEmpty(project.ActivityCSharpPath))
                {
                    AddStep(viewer, "Activity C# Code", c => Activity2cs.Create(project, c));
                }
            }
            if (choices.ExportHub)
            {
                // .Result waits for the hub writer inside this step's own task.
                AddStep(viewer, "Hub Page", c => HubWriter.Execute(project, choices.HubUsername, choices.HubPassword, c).Result);
            }
            // The steps are unstarted tasks, so none of them runs before this call.
            viewer.Execute(project);
            return viewer;
        }

        /// <summary>
        /// A step shows in its own TaskControl; one that throws shows Failed with the exception.
        /// </summary>
        private static void AddStep(TaskViewer viewer, string header, Func<TaskControl, eTaskResult> step)
        {
            // The control is made here, outside the task, and the step reports into it.
            TaskControl control = new TaskControl();
            // new Task creates it unstarted, and the viewer decides when it runs.
            viewer.AddTask(new Task(() =>
            {
                viewer.StartTask(control, header);
                eTaskResult result;
                try
                {
                    result = step(control);
                }
                catch (Exception e)
                {
                    control.AddException(e);
                    result = eTaskResult.Failed;
                }
                viewer.AddResult(control, result);
            }));
        }

        /// <summary>
        /// The platform's validators first: if one fails, the Log says why and nothing is written.
        /// </summary>
        private static eTaskResult ExportPlatform(Project project, ePlatform platform, UserConfig choices, TaskControl c)
        {
            PlatformController controller = PlatformController.GetController(platform);
            // This starts true and only ever turns false.
            bool valid = true;
            if (choices.ExportAchievements)
            {
                string error = "";
                if (!controller.ValidateAchievementMeta(project, ref error))
                {
                    // Only the meta check's error goes into the task control here; the other
                    // validators report through the log.
                    c.AddError(error);
                    valid = false;
                }
                foreach (Achievement achievement in project.Achievements)
                {
                    // valid stays on the right of &&, so every validator still runs after a
                    // failure and all problems are logged in one pass.
                    valid = controller.ValidateAchievementText(achievement) && valid;
                    valid = controller.ValidateAchievementArt(achievement) && valid;
                }
            }
            if (choices.ExportPresence)
            {
                valid = controller.ValidateRichPresence(project) && valid;
            }
            if (!valid)
            {
                c.AddError(platform + " validation failed, the Log tab says why. Nothing was exported.");
                return eTaskResult.Failed;
            }
            // The controller exports only what the user chose.
            return controller.Export(project, c, choices.ExportAchievements, choices.ExportPresence);
        }

        private void AddRecentProject()
        {
            // Opening and saving both end here, so the project counts as unmodified and is listed
            // as recent.
            _modified = false;
            UserConfigController.AddRecentProject(_userConfig, Project);
            SaveUserConfig();
            UpdateTitle();
        }

        private void RecentProjects_OnProjectRemoved(string project)
        {
            // The path leaves the user config right away, and the file is saved.
            _userConfig.RecentProjects.Remove(project);
            SaveUserConfig();
        }

        private void SaveUserConfig()
        {
            // The last folder used is stored with every save of the user config.
            _userConfig.LastFileOpenLocation = Global.FileOpenPath;
            // This creates the ServiceConfig folder on first use; CreateDirectory does nothing
            // when it exists.
            Directory.CreateDirectory(Path.GetDirectoryName(UserConfigPath));
            UserConfigController.Save(_userConfig, UserConfigPath);
        }
    }
}
