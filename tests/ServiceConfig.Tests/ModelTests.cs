/*
 * Checks model and controller code without the window. It covers the project XML round trip and
 * loads that fail and return null. It also covers language lookups, goal equality, the platforms
 * an achievement is meant for, and how localisation keys are updated. The rest cover group lookup,
 * the ranking of task results, and the Vdf reader and writer on a Steam localisation file.
 */
using System.IO;
using System.Linq;
using System.Text;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using Xunit;

namespace ServiceConfig.Tests
{
	public class ModelTests
	{
		[Fact]
		public void ProjectSavedAndLoadedBackIsTheSame()
		{
			string folder = TestProjects.NewFolder();
			string first = Path.Combine(folder, "first.xml");
			string second = Path.Combine(folder, "second.xml");
			ProjectController.SaveProject(TestProjects.WithContent(), first);

			Project loaded = ProjectController.LoadProject(first);
			Assert.Equal(first, loaded.Path);
			ProjectController.SaveProject(loaded, second);

			// The second save must equal the first except for the file path, which the written XML
			// contains.
			Assert.Equal(File.ReadAllText(first).Replace(first, second), File.ReadAllText(second));
			Assert.Equal("Succès 2", loaded.Achievements[2].Title["fr-FR"]);
			// The unlock limit of achievement 2 is the MaxProgress 5 of its goal GOAL_WIN.
			Assert.Equal(5, loaded.Achievements[2].UnlockLimit());
			Assert.Equal("Bonus", ProjectController.GetAchievementGroup(loaded, 1).FriendlyName);
			Assert.Equal("lap1", loaded.ActivitySet.Activities[0].Tasks[0].ObjectId);
			Assert.Equal(new[] { ePlatform.PS4, ePlatform.PS5, ePlatform.XboxOne }, loaded.SupportedPlatforms.ToArray());
		}

		[Fact]
		public void FileThatIsNotAProjectLoadsAsNull()
		{
			string path = Path.Combine(TestProjects.NewFolder(), "other.xml");
			File.WriteAllText(path, "<UserConfig><RecentProjects /></UserConfig>");

			// A file with another root element loads as null, and so does a path that does not
			// exist.
			Assert.Null(ProjectController.LoadProject(path));
			Assert.Null(ProjectController.LoadProject(path + ".missing"));
		}

		[Fact]
		public void LanguagesReadFromAFileEqualTheBuiltInOnes()
		{
			string path = Path.Combine(TestProjects.NewFolder(), "p.xml");
			ProjectController.SaveProject(TestProjects.WithContent(), path);

			Project loaded = ProjectController.LoadProject(path);

			Assert.Contains(Global.LanguageMap[0], loaded.SupportedLanguages);
			// "fr" and "fr-FR" resolve to the same Language instance, and "zh-TW" resolves to the
			// language whose Code is zh-CHT.
			Assert.Same(Global.LanguageByCode["fr"], Global.LanguageByCode["fr-FR"]);
			Assert.Equal("zh-CHT", Global.LanguageByCode["zh-TW"].Code);
		}

		[Fact]
		public void GoalReadBackFromXmlMatchesItsGlobalGoalsEntry()
		{
			Goal loaded = new Goal() { Name = "GOAL_WIN", MaxProgress = 5 };
			// A separate instance with the same fields, added to the global list for this test
			// only.
			Global.Goals.Add(new Goal() { Name = "GOAL_WIN", MaxProgress = 5 });
			try
			{
				// The entry is found and NotSame holds, so == on goals compares their content and
				// not their reference.
				Goal found = Global.Goals.Find(g => g == loaded);
				Assert.NotNull(found);
				Assert.NotSame(loaded, found);
				Assert.False(Goal.NA == loaded);
				Assert.False(Goal.NA.IsValid());
				Assert.True(loaded.IsValid());
			}
			finally
			{
				// Removes the entry in finally, so other tests never see it even when an assert
				// fails.
				Global.Goals.RemoveAll(g => g.Name == "GOAL_WIN");
			}
		}

		[Fact]
		public void PlatinumIsOnlyForSony()
		{
			Achievement plat = Achievement.CreatePlatAchievement();
			Achievement other = new Achievement();

			Assert.True(plat.IsForSony());
			Assert.False(plat.IsForXbox() || plat.IsForSocialClub() || plat.IsForSteam() || plat.IsForEpic() || plat.IsForGgp());
			// A plain new achievement is meant for every platform; only the platinum is limited to
			// Sony.
			Assert.True(other.IsForSony() && other.IsForXbox() && other.IsForSocialClub() && other.IsForSteam() && other.IsForEpic() && other.IsForGgp());
		}

