/*
 * Runs every platform exporter, code generator and the hub writer on a content project whose paths
 * point into a fresh folder, then checks the files they wrote. The constructor sets P4_CLIENT_ROOT
 * to that folder, fills the PS5 ids and trophy version, and writes placeholder art for each
 * platform before any test runs. Export and Generate fail the test with the TaskControl's logged
 * messages when a step does not succeed. ExportFixture supplies the hub folder, page id and
 * credentials shared by the whole class.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using Xunit;
using static ServiceConfig.Tests.ViewTestHelpers;

namespace ServiceConfig.Tests
{
	/// <summary>
	/// Each platform export, code generator and the hub update run through the real exporters,
	/// with the stand-ins of stubs/, on a project with content for every platform.
	/// </summary>
	public class ExportTests : IClassFixture<ExportFixture>
	{
		private ExportFixture fixture;
		/// <summary>
		/// xUnit builds a new instance per test, so each test writes into its own folder.
		/// </summary>
		private string folder = TestProjects.NewFolder();
		private Project project;
		private TaskControl control = new TaskControl();

		public ExportTests(ExportFixture fixture)
		{
			this.fixture = fixture;
			// Environment variables are process-wide, so each test's constructor points
			// P4_CLIENT_ROOT at its own folder before any exporter reads it.
			Environment.SetEnvironmentVariable("P4_CLIENT_ROOT", folder);
			project = TestProjects.WithContent();
			// Path, DataRoot and BuildRoot all lie under folder, which is where the tests later
			// look for the data/ and build/ output.
			project.Path = In("project.xml");
			project.DataRoot = In("data");
			project.BuildRoot = In("build");
			project.PS5.CommunicationId = "NPWR00000_00";
			project.PS5.TrophySetVersion = "01.00";
			// The art folders must exist before the placeholder calls write into them.
			foreach (string art in new[] { "ps4", "ps5", "xbox" })
			{
				Directory.CreateDirectory(In(art));
			}
			PlatformControllerPS4.CreatePlaceholderTrophyImages(project, In("ps4"), true);
			PlatformControllerPS5.CreatePlaceholderTrophyImages(project, In("ps5"), true);
			// Both write into xbox, so SocialClub and XboxSeriesX share the same icon files.
			PlatformControllerSocialClub.CreatePlaceholderImages(project, In("xbox"), true);
			PlatformControllerXboxSeriesX.CreatePlaceholderImages(project, In("xbox"), true);
		}

		private string In(string name)
		{
			return Path.Combine(folder, name);
		}

		/// <summary>
		/// The text is read from the TaskControl's private Messages box so a failed assert shows
		/// what the task reported.
		/// </summary>
		private string Messages()
		{
			return Field<RichTextBox>(control, "Messages").Text;
		}

		private void Export(ePlatform platform)
		{
			// Any result but Success fails the test with the result name and the logged messages.
			eTaskResult result = PlatformController.GetController(platform).Export(project, control, true, true);
			Assert.True(result == eTaskResult.Success, result + ": " + Messages());
		}

		private void Generate(Func<Project, TaskControl, eTaskResult> generator)
		{
			eTaskResult result = generator(project, control);
			Assert.True(result == eTaskResult.Success, result + ": " + Messages());
		}

		/// <summary>
		/// Runs as the TaskViewer's tasks do: the TaskControl's messages come from another thread
		/// through its window, so the window's messages are handled meanwhile.
		/// </summary>
		private static T Pumped<T>(System.Threading.Tasks.Task<T> task)
		{
			// There is no timeout, so a task that never completes hangs the test.
			while (!task.IsCompleted)
			{
				Application.DoEvents();
			}
			return task.Result;
		}

		private static string Entry(string zip, string name)
		{
			// GetEntry returns null for a missing name, so a missing entry fails the test with an
			// exception rather than an assert.
			using (ZipArchive archive = ZipFile.OpenRead(zip))
			using (StreamReader reader = new StreamReader(archive.GetEntry(name).Open()))
			{
				return reader.ReadToEnd();
			}
		}

		[Fact]
		public void ExportFromTheMainWindowRunsEachStepAndStopsAPlatformThatFailsValidation()
		{
			// PS4 paths and the achievements code path are set so those steps succeed, while
			// SocialClub is added for the failing step.
			project.PS4TrophyPath = In("trophy/trophy.trp");
			project.PS4TrophyMasterPath = In("trophy/trophy_master.trp");
			Directory.CreateDirectory(In("trophy"));
			project.PS4TrophyVersion = "01.00";
			project.AchievementsConfigPath = In("code/Achievements.xml");
			project.SupportedPlatforms.Add(ePlatform.SocialClub);
			// Achievement 2's icon is deleted so SocialClub fails validation. The backslashes in
			// the stored path are turned into forward slashes so the file is found.
			File.Delete(project.Achievements[2].SCIconPath.Replace('\\', '/'));
			ProjectController.SaveProject(project, project.Path);
			// The user settings go into the test folder, so the form reads and writes its choices
			// there.
			ServiceConfigForm.UserConfigPath = In("settings.xml");

			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.Show();
				form.OpenProject(project.Path);
				UserConfig choices = Field<UserConfig>(form, "_userConfig");
				// The choices are set on the form's loaded settings before Export reads them; with
				// presence off, exactly the three expected steps run.
				choices.ExportPlatforms.AddRange(new[] { ePlatform.PS4, ePlatform.SocialClub });
				choices.ExportPresence = false;

				TaskViewer viewer = form.Export();
				FlowLayoutPanel panel = Field<FlowLayoutPanel>(viewer, "TaskPanel");
				// The run ends when a label starting with CL# appears; the 60-second deadline
				// keeps a stuck export from hanging the test, and the asserts then report what was
				// reached.
				DateTime end = DateTime.Now.AddSeconds(60);
				while (!panel.Controls.OfType<Label>().Any(l => l.Text.StartsWith("CL#")) && DateTime.Now < end)
				{
					Application.DoEvents();
				}

				TaskControl[] steps = panel.Controls.OfType<TaskControl>().ToArray();
				Assert.Equal(new[] { "PS4 Export", "SocialClub Export", "Achievements Code" }, steps.Select(s => s.TaskSummary.Header).ToArray());
				// Green marks the steps that succeeded and red the SocialClub step that failed, in
				// run order.
				Assert.Equal(new[] { System.Drawing.Color.DarkGreen, System.Drawing.Color.DarkRed, System.Drawing.Color.DarkGreen }, steps.Select(s => s.TaskSummary.BackColor).ToArray());
				Assert.Contains("validation failed", Field<RichTextBox>(steps[1], "Messages").Text);
				Assert.Contains(panel.Controls.OfType<Label>(), l => l.Text.StartsWith("Exported completed but with errors"));

				// A second run finds its steps already run, and says that it failed.
				viewer.Execute(project);
				// A 10-second deadline bounds the wait for the second run's failure label.
				end = DateTime.Now.AddSeconds(10);
				while (!panel.Controls.OfType<Label>().Any(l => l.Text.StartsWith("Export failed")) && DateTime.Now < end)
				{
					Application.DoEvents();
				}
				Assert.Contains(panel.Controls.OfType<Label>(), l => l.Text.StartsWith("Export failed"));
				viewer.Close();
			}
			// The PS4 package and generated code exist, while the failed SocialClub step left no
			// zip.
			Assert.True(File.Exists(In("trophy/trophy.trp")));
			Assert.False(File.Exists(In("data/sc/xlast.zip")));
			Assert.True(File.Exists(In("code/Achievements.cpp")));
		}

		[Fact]
		public void PS4ExportWritesTheTrophyDefinitionsAndPackages()
		{
			project.PS4TrophyPath = In("trophy/trophy.trp");
			project.PS4TrophyMasterPath = In("trophy/master/trophy.trp");
			Directory.CreateDirectory(In("trophy/master"));
			project.PS4TrophyVersion = "01.00";
			// SmallScope must appear in the definition file as policy small.
			project.PS4TrophyPolicy = eTrophyPolicy.SmallScope;

			Export(ePlatform.PS4);

			string trx = File.ReadAllText(In("trophy/trophdef.trx"));
			Assert.Contains("policy=\"small\"", trx);
			Assert.Contains("<name>Succès 1</name>", trx);
			byte[] trp = File.ReadAllBytes(In("trophy/trophy.trp"));
			// The package must begin with the four bytes checked here and carry the French name as
			// UTF-8 text.
			Assert.Equal(new byte[] { 0xDC, 0xA2, 0x4D, 0x00 }, trp.Take(4).ToArray());
			Assert.Contains("Succès 1", Encoding.UTF8.GetString(trp));
			Assert.True(File.Exists(In("trophy/master/trophdef_master.trx")));
		}

		[Fact]
		public void PS5ExportWritesTheTrophiesAndActivitiesAndTheirBundles()
		{
			// No PS5 paths are set, so output goes under DataRoot's ps5 folder.
			Export(ePlatform.PS5);

			string trophies = File.ReadAllText(In("data/ps5/trophy.json"));
			Assert.Contains("Succès 2", trophies);
			Assert.Contains("race1", File.ReadAllText(In("data/ps5/activity_objects.json")));
			foreach (string tar in new[] { "trophy.tar", "trophy_assets_only.tar", "activity_objects.tar", "activity_objects_assets_only.tar" })
			{
				// Each bundle must be non-empty; the tar name is the failure message.
				Assert.True(new FileInfo(In("data/ps5/" + tar)).Length > 0, tar);
			}
		}

		[Fact]
		public void XboxOneExportTranslatesTheDeveloperPortalStrings()
		{
			project.XboxOneStringsPath = In("xdp/strings.xml");
			Directory.CreateDirectory(In("xdp"));
			// The file holds English texts for two project strings, plus AchievementName_9 in
			// English and French, which the project does not have.
			File.WriteAllText(project.XboxOneStringsPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Strings>" +
				"<LocalizedString id=\"AchievementName_1\"><Value locale=\"en-US\">Achievement 1</Value></LocalizedString>" +
				"<LocalizedString id=\"LockedDescription_1\"><Value locale=\"en-US\">Do thing 1</Value></LocalizedString>" +
				"<LocalizedString id=\"AchievementName_9\"><Value locale=\"en-US\">Old name</Value><Value locale=\"fr-FR\">Ancien nom</Value></LocalizedString></Strings>");

			Export(ePlatform.XboxOne);

			// The French name and locked description of achievement 1 are added to the existing
			// entries.
			string strings = File.ReadAllText(project.XboxOneStringsPath);
			Assert.Contains("<Value locale=\"fr-FR\">Succès 1</Value>", strings);
			Assert.Contains("<Value locale=\"fr-FR\">Faire 1</Value>", strings);
			// A string that is no longer in the project keeps its texts.
			Assert.Contains("<Value locale=\"en-US\">Old name</Value>", strings);
			Assert.Contains("<Value locale=\"fr-FR\">Ancien nom</Value>", strings);
		}

		[Fact]
		public void XboxSeriesXExportZipsThePartnerCenterFiles()
		{
			project.XboxSxPartnerCenterFolder = In("xsx");
			project.XboxSxPartnerCenterSourceZip = In("portal.zip");
			// An empty zip is enough as the source archive.
			ZipFile.Open(project.XboxSxPartnerCenterSourceZip, ZipArchiveMode.Create).Dispose();

			Export(ePlatform.XboxSeriesX);

			// The result is xbox.zip in the partner center folder, holding the localization,
			// achievements and presence files.
			string zip = In("xsx/xbox.zip");
			Assert.Contains("Succès 3", Entry(zip, "localization.xml"));
			Assert.Contains("Achievement", Entry(zip, "achievements2017.xml"));
			Assert.Contains("PLAYING_MAP", Entry(zip, "presence.xml"));
		}

		[Fact]
		public void SocialClubExportWritesTheGameConfigAndItsZip()
		{
			Export(ePlatform.SocialClub);

			Assert.Contains("Succès 1", File.ReadAllText(In("data/sc/xlast.gameconfig")));
			using (ZipArchive zip = ZipFile.OpenRead(In("data/sc/xlast.zip")))
			{
				// Entry names are sorted so the order inside the zip does not matter.
				Assert.Equal(new[] { "Achievement01.png", "Achievement02.png", "Achievement03.png", "xlast.gameconfig" }, zip.Entries.Select(e => e.Name).OrderBy(n => n).ToArray());
			}
		}

		[Fact]
		public void PCExportWritesTheMetadataDatabase()
		{
			Export(ePlatform.PC);

			// The database is binary, so it is read as bytes and searched as UTF-8 for the French
			// name.
			byte[] database = File.ReadAllBytes(In("build/x64/metadata.dat"));
			Assert.Contains("Succès 1", Encoding.UTF8.GetString(database));
		}

		[Fact]
		public void SteamExportRewritesTheLocalizationFileAndIcons()
		{
			project.SteamLocalizationPath = In("steam/loc.vdf");
			// The locked icon reuses an achievement's placeholder; the file has English tokens for
			// achievement 1 and an empty French Tokens block to be filled.
			project.SteamLockedIconPath = project.Achievements[1].SCIconPath;
			Directory.CreateDirectory(In("steam"));
			File.WriteAllText(project.SteamLocalizationPath, "\"lang\"\n{\n\t\"english\"\n\t{\n\t\t\"Tokens\"\n\t\t{\n" +
				"\t\t\t\"NEW_ACHIEVEMENT_1_1_NAME\"\t\"Achievement 1\"\n\t\t\t\"NEW_ACHIEVEMENT_1_1_DESC\"\t\"Do thing 1\"\n\t\t}\n\t}\n" +
				"\t\"french\"\n\t{\n\t\t\"Tokens\"\n\t\t{\n\t\t}\n\t}\n}\n");

			Export(ePlatform.Steam);

			// ChildAt(1) is the french block and its ChildAt(0) the Tokens, whose first two
			// children must be the French name and description.
			Vdf french = Vdf.LoadFromString(File.ReadAllText(project.SteamLocalizationPath)).ChildAt(1).ChildAt(0);
			Assert.Equal("Succès 1", french.ChildAt(0).ValueAsString());
			Assert.Equal("Faire 1", french.ChildAt(1).ValueAsString());
			Assert.True(File.Exists(In("steam/ach001.jpg")));
			Assert.True(File.Exists(In("steam/locked64.jpg")));
			// The changelist state in P4_STUB_DIR must list both written images.
			string changelists = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("P4_STUB_DIR"), "state.json"));
			Assert.Contains(In("steam/ach001.jpg"), changelists);
			Assert.Contains(In("steam/locked64.jpg"), changelists);
		}

		[Fact]
		public void EpicExportZipsTheAchievementsAndTheirImages()
		{
			project.EpicZip = In("epic/epic.zip");

			Export(ePlatform.Epic);

			// Achievement 2's French name, locked and unlocked texts must appear on the ACH02 fr
			// line in this column order.
			Assert.Contains("ACH02,fr,\"Succès 2\",\"Faire 2\",\"Succès 2\",\"Fait 2\"", Entry(project.EpicZip, "achievementLocalizations.csv"));
			using (ZipArchive zip = ZipFile.OpenRead(project.EpicZip))
			{
				Assert.NotNull(zip.GetEntry("ach03_locked.png"));
			}
		}

		[Fact]
		public void GoogleGamesExportWritesTheAchievementsAndGamerStats()
		{
			project.GGPGamerStatsPath = In("code/GgpGamerStats.h");
			Directory.CreateDirectory(In("code"));
			File.WriteAllText(project.GGPGamerStatsPath, "");
			// The first achievement is no platinum trophy, so it is for this platform.
			project.Achievements[0].TrophyGrade = eTrophyGrade.Gold;

			Export(ePlatform.GoogleGames);

			Assert.Contains("Succès 1", File.ReadAllText(In("data/ggp/fr-FR/achievement_strings.json")));
			Assert.Contains("Victimes", File.ReadAllText(In("data/ggp/fr-FR/gamer_stat_strings.json")));
			Assert.Contains("kills", File.ReadAllText(In("code/GgpGamerStats.h")));
			// With achievement 0 made Gold, all four achievements are listed.
			Assert.Equal(4, Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(In("data/ggp/achievements.json")))["achievements"].Count());
			// The header was there already, so it is checked out.
			string changelists = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("P4_STUB_DIR"), "state.json"));
			Assert.Matches("GgpGamerStats.h\": {\\s*\"action\": \"edit\"", changelists);
		}

		[Fact]
		public void AchievementsCodeListsEveryAchievement()
		{
			project.AchievementsConfigPath = In("code/Achievements.xml");
			// A quoted English text checks that quotes are escaped with backslashes inside the
			// generated C++ string literal.
			project.Achievements[3].LockedDescription["en-US"] = "Win \"Gold\"";

			Generate(Achievements2c.CreateAchievements);

			// The header's count matches the content project's four achievements.
			Assert.Contains("NUM_ACHIEVEMENTS = 4", File.ReadAllText(In("code/Achievements.h")));
			Assert.Contains("\"Achievement 3\"", File.ReadAllText(In("code/Achievements.cpp")));
			Assert.Contains("\"Win \\\"Gold\\\"\"", File.ReadAllText(In("code/Achievements.cpp")));
		}

		[Fact]
		public void PresenceCodeNamesEveryStringAndSet()
		{
			// Only the header path is set; the .cpp is written beside it.
			project.RichPresenceUtilPath = In("code/PresenceUtil.h");

			Generate(Presence2c.CreatePresence);

			Assert.Contains("PLAYING_MAP", File.ReadAllText(In("code/PresenceUtil.h")));
			Assert.Contains("MAP_HILLS", File.ReadAllText(In("code/PresenceUtil.cpp")));
			// Each Xbox branch registers its callbacks by set index.
			Assert.Contains("events_durango::SetPresenceCallback(0,", File.ReadAllText(In("code/PresenceUtil.cpp")));
		}

		[Fact]
		public void PresenceCSharpNamesEveryString()
		{
			project.RichPresenceCSharpPath = In("code/Presence.cs");
			project.CSharpScriptNamespace = "Game.Presence";

			Generate(Presence2cs.Create);

			string code = File.ReadAllText(project.RichPresenceCSharpPath);
			Assert.Contains("namespace Game.Presence", code);
			Assert.Contains("PlayingMap", code);
		}

		[Fact]
		public void PresenceScriptWritesTheEnumsAndProcedures()
		{
			project.RichPresenceScriptPath = In("code/presence.sch");
			project.RichPresenceEnumsScriptPath = In("code/presence_enums.sch");
			project.RichPresenceSrcEnumsPath = In("code/presence_enums.cs");

			Generate(Presence2script.CreatePresence);

			Assert.Contains("SET_RICH_PRESENCE_PLAYING_MAP", File.ReadAllText(project.RichPresenceScriptPath));
			Assert.Contains("PLAYING_MAP", File.ReadAllText(project.RichPresenceEnumsScriptPath));
		}

		[Fact]
		public void PresenceTextWritesTheEnglishStrings()
		{
			// {language} in the path is filled in per language, so English writes
			// englishRichPresence.txt.
			project.RichPresenceTextPath = In("text/{language}RichPresence.txt");

			// All stops at the first language that returns false, and the messages then explain
			// the failure.
			Assert.True(project.SupportedLanguages.All(l => Presence2text.CreatePresenceStrings(project, l, control)), Messages());

			string text = File.ReadAllText(In("text/englishRichPresence.txt"));
			// The pattern accepts either line ending.
			Assert.Matches(@"\[PLAYING_MAP\]\r?\nPlaying on ~0~", text);
			Assert.False(File.Exists(In("text/frenchRichPresence.txt")));
		}

		[Fact]
		public void ActivityCodeNamesEveryActivity()
		{
			// The path has no extension; the .cpp is written from it.
			project.ActivityUtilPath = In("code/activityutil");

			Generate(Activity2c.Create);

			Assert.Contains("race1", File.ReadAllText(In("code/activityutil.cpp")));
		}

		[Fact]
		public void ActivityCSharpNamesEveryActivity()
		{
			project.ActivityCSharpPath = In("code/Activities.cs");

			Generate(Activity2cs.Create);

			Assert.Contains("race1", File.ReadAllText(project.ActivityCSharpPath));
		}

		[Fact]
		public void HubPageIsUpdatedToTheNextVersion()
		{
			// The page id comes from the fixture. The ampersand in a friendly name checks that it
			// is HTML-escaped on the page.
			project.HubPageId = ExportFixture.HubPageId.ToString();
			project.HubExportImages = true;
			project.Achievements[1].FriendlyName = "Win & Lose";

			// HubWriter runs on a worker thread while Pumped handles window messages, as the
			// viewer's tasks do.
			eTaskResult result = Pumped(System.Threading.Tasks.Task.Run(() => HubWriter.Execute(project, ExportFixture.HubUser, ExportFixture.HubPassword, control)));

			Assert.True(result == eTaskResult.Success, Messages());
			string page = File.ReadAllText(Path.Combine(fixture.HubFolder, "pages", ExportFixture.HubPageId + ".json"));
			// The page is written back with version number 2 and the current achievement texts.
			Assert.Contains("\"number\": 2", page);
			Assert.Contains("Do thing 3", page);
			Assert.Contains("Win &amp; Lose", page);
			string attachments = Path.Combine(fixture.HubFolder, "attachments", ExportFixture.HubPageId.ToString());
			// Each attachment's title file holds its image name, one per achievement, sorted for
			// comparison.
			Assert.Equal(new[] { "achievement00.png", "achievement01.png", "achievement02.png", "achievement03.png" }, Directory.GetFiles(attachments, "*.title").Select(File.ReadAllText).OrderBy(t => t).ToArray());
			// With a wrong password, the writer must return Failed.
			Assert.Equal(eTaskResult.Failed, Pumped(System.Threading.Tasks.Task.Run(() => HubWriter.Execute(project, ExportFixture.HubUser, "wrong", control))));
		}
	}
}
