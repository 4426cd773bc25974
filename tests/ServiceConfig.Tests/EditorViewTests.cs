/*
 * Drives each editor view as a user would. The view is hosted through Show and set up with the
 * test's content project. It is edited through private controls reached by Field or private
 * handlers reached by Call, then read back through its Get methods. Grid cells are edited between
 * BeginEdit and EndEdit so the views' cell events fire as in use. xUnit builds one instance per
 * test, so project is never shared between tests, and Dispose closes whatever form is in host.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using ServiceConfig.View.Editor.Activities;
using Xunit;
using static ServiceConfig.Tests.ViewTestHelpers;

namespace ServiceConfig.Tests
{
	/// <summary>
	/// Each editor shown with a project that has content, edited through its own controls, and
	/// read back through its Get*() method.
	/// </summary>
	public class EditorViewTests : IDisposable
	{
		private Project project = TestProjects.WithContent();
		/// <summary>
		/// Only the last hosted form is kept; tests that show a form editor themselves assign it
		/// here so Dispose still closes it.
		/// </summary>
		private Form host;

		/// <summary>
		/// Hosts the view in a form kept in host for Dispose, and returns the same view so
		/// construction and hosting fit in one expression.
		/// </summary>
		private T Show<T>(T view) where T : Control
		{
			host = Host(view);
			return view;
		}

		public void Dispose()
		{
			host?.Dispose();
		}

		/// <summary>
		/// Marks the row both current and selected, as a user's click on its first cell does.
		/// </summary>
		private static void Select(NamedDataGridView table, int row)
		{
			table.DataGrid.CurrentCell = table.DataGrid.Rows[row].Cells[0];
			table.DataGrid.Rows[row].Selected = true;
		}

		/// <summary>
		/// Raises the grid's protected OnCellClick by reflection with the named column's index, so
		/// button columns such as Edit and Remove act without a mouse.
		/// </summary>
		private static void ClickCell(DataGridView grid, string column, int row)
		{
			Call(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns[column].Index, row));
		}

		[Fact]
		public void AchievementEditorAddsAnAchievementAfterTheLast()
		{
			AchievementEditorView view = Show(new AchievementEditorView());
			view.SetupProject(project);

			// The content project has four achievements, so the new one gets index 4 and names
			// built from 4; the asserts on rows 1 and 3 check that existing values survive the
			// rebuild.
			Field<Button>(view, "AddButton").PerformClick();

			var achievements = view.GetAchievements();
			Assert.Equal(5, achievements.Count);
			Assert.Equal(4, achievements[4].Index);
			Assert.Equal("Achievement4", achievements[4].FriendlyName);
			Assert.Equal("ACHIEVEMENT_4_TITLE", achievements[4].Title.Key);
			Assert.Equal(1, achievements[3].Group);
			Assert.Equal(eTrophyGrade.Gold, achievements[1].TrophyGrade);

			// The new achievement's texts, before and after it is moved up, are its own.
			DataGridView grid = Field<DataGridView>(view, "AchievementGrid");
			// The locked text is typed while the new row 4 is current and the unlocked text after
			// Move Up. Index 3 holding both shows the selection followed the moved row, while row
			// 4 keeps the old achievement 3's text.
			grid.CurrentCell = grid.Rows[4].Cells[1];
			Field<NamedTextBox>(view, "AchievementLockedBox").Text = "Win it";
			Field<Button>(view, "MoveUpButton").PerformClick();
			Field<NamedTextBox>(view, "AchievementUnlockedBox").Text = "Won it";
			achievements = view.GetAchievements();
			Assert.Equal("Win it", achievements[3].LockedDescription["en-US"]);
			Assert.Equal("Won it", achievements[3].UnlockedDescription["en-US"]);
			Assert.Equal("Did thing 3", achievements[4].UnlockedDescription["en-US"]);

			// Duplicate with no row selected does nothing.
			grid.ClearSelection();
			Field<Button>(view, "DuplicateButton").PerformClick();
			Assert.Equal(5, grid.Rows.Count);
		}

		[Fact]
		public void ValidateReportsTheXboxIdsAsTheGridHasThem()
		{
			AchievementEditorView view = Show(new AchievementEditorView());
			view.SetupProject(project);
			DataGridView grid = Field<DataGridView>(view, "AchievementGrid");

			// The message proves another achievement already has Xbox id 101, so Validate must
			// read the value typed into row 2's grid cell, not the project's.
			Type(grid, grid.Rows[2].Cells[1], "101");
			string shown = ClosingMessageBoxes(() => Field<Button>(view, "ValidateBtn").PerformClick());

			Assert.Contains("Xbox Id 101 is contained in multiple achievements.", shown);
		}

		[Fact]
		public void AnIconSharedByTwoPlatformsKeepsItsPathInBoth()
		{
			// Both platforms write placeholder icons into the same folder, so each achievement's
			// SC and XB1 paths name one shared file and setup must keep both.
			string art = TestProjects.NewFolder();
			PlatformControllerSocialClub.CreatePlaceholderImages(project, art, true);
			PlatformControllerXboxSeriesX.CreatePlaceholderImages(project, art, true);
			AchievementEditorView view = Show(new AchievementEditorView());
			view.SetupProject(project);

			foreach (Achievement achievement in view.GetAchievements())
			{
				Assert.NotEqual("", achievement.SCIconPath);
				Assert.Equal(achievement.SCIconPath, achievement.XB1IconPath);
			}
		}

		[Fact]
		public void SettingUpAnotherProjectLeavesItsTextsAsTheyAre()
		{
			AchievementEditorView view = Show(new AchievementEditorView());
			view.SetupProject(project);
			DataGridView grid = Field<DataGridView>(view, "AchievementGrid");
			// A row is selected before the second setup, so writing the selected row's texts back
			// during setup would overwrite Other title in the new project.
			grid.Rows[1].Selected = true;
			Project other = TestProjects.WithContent();
			other.Achievements[1].Title["en-US"] = "Other title";

			view.SetupProject(other);

			Assert.Equal("Other title", other.Achievements[1].Title["en-US"]);
		}

		/// <summary>
		/// Picks item in the cell's combo box editor, then ends the edit so the choice is committed
		/// to the cell.
		/// </summary>
		private static void Choose(DataGridView grid, int row, int column, int item)
		{
			grid.CurrentCell = grid.Rows[row].Cells[column];
			grid.BeginEdit(true);
			((ComboBox)grid.EditingControl).SelectedIndex = item;
			grid.EndEdit();
		}

		/// <summary>
		/// Opens and closes a cell's editor without choosing anything.
		/// </summary>
		private static void ClickAndLeave(DataGridView grid, int row, int column)
		{
			grid.CurrentCell = grid.Rows[row].Cells[column];
			grid.BeginEdit(true);
			grid.EndEdit();
		}

		[Fact]
		public void AnAchievementChoiceLeftWithoutAChoiceKeepsItsValue()
		{
			AchievementEditorView view = Show(new AchievementEditorView());
			view.SetupProject(project);
			DataGridView grid = Field<DataGridView>(view, "AchievementGrid");
			int trophy = grid.Columns["Trophy"].Index;

			// Item 1 is chosen on row 3, then row 1 is only entered and left, so row 1 must keep
			// its Gold grade rather than take the last choice or nothing.
			Choose(grid, 3, trophy, 1);
			ClickAndLeave(grid, 1, trophy);

			Assert.Equal(eTrophyGrade.Gold, view.GetAchievements()[1].TrophyGrade);
		}

		[Fact]
		public void AnActivityChoiceLeftWithoutAChoiceKeepsItsValue()
		{
			project.ActivitySet.SubCategories.Add(new ActivitySubCategory() { ObjectId = "side", Name = TestProjects.Text("side_NAME", "Side Quest", "Quête") });
			project.ActivitySet.Activities.Add(new Activity() { ObjectId = "duel", Name = TestProjects.Text("duel_NAME", "Duel", "Duel"), SubCategory = "side" });
			ActivityEditorView view = Show(new ActivityEditorView());
			view.SetupProject(project);
			NamedDataGridView table = Field<NamedDataGridView>(view, "Table");

			// Row 0 gets item 0 in the sub-category column, and row 1 is only entered and left, so
			// row 1's side sub-category must stay.
			Choose(table.DataGrid, 0, ActivityColumns.PS5IMAGE_IDX + 3, 0);
			ClickAndLeave(table.DataGrid, 1, ActivityColumns.PS5IMAGE_IDX + 3);

			Assert.Equal("side", view.GetActivities()[1].SubCategory);
		}

		[Fact]
		public void SubCategoryChosenInTheActivityGridIsItsId()
		{
			ActivitySubCategory side = new ActivitySubCategory() { ObjectId = "side", Name = TestProjects.Text("side_NAME", "Side Quest", "Quête") };
			project.ActivitySet.SubCategories.Add(side);
			ActivityEditorView view = Show(new ActivityEditorView());
			view.SetupProject(project);
			NamedDataGridView table = Field<NamedDataGridView>(view, "Table");

			// Item 1 follows the project's existing sub-category, and the activity stores the
			// chosen category's ObjectId rather than its shown name.
			Choose(table.DataGrid, 0, ActivityColumns.PS5IMAGE_IDX + 3, 1);

			Assert.Equal("side", view.GetActivities()[0].SubCategory);
		}

		[Fact]
		public void AchievementGroupEditorAddsAGroup()
		{
			AchievementGroupEditorView view = Show(new AchievementGroupEditorView());
			view.SetupProject(project);

			ClickTool(Field<NamedDataGridView>(view, "Table"), "AddButton");

			var groups = view.GetGroups();
			// The content project has groups 0 and 1, so the added group gets index 2 and a name
			// from it; the trophy set name object is handed back unchanged.
			Assert.Equal(new[] { 0, 1, 2 }, groups.Select(g => g.Index).ToArray());
			Assert.Equal("New group 2", groups[2].FriendlyName);
			Assert.Same(project.TrophySetName, view.GetTrophySetName());

			// Duplicate with no row selected does nothing.
			Field<NamedDataGridView>(view, "Table").DataGrid.ClearSelection();
			ClickTool(Field<NamedDataGridView>(view, "Table"), "DuplicateButton");
			Assert.Equal(3, view.GetGroups().Count);
		}

		[Fact]
		public void RichPresenceEditorAddsASetThroughItsForm()
		{
			RichPresenceEditorView view = Show(new RichPresenceEditorView());
			view.SetupProject(project);

			// The add handler is called directly and leaves its form in _newSetform, which the
			// test then fills and confirms.
			Call(view, "AddSetBtn_Click", null, EventArgs.Empty);
			NewSetForm form = Field<NewSetForm>(view, "_newSetform");
			Field<NamedTextBox>(form, "SetNameBox").Text = "MODE";
			Field<NamedTextBox>(form, "SetDescriptionBox").Text = "Game modes";
			Field<ConfigButton>(form, "AddSetBtn").PerformClick();

			var sets = view.GetRichPresenceSets();
			// MODE is appended after the project's MAP set, and the single rich presence string is
			// returned as the very object the project holds.
			Assert.Equal(new[] { "MAP", "MODE" }, sets.Select(s => s.SetName).ToArray());
			Assert.Equal("Game modes", sets[1].SetDescription);
			Assert.Same(project.RichPresenceStrings[0], view.GetRichPresenceStrings().Single());
		}

		[Fact]
		public void RichPresenceMemberEditsAreKeptAfterASetRenameAndARemoval()
		{
			RichPresenceEditorView view = Show(new RichPresenceEditorView());
			view.SetupProject(project);
			SelectionDataGridView sets = Field<SelectionDataGridView>(view, "SetsGrid");
			SelectionDataGridView members = Field<SelectionDataGridView>(view, "SetMembersGrid");
			// Set row 0 is selected so the members grid shows its members and Edit acts on it.
			sets.Rows[0].Selected = true;

			ClickCell(sets, "Edit", 0);
			NewSetForm setForm = Field<NewSetForm>(view, "_newSetform");
			Field<NamedTextBox>(setForm, "SetNameBox").Text = "LOCATION";
			Field<ConfigButton>(setForm, "AddSetBtn").PerformClick();
			EditMember(view, members, 0, "Harbour");
			EditMember(view, members, 1, "Mountains");
			// Members 0 and 1 were edited, so removing row 1 drops Mountains and leaves Harbour
			// alone.
			ClickCell(members, "Remove", 1);
			sets.ClearSelection();
			// Reselecting the set reloads the members grid from the set, so the asserts show the
			// rename, edits and removal were stored in the set, not only in the grid.
			sets.Rows[0].Selected = true;

			RichPresenceSet set = view.GetRichPresenceSets().Single();
			Assert.Equal("LOCATION", set.SetName);
			Assert.Equal(new[] { "Harbour" }, set.Members.Select(m => m["en-US"]).ToArray());
			Assert.Equal(1, members.Rows.Count);

			// While the set's form is open, its member is not removed.
			ClickCell(sets, "Edit", 0);
			ClickCell(members, "Remove", 0);
			Assert.Single(set.Members);
			Assert.Equal(1, members.Rows.Count);
		}

		/// <summary>
		/// Opens a member's Edit form through its button cell, types the display name and confirms;
		/// the form is found through the view's _newSetMemberForm field.
		/// </summary>
		private static void EditMember(RichPresenceEditorView view, SelectionDataGridView members, int row, string text)
		{
			ClickCell(members, "Edit", row);
			NewSetMemberForm form = Field<NewSetMemberForm>(view, "_newSetMemberForm");
			Field<NamedTextBox>(form, "DisplayNameBox").Text = text;
			Field<ConfigButton>(form, "AddMemberBtn").PerformClick();
		}

		[Fact]
		public void ActivityEditorAddsATaskToTheSelectedActivity()
		{
			// A second activity with a null task list is added before setup for the case checked
			// at the end of the test.
			project.ActivitySet.Activities.Add(new Activity() { ObjectId = "duel", Tasks = null });
			ActivityEditorView view = Show(new ActivityEditorView());
			view.SetupProject(project);
			// Activity 0 already has one task in the content project, so one added task makes two.
			Select(Field<NamedDataGridView>(view, "Table"), 0);

			Field<Button>(view, "TaskAddBtn").PerformClick();

			var tasks = view.GetActivities()[0].Tasks;
			Assert.Equal(2, tasks.Count);
			Assert.Equal("New Task", tasks[1].FriendlyName);
			// The new task's name key is its generated ObjectId followed by _NAME.
			Assert.Equal(tasks[1].ObjectId + "_NAME", tasks[1].Name.Key);

			// An activity without a task list gets one with the new task.
			Select(Field<NamedDataGridView>(view, "Table"), 1);
			Field<Button>(view, "TaskAddBtn").PerformClick();
			Assert.Equal("New Task", view.GetActivities()[1].Tasks.Single().FriendlyName);
		}

		[Fact]
		public void TaskGridEditAndRemoveReachTheActivityEditor()
		{
			ActivityEditorView view = Show(new ActivityEditorView());
			view.SetupProject(project);
			Select(Field<NamedDataGridView>(view, "Table"), 0);
			SelectionDataGridView tasks = Field<SelectionDataGridView>(view, "TaskDataGridView");
			Field<Button>(view, "TaskAddBtn").PerformClick();

			// Editing task row 0 through its form changes both the id shown in the grid's ID
			// column and the task's friendly name in the view.
			ClickCell(tasks, "Edit", 0);
			ActivityTaskForm form = Field<ActivityTaskForm>(view, "_activityTaskForm");
			Field<NamedTextBox>(form, "ObjectIdBox").Text = "lap_one";
			Field<NamedTextBox>(form, "NameBox").Text = "First lap";
			Field<ConfigButton>(form, "OkBtn").PerformClick();

			Assert.Equal("lap_one", tasks.Rows[0].Cells[SelectionDataGridView.ID_IDX].Value);
			Assert.Equal("First lap", view.GetActivities()[0].Tasks[0].FriendlyName);

			// Row 1 is the task added above, so removing it leaves only the renamed lap_one.
			ClickCell(tasks, "Remove", 1);

			Assert.Equal(new[] { "lap_one" }, view.GetActivities()[0].Tasks.Select(t => t.ObjectId).ToArray());
		}

		[Fact]
		public void ActorEditorAddsAnActor()
		{
			ActivityActorEditorView view = Show(new ActivityActorEditorView());
			view.SetupProject(project);

			// The content project has one actor; only the Actor prefix of the new actor's ObjectId
			// is fixed.
			ClickTool(Field<NamedDataGridView>(view, "Table"), "AddButton");

			var actors = view.GetActors();
			Assert.Equal(2, actors.Count);
			Assert.Equal("New Actor", actors[1].FriendlyName);
			Assert.StartsWith("Actor", actors[1].ObjectId);
		}

		[Fact]
		public void MechanicEditorRemovesTheSelectedMechanic()
		{
			ActivityMechanicEditorView view = Show(new ActivityMechanicEditorView());
			view.SetupProject(project);
			NamedDataGridView table = Field<NamedDataGridView>(view, "Table");
			// A mechanic is added first so that one remains after row 0, the project's own
			// mechanic, is removed.
			ClickTool(table, "AddButton");
			Select(table, 0);

			ClickTool(table, "RemoveButton");

			Assert.Equal("New Mechanic", view.GetMechanics().Single().FriendlyName);
		}

		[Fact]
		public void ZoneEditorDuplicatesTheSelectedZone()
		{
			ActivityZoneEditorView view = Show(new ActivityZoneEditorView());
			view.SetupProject(project);
			NamedDataGridView table = Field<NamedDataGridView>(view, "ZoneTable");
			Select(table, 0);
			// A click on the Zone Image header, as .NET raises it (Mono raises only the header's own event).
			Call(view, "ZoneTable_OnCellMouseClick", table, new DataGridViewCellMouseEventArgs(ActivityColumns.PS5IMAGE_IDX, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));

			ClickTool(table, "DuplicateButton");

			var zones = view.GetZones();
			Assert.Equal(2, zones.Count);
			// The copy keeps the name's translations but gets a new ObjectId, and its name key is
			// rebuilt from that id.
			Assert.Equal("Quais", zones[1].Name["fr-FR"]);
			Assert.NotEqual(zones[0].ObjectId, zones[1].ObjectId);
			Assert.Equal(zones[1].ObjectId + "_NAME", zones[1].Name.Key);
		}

		[Fact]
		public void SubCategoryEditorMovesAnAddedCategoryButNotTheDefault()
		{
			ActivitySubCategoryEditorView view = Show(new ActivitySubCategoryEditorView());
			view.SetupProject(project);
			NamedDataGridView table = Field<NamedDataGridView>(view, "Table");
			ClickTool(table, "AddButton");
			ClickTool(table, "AddButton");
			// Two categories are added after the default story; moving row 2 up swaps only the two
			// added ones, and the selection follows the moved row's data.
			Select(table, 2);

			ClickTool(table, "MoveUpButton");

			var categories = view.GetSubCategories();
			Assert.Equal("story", categories[0].ObjectId);
			Assert.Equal(3, categories.Count);
			Assert.Same(categories[1], (table.DataGrid.SelectedRows[0] as ActivitySubCategoryRow).Data);
		}

		[Fact]
		public void HeroStatsEditorRenamesTheSelectedStat()
		{
			HeroStatsEditorView view = Show(new HeroStatsEditorView());
			view.SetupProject(project);
			Select(Field<NamedDataGridView>(view, "Table"), 0);

			// The rename is stored as the text changes, with no confirm step.
			Field<NamedTextBox>(view, "HeroStatTextBox").Text = "Takedowns";

			Assert.Equal("Takedowns", view.GetHeroStats().Single()["en-US"]);
		}

		/// <summary>
		/// Edits the cell in its editing control, as a double-click and typing do.
		/// </summary>
		private static void Type(DataGridView grid, DataGridViewCell cell, string text)
		{
			grid.CurrentCell = cell;
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		[Fact]
		public void StringsEditorSavesTheEditedTranslation()
		{
			// The strings editor is a form of its own, so it is shown directly and kept in host
			// for Dispose; AddString lists only the first hero stat.
			StringsEditorView editor = new StringsEditorView(project);
			editor.AddString(project.HeroStats[0]);
			bool saved = false;
			editor.OnSaved += () => saved = true;
			DataGridView grid = Field<DataGridView>(editor, "Strings");
			host = editor;
			editor.Show();

			Type(grid, grid.Rows[0].Cells["French"], "Éliminations");
			// SaveCB writes the grid into the project and raises OnSaved; English must stay Kills.
			Call(editor, "SaveCB");

			Assert.True(saved);
			Assert.Equal("Éliminations", project.HeroStats[0]["fr-FR"]);
			Assert.Equal("Kills", project.HeroStats[0]["en-US"]);

			// A pasted line from the Name column on fills the French cell only.
			grid.CurrentCell = grid.Rows[0].Cells[0];
			Clipboard.SetText("KILLED\tKilled\tTués");
			Call(editor, "PasteClipboard");
			Call(editor, "SaveCB");
			Assert.Equal("Tués", project.HeroStats[0]["fr-FR"]);
			Assert.Equal("Kills", project.HeroStats[0]["en-US"]);
		}

		[Fact]
		public void AchievementStringsEditorSavesTheEditedTranslation()
		{
			AchievementStringsEditorView editor = new AchievementStringsEditorView(project);
			DataGridView grid = Field<DataGridView>(editor, "AchievementStrings");
			// The row is found by string key rather than position, so the grid's row order does
			// not matter.
			int row = grid.Rows.Cast<ServiceConfigStringGridViewRow>().ToList().FindIndex(r => r.GameConfigString.Key == "ACHIEVEMENT_2_LOCKED");

			host = editor;
			editor.Show();

			Type(grid, grid.Rows[row].Cells["French"], "Faire deux");
			Call(editor, "SaveCB");

			Assert.Equal("Faire deux", project.Achievements[2].LockedDescription["fr-FR"]);
			// The friendly name shows that saving changed only the edited translation.
			Assert.Equal("Achievement 2", project.Achievements[2].FriendlyName);
		}
	}
}
