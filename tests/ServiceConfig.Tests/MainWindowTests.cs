/*
 * Drives the main window, ServiceConfigForm, against a content project saved to a scratch folder.
 * Each test redirects the user settings to that folder, so the recent-project list always starts
 * empty. The tests reach private controls and handlers through the Field, Call, ClickTool and
 * ChoosingFile helpers. They check the window's visible state, such as the title bar, the trailing
 * star of unsaved changes and the grid columns. They also check what is on disk after Save or
 * after the form is disposed.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using Xunit;
using static ServiceConfig.Tests.ViewTestHelpers;

namespace ServiceConfig.Tests
{
	public class MainWindowTests
	{
		private string folder = TestProjects.NewFolder();
		private string path;

		public MainWindowTests()
		{
			path = Path.Combine(folder, "project.xml");
			ProjectController.SaveProject(TestProjects.WithContent(), path);
			// The static settings path is set per instance, before any form is created, so no test
			// touches another test's settings or a real user config.
			ServiceConfigForm.UserConfigPath = Path.Combine(folder, "settings", "UserConfig.xml");
		}

		[Fact]
		public void OpeningAProjectPutsItOnTheRecentListKeptInTheSettings()
		{
			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.OpenProject(path);

				Assert.Equal("Test Title", form.Project.TitleName);
				Assert.Contains(path, form.Text);
			}
			// The settings file is read only after the form is disposed, and holds exactly the
			// opened project's path.
			Assert.Equal(new[] { path }, UserConfigController.Load(ServiceConfigForm.UserConfigPath).RecentProjects.ToArray());
		}

		[Fact]
		public void ARecentProjectTileOpensItsProjectAndCanBeRemovedFromTheList()
		{
			Project project = ProjectController.LoadProject(path);
			project.IconPath = Path.Combine(folder, "icon.png");
			// Gives the recent-project tile an icon file to show.
			Obfuscation.CreatePlaceholderImage(PlatformControllerSocialClub.PlaceholderAchievement, "icon", project.IconPath);
			ProjectController.SaveProject(project, path);
			UserConfig settings = new UserConfig();
			settings.RecentProjects.Add(path);
			// Creates the settings folder before saving the settings file into it.
			Directory.CreateDirectory(Path.GetDirectoryName(ServiceConfigForm.UserConfigPath));
			UserConfigController.Save(settings, ServiceConfigForm.UserConfigPath);

			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				// Expects exactly one tile, because the settings list holds exactly one project.
				ServiceConfigIconView tile = Field<FlowLayoutPanel>(Field<RecentProjectsView>(form, "RecentProjects"), "RecentProjects").Controls.OfType<ServiceConfigIconView>().Single();
				// The tile title is the title name followed by the branch in parentheses: "Test
				// Title" and "dev" give "Test Title (dev)".
				Assert.Equal("Test Title (dev)", tile.Title.Text);

				// Invokes the tile's Selected handler with a left click at 10,10, which opens the
				// project.
				Call(tile, "Selected", tile.Icon, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
				Assert.Equal(path, form.Project.Path);

				// The first context-menu item removes the project from the recent list; the
				// emptied list is checked after disposal.
				tile.ContextMenu.MenuItems[0].PerformClick();
			}
			Assert.Empty(UserConfigController.Load(ServiceConfigForm.UserConfigPath).RecentProjects);
		}

		[Fact]
		public void AnEditInAnEditorIsSavedToTheFile()
		{
			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				form.OpenProject(path);
				NamedDataGridView table = Field<NamedDataGridView>(form.Editors.HeroStats, "Table");
				// Selects the first hero stat row, so the text box below edits HeroStats[0].
				table.DataGrid.Rows[0].Selected = true;

				Field<NamedTextBox>(form.Editors.HeroStats, "HeroStatTextBox").Text = "Takedowns";
				// The star at the end of the title marks unsaved changes, and Save clears it.
				Assert.EndsWith("*", form.Text);
				form.Save();
				Assert.False(form.Text.EndsWith("*"));
			}

			Assert.Equal("Takedowns", ProjectController.LoadProject(path).HeroStats[0]["en-US"]);
		}

		/// <summary>
		/// Chooses as a mouse does in the open drop-down under Mono: the item is selected and the
		/// choice committed, while the cell stays in edit mode.
		/// </summary>
		private static void ChooseByMouse(DataGridView grid, int row, int column, int item)
		{
			// The current cell is set and BeginEdit called first, so the grid's editing control
			// exists; the cast assumes the column is a drop-down.
			grid.CurrentCell = grid.Rows[row].Cells[column];
			grid.BeginEdit(true);
			ComboBox combo = (ComboBox)grid.EditingControl;
			combo.SelectedIndex = item;
			// Raises the commit by calling the protected handler, since setting SelectedIndex
			// alone does not commit the choice.
			Call(combo, "OnSelectionChangeCommitted", System.EventArgs.Empty);
		}

		[Fact]
		public void AGoalAndAGroupChosenByMouseInTheAchievementGridAreSaved()
		{
			Project project = ProjectController.LoadProject(path);
			project.SinglePlayerGoalsPath = Path.Combine(folder, "goals.xml");
			// Two goals; only GOAL_COLLECT carries a targetScore, 20, which becomes the unlock
			// limit of the achievement that picks it.
			File.WriteAllText(project.SinglePlayerGoalsPath, "<root><Challenges><Item><id>GOAL_WIN</id></Item><Item><id>GOAL_COLLECT</id>"
				+ "<scoreParam type=\"ChallengeParamAchievementData\"><targetScore value=\"20\"/></scoreParam></Item></Challenges></root>");
			ProjectController.SaveProject(project, path);

			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				form.OpenProject(path);
				DataGridView grid = Field<DataGridView>(form.Editors.Achievements, "AchievementGrid");

				// Row 2, column 5, item 2 is expected to pick GOAL_COLLECT; the grid's unlock
				// limit then reads 20 before anything is saved.
				ChooseByMouse(grid, 2, 5, 2);
				Assert.Equal("20", grid.Rows[2].Cells["Unlock Limit"].FormattedValue);
				// Row 1, column 2, item 1 puts achievement 1 in group 1.
				ChooseByMouse(grid, 1, 2, 1);
				form.Save();
			}

			Project saved = ProjectController.LoadProject(path);
			Assert.Equal("GOAL_COLLECT", saved.Achievements[2].Goal.Name);
			Assert.Equal(20, saved.Achievements[2].UnlockLimit());
			Assert.Equal(1, saved.Achievements[1].Group);
		}

		[Fact]
		public void ANewProjectStartsWithTheDefaultGroupAndSubCategory()
		{
			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
				NamedDataGridView categories = Field<NamedDataGridView>(form.Editors.ActivitySubCategory, "Table");
				TabControl tabs = Field<TabControl>(form, "Tabs");
				// Switches to the sub-category editor's tab before clicking its tools.
				tabs.SelectedTab = (TabPage)form.Editors.ActivitySubCategory.Parent;

				ClickTool(categories, "AddButton");
				// A new project starts with the default sub-category, and Add appends sub00 after
				// it.
				Assert.Equal(new[] { ActivitySubCategory.DEFAULT_ID, "sub00" }, form.Editors.ActivitySubCategory.GetSubCategories().Select(c => c.ObjectId).ToArray());
				// Removing the added sub-category leaves only the default, as checked at the end
				// of the test.
				ClosingMessageBoxes(() => ClickTool(categories, "RemoveButton"));
				tabs.SelectedTab = (TabPage)form.Editors.Achievements.Parent;
				Field<Button>(form.Editors.Achievements, "AddButton").PerformClick();

				Assert.Equal(new[] { ActivitySubCategory.DEFAULT_ID }, form.Project.ActivitySet.SubCategories.Select(c => c.ObjectId).ToArray());
				// Both achievements of the new project sit in group 0, the default group.
				Assert.Equal(new[] { 0, 0 }, form.Editors.Achievements.GetAchievements().Select(a => a.Group).ToArray());
			}
		}

		[Fact]
		public void AnImportOfAFileThatIsNotXmlFailsAndLeavesTheProject()
		{
			string trx = Path.Combine(folder, "broken.trx");
			// Content that is not XML, under a .trx name.
			File.WriteAllText(trx, "not a trophy definition");
			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				form.OpenProject(path);

				// ChoosingFile supplies the file to the open dialog while the second item of the
				// second menu runs the import.
				ChoosingFile(trx, () => ((ToolStripMenuItem)form.MainMenuStrip.Items[1]).DropDownItems[1].PerformClick());

				// The four achievements of the content project are still there after the failed
				// import.
				Assert.Equal(4, form.Project.Achievements.Count);
				Assert.Contains("Import failed", Field<RichTextBox>(Field<LogView>(form, "Log"), "LogDisplay").Text);
			}
		}

		[Fact]
		public void ConfigEditorChangesReachTheProjectAndTheOtherEditors()
		{
			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				form.OpenProject(path);
				ConfigEditorView config = form.Editors.Config;
				NamedTextBox branch = Field<FlowLayoutPanel>(config, "LayoutPanel").Controls.OfType<NamedTextBox>().First(b => b.Header == "Branch");
				CheckedListBox platforms = Field<CheckedListBox>(config, "PlatformsBox");
				CheckedListBox languages = Field<CheckedListBox>(config, "LanguagesBox");
				DataGridView achievements = Field<DataGridView>(form.Editors.Achievements, "AchievementGrid");
				Assert.True(achievements.Columns["PS5"].Visible);

				branch.Text = "release";
				// Unchecking PS5 leaves PS4 and XboxOne in their order and hides the PS5 column of
				// the achievement grid.
				platforms.SetItemChecked(platforms.Items.IndexOf(ePlatform.PS5), false);
				// Checking German adds it to the project and to the achievement editor's language
				// box.
				languages.SetItemChecked(languages.Items.IndexOf(Global.LanguageByCode["de-DE"]), true);

				Assert.Equal("release", form.Project.Branch);
				Assert.Equal(new[] { ePlatform.PS4, ePlatform.XboxOne }, form.Project.SupportedPlatforms.ToArray());
				Assert.Contains(Global.LanguageByCode["de-DE"], form.Project.SupportedLanguages);
				Assert.False(achievements.Columns["PS5"].Visible);
				Assert.Contains(Global.LanguageByCode["de-DE"], Field<ComboBox>(form.Editors.Achievements, "LanguageBox").Items.Cast<Language>());
				Assert.EndsWith("*", form.Text);
			}
		}
	}
}