		[Fact]
		public void UpdateLocalizationKeysReportsOnlyAChange()
		{
			Achievement ach = new Achievement() { Index = 3 };
			// The first call sets the keys and reports true; an unchanged second call reports
			// false.
			Assert.True(ach.UpdateLocalizationKeys());
			Assert.False(ach.UpdateLocalizationKeys());

			// A new index changes the keys, so the next call reports true again, and the keys
			// contain "4".
			ach.Index = 4;
			Assert.True(ach.UpdateLocalizationKeys());
			Assert.NotEqual(ach.Title.Key, ach.LockedDescription.Key);
			Assert.Contains("4", ach.UnlockedDescription.Key);

			AchievementGroup group = new AchievementGroup() { Index = 2 };
			Assert.True(group.UpdateLocalizationKeys());
			Assert.False(group.UpdateLocalizationKeys());
		}

		[Fact]
		public void GroupLookupWithoutAProjectUsesTheDefaultGroups()
		{
			Project project = TestProjects.WithContent();

			Assert.Same(AchievementGroup.Default, ProjectController.GetAchievementGroup(null, 0));
			Assert.Equal(1, ProjectController.GetAchievementGroupIdx(project, project.AchievementGroups[1]));
			// A group equal only in Index, and not in the project's list, gives -1.
			Assert.Equal(-1, ProjectController.GetAchievementGroupIdx(project, new AchievementGroup() { Index = 1 }));
		}

		[Fact]
		public void WorstResultRanksFailedOverWarningsOverSuccess()
		{
			// Failed outranks Warnings and Success, and Warnings outranks Success, whatever the
			// order of the two arguments.
			Assert.Equal(eTaskResult.Failed, TaskControl.WorstResult(eTaskResult.Warnings, eTaskResult.Failed));
			Assert.Equal(eTaskResult.Failed, TaskControl.WorstResult(eTaskResult.Failed, eTaskResult.Success));
			Assert.Equal(eTaskResult.Warnings, TaskControl.WorstResult(eTaskResult.Success, eTaskResult.Warnings));
			Assert.Equal(eTaskResult.Success, TaskControl.WorstResult(eTaskResult.Success, eTaskResult.Success));
		}

		[Fact]
		public void VdfReadsASteamLocalizationFileAndWritesItBack()
		{
			// Steam localisation text with escaped quotes and an escaped backslash; the key-value
			// pairs are separated by tabs.
			string file =
				"\"lang\"\r\n{\r\n" +
				"\t\"english\"\r\n\t{\r\n\t\t\"Tokens\"\r\n\t\t{\r\n" +
				"\t\t\t\"NEW_ACHIEVEMENT_1_0_NAME\"\t\"Say \\\"hi\\\"\"\r\n" +
				"\t\t\t\"NEW_ACHIEVEMENT_1_0_DESC\"\t\"Back\\\\slash\"\r\n" +
				"\t\t}\r\n\t}\r\n" +
				"\t\"french\"\r\n\t{\r\n\t\t\"Tokens\"\r\n\t\t{\r\n" +
				"\t\t\t\"NEW_ACHIEVEMENT_1_0_NAME\"\t\"Salut\"\r\n" +
				"\t\t}\r\n\t}\r\n}\r\n";

			// The leading // comment line is skipped when read, so writing back gives the file
			// without it.
			Vdf root = Vdf.LoadFromString("// comment\r\n" + file);

			Assert.Equal("lang", root.Key);
			Assert.Equal(2, root.ChildCount());
			// The english block's first child is the Tokens block.
			Vdf tokens = root.ChildAt(0).ChildAt(0);
			Assert.Equal("Tokens", tokens.Key);
			Assert.Equal("NEW_ACHIEVEMENT_1_0_NAME", tokens.ChildAt(0).Key);
			Assert.Equal("Say \"hi\"", tokens.ChildAt(0).ValueAsString());
			Assert.Equal("Back\\slash", tokens.ChildAt(1).ValueAsString());
			Assert.Equal("french", root.ChildAt(1).Key);

			StringBuilder written = new StringBuilder();
			// Writes from indent level 0; the result must match the input byte for byte, escapes
			// included.
			root.Write(written, 0);
			Assert.Equal(file, written.ToString());
		}
	}
}
