/*
 * Round-trips content through the platform writers and importers: each test writes a file with an
 * exporter, or by hand, reads it into a fresh project, and checks the titles, grades, groups and
 * texts that come back. Each test instance gets its own scratch folder and content project, and
 * the constructor points P4_CLIENT_ROOT and the project's data root into that folder before the
 * test body runs. Other tests check the pixel sizes of the placeholder images each platform
 * controller writes. They also check that placeholders keep an existing image path unless told to
 * overwrite. The last test checks the .trp association written under the current user's registry
 * classes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using Xunit;
using static ServiceConfig.Tests.ViewTestHelpers;

namespace ServiceConfig.Tests
{
	/// <summary>
	/// The importers on files the exports wrote or hand-made ones, the placeholder creators and
	/// the .trp association.
	/// </summary>
	public class ImportTests : IClassFixture<ExportFixture>
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test writes into its own folder.
		/// </summary>
		private string folder = TestProjects.NewFolder();
		private Project project = TestProjects.WithContent();
		private TaskControl control = new TaskControl();

		public ImportTests(ExportFixture fixture)
		{
			// Process-wide variable set to this instance's folder before the test body exports or
			// imports anything.
			Environment.SetEnvironmentVariable("P4_CLIENT_ROOT", folder);
			// The PS5 tests read their exported files from data/ps5 under this root.
			project.DataRoot = Path.Combine(folder, "data");
			project.PS5.CommunicationId = "NPWR00000_00";
			project.PS5.TrophySetVersion = "01.00";
		}

		/// <summary>
		/// Import target holding only the first built-in language and French, so the importers fill
		/// a project that has no achievements of its own.
		/// </summary>
		private static Project Empty()
		{
			Project empty = new Project();
			empty.SupportedLanguages.AddRange(new[] { Global.LanguageMap[0], Global.LanguageByCode["fr-FR"] });
			return empty;
		}

		[Fact]
		public void PS4TrophyDefinitionImportsTheTrophiesAndTheirTexts()
		{
			string trx = Path.Combine(folder, "trophdef.trx");
			project.PS4TrophyVersion = "01.00";
			project.PS4CommunicationsId = "NPWR12345_00";
			// Adds Japanese and one Japanese title so the import is seen to carry a language the
			// empty target does not list.
			project.SupportedLanguages.Add(Global.LanguageByCode["ja-JP"]);
			project.Achievements[2].Title["ja-JP"] = "実績 2";
			// Writes placeholder trophy images into the folder, so the definition carries icon
			// names such as TROP002.PNG that the importer resolves back against this folder.
			PlatformControllerPS4.CreatePlaceholderTrophyImages(project, folder, false);
			PS4TrophyWriter.ExportTrophyDefinition(project, trx, control, "", false);
			Project imported = Empty();

			// Passed by ref, so the importer can change which project the variable holds.
			PS4TrophyImporter.ImportFromPS4TrophyDefinition(ref imported, trx);

			// The platinum from CreatePlatAchievement comes first, then achievement 1 (gold) and
			// achievements 2 and 3 (bronze), in the order of the content project.
			Assert.Equal(new[] { eTrophyGrade.Platinum, eTrophyGrade.Gold, eTrophyGrade.Bronze, eTrophyGrade.Bronze }, imported.Achievements.Select(a => a.TrophyGrade).ToArray());
			Assert.Equal("Succès 2", imported.Achievements[2].Title["fr-FR"]);
			Assert.Equal("実績 2", imported.Achievements[2].Title["ja-JP"]);
			Assert.Equal("Achievement 2", imported.Achievements[2].Title["en-US"]);
			Assert.Equal("Do thing 2", imported.Achievements[2].UnlockedDescription["en-US"]);
			// Achievement 2 is the only hidden one in the content project.
			Assert.True(imported.Achievements[2].Hidden);
			Assert.Equal(Path.Combine(folder, "TROP002.PNG"), imported.Achievements[2].PS4IconPath);
			Assert.Equal("01.00", imported.PS4TrophyVersion);
			Assert.Equal("NPWR12345_00", imported.PS4CommunicationsId);
		}

		[Fact]
		public void PS5TrophiesWrittenByTheExportImportBack()
		{
			// This test exports with the flags true, false and reads trophy.json. The activity
			// test uses false, true and reads activity_objects.json.
			Assert.Equal(eTaskResult.Success, PlatformController.GetController(ePlatform.PS5).Export(project, control, true, false));
			Project imported = Empty();

			Assert.True(PS5Writer.ImportTrophyObjectsDefinition(ref imported, Path.Combine(folder, "data/ps5/trophy.json")));

			Assert.Equal(new[] { "Platinum", "Achievement 1", "Achievement 2", "Achievement 3" }, imported.Achievements.Select(a => a.FriendlyName).ToArray());
			Assert.Equal("Faire 3", imported.Achievements[3].LockedDescription["fr-FR"]);
			// Achievement 3 is the only one the content project puts in group 1, so the group
			// index and the group's French name must both survive.
			Assert.Equal(1, imported.Achievements[3].Group);
			Assert.Equal("Bonus fr", imported.AchievementGroups[1].Name["fr-FR"]);
			Assert.Equal("Trophées", imported.TrophySetName["fr-FR"]);
		}

		[Fact]
		public void PS5ActivitiesOfAProjectWithoutActorsOrZonesImportBack()
		{
			// Removing every actor and zone checks that the export and import still work when
			// those lists are empty.
			project.ActivitySet.Actors.Clear();
			project.ActivitySet.Zones.Clear();
			Assert.Equal(eTaskResult.Success, PlatformController.GetController(ePlatform.PS5).Export(project, control, false, true));
			Project imported = Empty();

			Assert.True(PS5Writer.ImportUDSObjectsDefinition(ref imported, Path.Combine(folder, "data/ps5/activity_objects.json")));

			Activity race = imported.ActivitySet.Activities.Single();
			Assert.Equal("Gagne la course", race.Description["fr-FR"]);
			// Traces the one activity, its single task and its single subtask "checkpoint1" from
			// the content project.
			Assert.Equal("checkpoint1", race.Tasks.Single().SubTasks.Single().ObjectId);
			Assert.Empty(imported.ActivitySet.Zones);
		}

		[Fact]
		public void RichPresenceTextImportsTheTranslationsOfItsLanguage()
		{
			string path = Path.Combine(folder, "FrenchRichPresence.txt");
			// Hand-written text file: a header line, then each [KEY] line followed by its text.
			// The ~0~ marker is expected back as {0}.
			File.WriteAllText(path, "{ *** RICH PRESENCE STRINGS *** }\r\n[PLAYING_MAP]\r\nEn jeu sur ~0~\r\n\r\n[MAP_HILLS]\r\nLes collines\r\n");

			ClosingMessageBoxes(() => PresenceImporter.ImportFromSolvitraTextFile(ref project, path));

			// Only fr-FR is replaced from the file; the en-US text at the end stays as the content
			// project had it.
			Assert.Equal("En jeu sur {0}", project.RichPresenceStrings[0].PresenceString["fr-FR"]);
			// Members[1] is MAP_HILLS, the second member added to the MAP set.
			Assert.Equal("Les collines", project.RichPresenceSets[0].Members[1]["fr-FR"]);
			Assert.Equal("Playing on {0}", project.RichPresenceStrings[0].PresenceString["en-US"]);
		}

		/// <summary>
		/// Reads only the pixel size of the written image.
		/// </summary>
		private static Size SizeOf(string path)
		{
			using (Image image = Image.FromStream(File.OpenRead(path)))
			{
				return image.Size;
			}
		}

		[Theory]
		[InlineData("PS4 trophies")]
		[InlineData("PS5 trophies")]
		[InlineData("PS5 actors")]
		[InlineData("PS5 mechanics")]
		[InlineData("PS5 zones")]
		[InlineData("PS5 activities")]
		[InlineData("Social Club")]
		[InlineData("Xbox Series X")]
		public void PlaceholderImagesAreWrittenAtTheirPlatformsSizes(string images)
		{
			// Each case runs one creator with overwrite false on the content project and checks
			// the sizes of the files it wrote.
			switch (images)
			{
				case "PS4 trophies":
					PlatformControllerPS4.CreatePlaceholderTrophyImages(project, folder, false);
					Assert.Equal(new Size(240, 240), SizeOf(project.Achievements[3].PS4IconPath));
					Assert.Equal(new Size(320, 176), SizeOf(project.PS4TrophyIconPath));
					break;
				case "PS5 trophies":
					PlatformControllerPS5.CreatePlaceholderTrophyImages(project, folder, false);
					Assert.Equal(new Size(512, 512), SizeOf(project.Achievements[3].PS5.IconPath));
					Assert.Equal(new Size(512, 512), SizeOf(project.AchievementGroups[1].PS5ImagePath));
					// The default group at index 0 is given no image, an empty path, while group 1
					// gets a 512 by 512 one.
					Assert.Equal("", project.AchievementGroups[0].PS5ImagePath);
					Assert.Equal(new Size(512, 512), SizeOf(project.PS5.TrophySetImagePath));
					break;
				case "PS5 actors":
					PlatformControllerPS5.CreatePlaceholderActorImages(project, folder, false);
					Assert.Equal(new Size(512, 512), SizeOf(project.ActivitySet.Actors[0].PS5ImagePath));
					break;
				case "PS5 mechanics":
					PlatformControllerPS5.CreatePlaceholderMechanicImages(project, folder, false);
					Assert.Equal(new Size(512, 512), SizeOf(project.ActivitySet.Mechanics[0].PS5ImagePath));
					break;
				case "PS5 zones":
					PlatformControllerPS5.CreatePlaceholderZoneImages(project, folder, false);
					Assert.Equal(new Size(864, 1040), SizeOf(project.ActivitySet.Zones[0].PS5ImagePath));
					Assert.Equal(new Size(3840, 2160), SizeOf(project.ActivitySet.Zones[0].PS5MapImagePath));
					break;
				case "PS5 activities":
					PlatformControllerPS5.CreatePlaceholderActivityImages(project, folder, false);
					Assert.Equal(new Size(864, 1040), SizeOf(project.ActivitySet.Activities[0].PS5ImagePath));
					Assert.Equal(new Size(3840, 2160), SizeOf(project.ActivitySet.Activities[0].PS5LargeImagePath));
					break;
				case "Social Club":
					PlatformControllerSocialClub.CreatePlaceholderImages(project, folder, false);
					Assert.Equal(new Size(256, 256), SizeOf(project.Achievements[3].SCIconPath));
					break;
				case "Xbox Series X":
					PlatformControllerXboxSeriesX.CreatePlaceholderImages(project, folder, false);
					Assert.Equal(new Size(1920, 1080), SizeOf(project.Achievements[3].XB1IconPath));
					break;
			}
		}

		[Fact]
		public void PlaceholdersReplaceAnImageOnlyWhenAsked()
		{
			// A path of the user's own on achievement 1 must survive a run without overwrite.
			project.Achievements[1].SCIconPath = "mine.png";

			PlatformControllerSocialClub.CreatePlaceholderImages(project, folder, false);
			Assert.Equal("mine.png", project.Achievements[1].SCIconPath);
			// Achievement 2 had no Social Club image, so the same run wrote a placeholder for it.
			Assert.True(File.Exists(project.Achievements[2].SCIconPath));

			PlatformControllerSocialClub.CreatePlaceholderImages(project, folder, true);
			// With overwrite true the own path is replaced; achievement 1 gets ach001.png.
			Assert.EndsWith("ach001.png", project.Achievements[1].SCIconPath);
		}

		[Fact]
		public void TrpAssociationOpensTrophyPackagesWithTheTrophyEditor()
		{
			// SCE_ROOT_DIR must be set and its tool folder must exist, or WriteAllText throws
			// before the association is written.
			string sce = Environment.GetEnvironmentVariable("SCE_ROOT_DIR");
			string editor = sce + "\\ORBIS\\Tools\\Publishing Tools\\bin\\orbis-pub-trp.exe";
			// Creates the editor as an empty file; the finally block deletes it even when an
			// assert fails.
			File.WriteAllText(editor, "");
			try
			{
				PS4TrophyWriter.CreateTrophyAssociations();

				Assert.Equal("ps4trophy", Registry.CurrentUser.OpenSubKey(@"Software\Classes\.trp").GetValue(""));
				// The open command is the quoted editor path followed by the quoted %1 argument.
				Assert.Equal("\"" + editor + "\" \"%1\"", Registry.CurrentUser.OpenSubKey(@"Software\Classes\ps4trophy\shell\open\command").GetValue(""));
			}
			finally
			{
				File.Delete(editor);
			}
		}
	}
}
