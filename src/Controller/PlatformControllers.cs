/*
 * Platform-specific controllers override the base PlatformController to export a project's
 * achievement and presence data, and to check its art, text and activity data before export. Each
 * Export hands the project and a TaskControl to a per-platform writer and returns that writer's
 * result. Validation methods log each problem through LogController and return false rather than
 * throwing. The static CreatePlaceholder methods draw placeholder PNGs into a folder and point the
 * project's image paths at them. PS5 rich-presence validation passes one dictionary of object ids
 * through the actor, mechanic, zone and activity checks, so ids must be unique across all four.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Drawing;

using ServiceConfig.View;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
	/// <summary>
	/// PS4 controller: exports trophy data only when achievements are requested, and checks the
	/// trophy set icon, trophy file locations and per-trophy icons.
	/// </summary>
	public class PlatformControllerPS4 : PlatformController
	{
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			// When achievements are not requested, nothing is written and the task still reports
			// Success; exportPresence plays no part here.
			if (!exportAchievements)
			{
				return eTaskResult.Success;
			}

			c.AddMessage("Exporting PS4 Trophy");
			return PS4TrophyWriter.Execute(project, c);
		}

		/// <summary>
		/// Checks project-level trophy settings in order and stops at the first failure, writing
		/// its message into err. The master-path check runs only when the trophy file exists, and
		/// the version check runs only when both the trophy and master files exist.
		/// </summary>
		public override bool ValidateAchievementMeta(Project project, ref string err)
		{
			// cant pass this function without a trophy icon
            if (string.IsNullOrEmpty(project.PS4TrophyIconPath))
            {
				err = "PS4 Trophy icon path was empty";
				return false;
            }

			if (!File.Exists(project.PS4TrophyIconPath))
            {
				err = "PS4 Trophy icon did not exist";
                return false;
            }

			if (string.IsNullOrEmpty(project.PS4TrophyPath))
			{
				err = "PS4 Trophy path was empty";
				return false;
			}

			if (!File.Exists(project.PS4TrophyPath))
			{
				// Requesting Trophy, but none on disk is fine
				if (!Directory.Exists(Path.GetDirectoryName(project.PS4TrophyPath)))
				{
					err = "PS4 Trophy file path did not exist";
					return false;
				}
			}
			else if (!File.Exists(project.PS4TrophyMasterPath))
			{
				// Requesting Master, but none on disk is fine
				if (!Directory.Exists(Path.GetDirectoryName(project.PS4TrophyMasterPath)))
				{
					err = "PS4 Master Trophy file path did not exist";
					return false;
				}
			}
			else if (!Regex.IsMatch(project.PS4TrophyVersion, @"^[0-9][0-9]\.[0-9][0-9]$"))
			{
				err = "Trophy Version must be ##.##";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shared validator for every PS4 trophy icon, reached through the string overload of
		/// ValidateAchievementArt.
		/// </summary>
		public static ImageValidataion TrophyImageValidator = new ImageValidataion(
			240, 240, true, true);

		/// <summary>
		/// Placeholder layout for individual trophy icons; the trophy set image uses
		/// PlaceholderTrophySet, which has a different size.
		/// </summary>
		public static PlaceholderImageMeta PlaceholderTrophy = new PlaceholderImageMeta(
			240, 240,
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 12.0f);
		public static PlaceholderImageMeta PlaceholderTrophySet = new PlaceholderImageMeta(
			320, 176,
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 12.0f);

		/// <summary>
		/// Achievements not marked for Sony pass without checks. For the rest, a missing icon file
		/// is logged with the achievement name and path before the image itself is validated, and
		/// each failure returns false.
		/// </summary>
		public override bool ValidateAchievementArt(Achievement ach)
		{
            if (!ach.IsForSony())
            {
				return true;
			}

			if (!File.Exists(ach.PS4IconPath))
			{
				LogController.Log(string.Format("PS4 Icon for '{0}' did not exist on disk ({1}). Export could not continue. Check if this folder is synced?",
					ach.FriendlyName, ach.PS4IconPath));
				return false;
			}

			// err starts empty and is filled by the validator only on failure, then logged.
			string err = "";
			if (!ValidateAchievementArt(ach.PS4IconPath, ref err))
			{
				LogController.Log(err);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Delegates to the 240x240 trophy image validator; err receives its message on failure.
		/// </summary>
		public override bool ValidateAchievementArt(String filepath, ref string err)
		{
			return TrophyImageValidator.Validate(filepath, ref err);
		}

		/// <summary>
		/// Writes placeholder PNGs for each achievement whose PS4 icon path is empty, or for all of
		/// them when replaceExisting is set, then does the same for the trophy set icon. Each file
		/// is named from the achievement index, e.g. index 7 gives trp007.png in folderPath, and
		/// the new path is stored back on the achievement.
		/// </summary>
		public static void CreatePlaceholderTrophyImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (Achievement ach in project.Achievements)
			{
				string ogTrophyPath = ach.PS4IconPath;
				if (replaceExisting || string.IsNullOrEmpty(ogTrophyPath))
				{
					string name = string.Format("trp{0:D3}", ach.Index);

					string newTrophySave = folderPath + @"\" + name + ".png";
					// This branch runs only when replacing or when no path was set, so the image
					// always goes to the generated path.
					string actualTrophySave = string.IsNullOrEmpty(ogTrophyPath) || replaceExisting ? newTrophySave : ogTrophyPath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS4.PlaceholderTrophy, name + " placeholder", actualTrophySave);

					ach.PS4IconPath = actualTrophySave;
				}
			}

			// Trophy Set
			{
				// The trophy set image is always named trpset.png and drawn with the 320x176
				// PlaceholderTrophySet layout.
				string ogTrophySetPath = project.PS4TrophyIconPath;
				if (replaceExisting || string.IsNullOrEmpty(ogTrophySetPath))
				{
					string name = "trpset";

					string newTrophySetSave = folderPath + @"\" + name + ".png";
					string actualTrophySetSave = string.IsNullOrEmpty(ogTrophySetPath) || replaceExisting ? newTrophySetSave : ogTrophySetPath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS4.PlaceholderTrophySet, name + " placeholder", actualTrophySetSave);

					project.PS4TrophyIconPath = actualTrophySetSave;
				}
			}
		}
	}

	/// <summary>
	/// PS5 controller: passes both achievement and presence export to PS5Writer, and validates
	/// trophy icons, reward icons, trophy text and the activity set.
	/// </summary>
	public class PlatformControllerPS5 : PlatformController
	{
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			return PS5Writer.Execute(project, c, exportAchievements, exportPresence);
		}
		
		/// <summary>
		/// Non-Sony achievements pass. The icon and the reward icon are each checked only when
		/// their path is non-empty; a set path must point at an existing file that passes the
		/// string overload below, and the first failure is logged and returns false.
		/// </summary>
		public override bool ValidateAchievementArt(Achievement ach)
		{
            if (!ach.IsForSony())
            {
				return true;
			}

			var valid = true;
            if (ach.PS5.IconPath.Length > 0)
            {
				if (!File.Exists(ach.PS5.IconPath))
				{
					LogController.Log(string.Format("PS5 Icon for '{0}' did not exist on disk ({1}). Export could not continue. Check if this folder is synced?",
						ach.FriendlyName, ach.PS5.IconPath));
					return false;
				}

				string err = "";
				if (!ValidateAchievementArt(ach.PS5.IconPath, ref err))
				{
					LogController.Log(err);
					return false;
				}
			}

            if (ach.PS5.RewardIconPath.Length > 0)
            {
				if (!File.Exists(ach.PS5.RewardIconPath))
				{
					LogController.Log(string.Format("PS5 Reward icon for '{0}' did not exist on disk ({1}). Export could not continue. Check if this folder is synced?",
						ach.FriendlyName, ach.PS5.RewardIconPath));
					return false;
				}

				string err = "";
				// Reward icons go through the same string overload as trophy icons, and so through
				// TrophyImageValidator.
				if (!ValidateAchievementArt(ach.PS5.RewardIconPath, ref err))
				{
					LogController.Log(err);
					return false;
				}
			}

			return valid;
		}

		public override bool ValidateAchievementArt(String filepath, ref string err)
		{
			return TrophyImageValidator.Validate(filepath, ref err);
		}

		/// <summary>
		/// Each validator call sits before "&amp;&amp; valid" so every text field is checked and
		/// logged even after an earlier failure; the result is false if any field failed.
		/// </summary>
		public override bool ValidateAchievementText(Achievement ach)
        {
			var valid = TrophyTitleValidator.ValidateAndLog(ach.Title);
			valid = TrophyDescriptionValidator.ValidateAndLog(ach.LockedDescription) && valid;
			valid = TrophyDescriptionValidator.ValidateAndLog(ach.UnlockedDescription) && valid;
            return valid;
        }

		/// <summary>
		/// Runs the four activity-set checks with one fresh ids dictionary, so an id used by an
		/// actor cannot reappear on a mechanic, zone, activity, task or subtask. Every check runs
		/// regardless of earlier failures, so all problems are logged in one pass.
		/// </summary>
		public override bool ValidateRichPresence(Project project)
		{
			var valid = true;
			var ids = new Dictionary<string, int>();

			valid = ValidateActivityItems(project.ActivitySet.Actors, ActorImageValidator, ids) && valid;
			valid = ValidateActivityItems(project.ActivitySet.Mechanics, MechanicImageValidator, ids) && valid;
			valid = ValidateActivityZones(project.ActivitySet.Zones, ids) && valid;
			valid = ValidateActivity(project.ActivitySet.Activities, ids) && valid;

			return valid;
		}

		/// <summary>
		/// One image validator per kind of PS5 art; zone and activity images use larger, non-square
		/// sizes.
		/// </summary>
		public static ImageValidataion TrophyImageValidator = new ImageValidataion(
			512, 512, true, true);
		public static ImageValidataion RewardImageValidator = new ImageValidataion(
			512, 512, true, true);
		public static ImageValidataion ActorImageValidator = new ImageValidataion(
			512, 512, true, true);
		public static ImageValidataion MechanicImageValidator = new ImageValidataion(
			512, 512, true, true);
		public static ImageValidataion ZoneImageValidator = new ImageValidataion(
			864, 1040, true, false);
		public static ImageValidataion ZoneMapImageValidator = new ImageValidataion(
			3840, 2160, true, false);
		public static ImageValidataion ActivityCardImageValidator = new ImageValidataion(
			864, 1040, true, false);
		public static ImageValidataion ActivityLargeImageValidator = new ImageValidataion(
			3840, 2160, true, false);

		/// <summary>
		/// Title and description validators used by ValidateAchievementText.
		/// </summary>
		public static TextValidation TrophyTitleValidator = new TextValidation(44, false);
		public static TextValidation TrophyDescriptionValidator = new TextValidation(128, false);

		/// <summary>
		/// Placeholder layouts for each kind of PS5 art, each the same size as its matching
		/// validator above, with colors that tell the kinds apart.
		/// </summary>
		public static PlaceholderImageMeta PlaceholderTrophy = new PlaceholderImageMeta(
			512, 512,
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 28.0f);
		public static PlaceholderImageMeta PlaceholderReward = new PlaceholderImageMeta(
			512, 512,
			System.Drawing.Color.DarkSeaGreen, System.Drawing.Color.Yellow, 28.0f);
		public static PlaceholderImageMeta PlaceholderActor = new PlaceholderImageMeta(
			512, 512,
			System.Drawing.Color.DarkBlue, System.Drawing.Color.Yellow, 28.0f);
		public static PlaceholderImageMeta PlaceholderMechanic = new PlaceholderImageMeta(
			512, 512,
			System.Drawing.Color.DarkSalmon, System.Drawing.Color.Yellow, 28.0f);
		public static PlaceholderImageMeta PlaceholderZone = new PlaceholderImageMeta(
			864, 1040,
			System.Drawing.Color.DarkSeaGreen, System.Drawing.Color.Yellow, 36.0f);
		public static PlaceholderImageMeta PlaceholderZoneMap = new PlaceholderImageMeta(
			3840, 2160,
			System.Drawing.Color.DarkOliveGreen, System.Drawing.Color.Yellow, 64.0f);
		public static PlaceholderImageMeta PlaceholderActivityCard = new PlaceholderImageMeta(
			864, 1040,
			System.Drawing.Color.PaleVioletRed, System.Drawing.Color.Yellow, 36.0f);
		public static PlaceholderImageMeta PlaceholderActivityLarge = new PlaceholderImageMeta(
			3840, 2160,
			System.Drawing.Color.Thistle, System.Drawing.Color.Yellow, 64.0f);

		/// <summary>
		/// An activity item is valid when its object id passes ActivityItem.IsValidObjectId.
		/// </summary>
		public static bool ValidateActivityItem(ActivityItem item)
        {
			return ValidateObjectId(item.ObjectId);
        }

		/// <summary>
		/// Checks each item's id format, its uniqueness in the shared ids dictionary, and its
		/// image; a null validator or empty image path skips the image check. index counts
		/// positions within this list only, so an actor at 0 and a mechanic at 1 sharing an id log
		/// "found at 0 and 1".
		/// </summary>
		public static bool ValidateActivityItems(List<ActivityItem> items, ImageValidataion validator, Dictionary<string, int> ids)
		{
			var valid = true;
			var index = 0;
			foreach (var e in items)
			{
				valid = ValidateActivityItem(e) && valid;
				valid = ValidateUniqueId(e.ObjectId, index, ids) && valid;
				valid = (validator == null || string.IsNullOrEmpty(e.PS5ImagePath) || validator.ValidateAndLog(e.PS5ImagePath))
					&& valid;

				++index;
			}

			return valid;
		}

		/// <summary>
		/// Like ValidateActivityItems, but checks both the zone's info image and its map image,
		/// each only when its path is set.
		/// </summary>
		public static bool ValidateActivityZones(List<ActivityZone> items, Dictionary<string, int> ids)
		{
			var valid = true;
			var index = 0;
			foreach (var e in items)
			{
				valid = ValidateActivityItem(e) && valid;
				valid = ValidateUniqueId(e.ObjectId, index, ids) && valid;

				valid = (string.IsNullOrEmpty(e.PS5ImagePath) || ZoneImageValidator.ValidateAndLog(e.PS5ImagePath))
					&& valid;

				valid = (string.IsNullOrEmpty(e.PS5MapImagePath) || ZoneMapImageValidator.ValidateAndLog(e.PS5MapImagePath))
					&& valid;

				++index;
			}

			return valid;
		}

		/// <summary>
		/// Beyond the id and image checks, a competitive activity with tasks is an error. Task and
		/// subtask ids are also format-checked and added to the shared ids dictionary, tagged with
		/// the index of the activity holding them; null task or subtask lists are skipped.
		/// </summary>
		public static bool ValidateActivity(List<Activity> items, Dictionary<string, int> ids)
		{
			var valid = true;
			var index = 0;
			foreach (var e in items)
			{
				valid = ValidateActivityItem(e) && valid;
				valid = ValidateUniqueId(e.ObjectId, index, ids) && valid;

				valid = (string.IsNullOrEmpty(e.PS5ImagePath) || ActivityCardImageValidator.ValidateAndLog(e.PS5ImagePath))
					&& valid;

				valid = (string.IsNullOrEmpty(e.PS5LargeImagePath) || ActivityLargeImageValidator.ValidateAndLog(e.PS5LargeImagePath))
					&& valid;

				// A competitive activity with a null or empty task list passes.
				if (e.Category == eActivityCategory.Competitive
					&& e.Tasks != null && e.Tasks.Count > 0)
                {
					LogController.Log(string.Format("{0}: Competitive Activities cannot contain tasks", e.ObjectId));
					valid = false;
				}

				if (e.Tasks != null)
				{
					foreach (var subE in e.Tasks)
					{
						valid = ValidateObjectId(subE.ObjectId) && valid;
						// Tasks and subtasks record the owning activity's index, so a duplicate
						// within one activity logs the same index twice.
						valid = ValidateUniqueId(subE.ObjectId, index, ids) && valid;
						if (subE.SubTasks != null)
						{
							foreach (var subP in subE.SubTasks)
							{
								valid = ValidateObjectId(subP.ObjectId) && valid;
								valid = ValidateUniqueId(subP.ObjectId, index, ids) && valid;
							}
						}
					}
				}

				++index;
			}

			return valid;
		}

		/// <summary>
		/// Logs the bad id together with the expected pattern and returns false.
		/// </summary>
		private static bool ValidateObjectId(string objectId)
        {
            if (!ActivityItem.IsValidObjectId(objectId))
            {
				LogController.Log(String.Format("{0}: Invalid ObjectId. Pattern: {1}", objectId, ActivityItem.ObjectIdPattern));
				return false;
			}

			return true;
		}

		/// <summary>
		/// The first occurrence of an id claims it with its index. A later one logs both positions
		/// and returns false without replacing the stored index, so a third copy still reports the
		/// first. Because it adds to ids, each validation run needs a fresh dictionary.
		/// </summary>
		private static bool ValidateUniqueId(string objectId, int index, Dictionary<string, int> ids)
        {
            if (ids.ContainsKey(objectId))
            {
				var ogIndex = ids[objectId];
				LogController.Log(String.Format("{0}: Duplicate object id found at {1} and {2}", objectId, ogIndex, index));
				return false;
            }

			ids.Add(objectId, index);
			return true;
		}

		/// <summary>
		/// Same replacement rule as the PS4 version, applied to PS5 trophy icons, then achievement
		/// groups, then the trophy set image, all drawn with the 512x512 trophy placeholder.
		/// </summary>
		public static void CreatePlaceholderTrophyImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (Achievement ach in project.Achievements)
			{
				string ogTrophyPath = ach.PS5.IconPath;
				if (replaceExisting || string.IsNullOrEmpty(ogTrophyPath))
				{
					string name = string.Format("trp{0:D3}", ach.Index);

					string newTrophySave = folderPath + @"\" + name + ".png";
					string actualTrophySave = string.IsNullOrEmpty(ogTrophyPath) || replaceExisting ? newTrophySave : ogTrophyPath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS5.PlaceholderTrophy, name + " placeholder", actualTrophySave);

					ach.PS5.IconPath = actualTrophySave;
				}
			}

			foreach (var ag in project.AchievementGroups)
			{
				string ogGroupPath = ag.PS5ImagePath;
				if (replaceExisting || string.IsNullOrEmpty(ogGroupPath))
				{
					// The base group gets no image; other groups get trpgrp files, e.g. index 2
					// gives trpgrp002.png.
					if (ag.Index == AchievementGroup.BASE_GROUP_INDEX)
					{
						continue;
					}

					string name = string.Format("trpgrp{0:D3}", ag.Index);

					string newGroupSave = folderPath + @"\" + name + ".png";
					string actualGroupSave = string.IsNullOrEmpty(ogGroupPath) || replaceExisting ? newGroupSave : ogGroupPath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS5.PlaceholderTrophy, name + " placeholder", actualGroupSave);

					ag.PS5ImagePath = actualGroupSave;
				}
			}

			// Trophy Set
			{
				string ogTrophySetPath = project.PS5.TrophySetImagePath;
				if (replaceExisting || string.IsNullOrEmpty(ogTrophySetPath))
				{
					string name = "trpset";

					string newTrophySetSave = folderPath + @"\" + name + ".png";
					string actualTrophySetSave = string.IsNullOrEmpty(ogTrophySetPath) || replaceExisting ? newTrophySetSave : ogTrophySetPath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS5.PlaceholderTrophy, name + " placeholder", actualTrophySetSave);

					project.PS5.TrophySetImagePath = actualTrophySetSave;
				}
			}
		}

		/// <summary>
		/// Actor placeholders are named from the object id rather than an index, e.g. id "hero"
		/// gives actorhero.png in folderPath.
		/// </summary>
		public static void CreatePlaceholderActorImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (var item in project.ActivitySet.Actors)
			{
				string ogImagePath = item.PS5ImagePath;
				if (replaceExisting || string.IsNullOrEmpty(ogImagePath))
				{
					string name = item.ObjectId;

					string newPath = folderPath + @"\actor" + name + ".png";
					string actualSave = string.IsNullOrEmpty(ogImagePath) || replaceExisting ? newPath : ogImagePath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS5.PlaceholderActor, name + " placeholder", actualSave);

					item.PS5ImagePath = actualSave;
				}
			}
		}

		/// <summary>
		/// Same as actors, with the mechanic prefix and the mechanic placeholder layout.
		/// </summary>
		public static void CreatePlaceholderMechanicImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (var item in project.ActivitySet.Mechanics)
			{
				string ogImagePath = item.PS5ImagePath;
				if (replaceExisting || string.IsNullOrEmpty(ogImagePath))
				{
					string name = item.ObjectId;

					string newPath = folderPath + @"\mechanic" + name + ".png";
					string actualSave = string.IsNullOrEmpty(ogImagePath) || replaceExisting ? newPath : ogImagePath;
					Obfuscation.CreatePlaceholderImage(
						PlatformControllerPS5.PlaceholderMechanic, name + " placeholder", actualSave);

					item.PS5ImagePath = actualSave;
				}
			}
		}

		/// <summary>
		/// Each zone gets two independent images, zone&lt;id&gt;.png for the info image and
		/// map&lt;id&gt;.png for the map, and each is replaced or kept on its own.
		/// </summary>
		public static void CreatePlaceholderZoneImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (var item in project.ActivitySet.Zones)
			{
				string name = item.ObjectId;

				{
					string ogInfoPath = item.PS5ImagePath;
					if (replaceExisting || string.IsNullOrEmpty(ogInfoPath))
					{
						string newPath = folderPath + @"\zone" + name + ".png";
						string actualSave = string.IsNullOrEmpty(ogInfoPath) || replaceExisting ? newPath : ogInfoPath;
						Obfuscation.CreatePlaceholderImage(
							PlatformControllerPS5.PlaceholderZone, name + " placeholder", actualSave);

						item.PS5ImagePath = actualSave;
					}
				}

				{
					string ogMapPath = item.PS5MapImagePath;
					if (replaceExisting || string.IsNullOrEmpty(ogMapPath))
					{
						string newPath = folderPath + @"\map" + name + ".png";
						string actualSave = string.IsNullOrEmpty(ogMapPath) || replaceExisting ? newPath : ogMapPath;
						Obfuscation.CreatePlaceholderImage(
							PlatformControllerPS5.PlaceholderZoneMap, name + " placeholder", actualSave);

						item.PS5MapImagePath = actualSave;
					}
				}
			}
		}

		/// <summary>
		/// Each activity gets a card image named activitycard&lt;id&gt;.png and a large image named
		/// activity&lt;id&gt;.png, handled separately.
		/// </summary>
		public static void CreatePlaceholderActivityImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (var item in project.ActivitySet.Activities)
			{
				string name = item.ObjectId;

				{
					string ogCardPath = item.PS5ImagePath;
					if (replaceExisting || string.IsNullOrEmpty(ogCardPath))
					{
						string newPath = folderPath + @"\activitycard" + name + ".png";
						string actualSave = string.IsNullOrEmpty(ogCardPath) || replaceExisting ? newPath : ogCardPath;
						Obfuscation.CreatePlaceholderImage(
							PlatformControllerPS5.PlaceholderActivityCard, name + " placeholder", actualSave);

						item.PS5ImagePath = actualSave;
					}
				}

				{
					string ogLargePath = item.PS5LargeImagePath;
					if (replaceExisting || string.IsNullOrEmpty(ogLargePath))
					{
						string newPath = folderPath + @"\activity" + name + ".png";
						string actualSave = string.IsNullOrEmpty(ogLargePath) || replaceExisting ? newPath : ogLargePath;
						Obfuscation.CreatePlaceholderImage(
							PlatformControllerPS5.PlaceholderActivityLarge, name + " placeholder", actualSave);

						item.PS5LargeImagePath = actualSave;
					}
				}
			}
		}
	}

	/// <summary>
	/// PC controller writes metadata.dat to the relative path x64\metadata.dat, resolved against
	/// the process working directory; both export flags are ignored and the result is always
	/// Success.
	/// </summary>
	public class PlatformControllerPC : PlatformController
	{
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			c.AddMessage("Exporting Metadata.dat");
			var metaWriter = new PcMetadataWriter(project);
			if (metaWriter != null)
			{
				metaWriter.CreateDatabase("x64\\metadata.dat", c);
			}

			return eTaskResult.Success;
		}
    }

	public class PlatformControllerSocialClub : PlatformController
	{
		/// <summary>
		/// Runs the Social Club export on a thread-pool task and blocks on Result until it
		/// finishes; an exception thrown inside reaches the caller wrapped in an
		/// AggregateException.
		/// </summary>
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			return Task.Run(() => Achievements2socialclub.Export(project, c)).Result;
		}

		/// <summary>
		/// Only achievements marked for Social Club need an icon, and only its existence on disk is
		/// checked, not its size.
		/// </summary>
		public override bool ValidateAchievementArt(Achievement ach)
		{
			if (ach.IsForSocialClub() && !File.Exists(ach.SCIconPath))
			{
				LogController.Log(string.Format("Achievement Social Club Icon for '{0}' did not exist on disk ({1}). Export could not continue. Check if this folder is synced?",
					ach.FriendlyName, ach.SCIconPath));
				return false;
			}

			return true;
		}

		public static PlaceholderImageMeta PlaceholderAchievement = new PlaceholderImageMeta(
			256, 256,
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 12.0f);

		/// <summary>
		/// Writes 256x256 ach###.png placeholders for Social Club icons that are empty, or for all
		/// of them when replaceExisting is set.
		/// </summary>
		public static void CreatePlaceholderImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (Achievement ach in project.Achievements)
			{
				string ogIconPath = ach.SCIconPath;
				if (replaceExisting || string.IsNullOrEmpty(ogIconPath))
				{
					string name = string.Format("ach{0:D3}", ach.Index);

					string newIconSave = folderPath + @"\" + name + ".png";
					string actualIconSave = string.IsNullOrEmpty(ogIconPath) || replaceExisting ? newIconSave : ogIconPath;
					Obfuscation.CreatePlaceholderImage(
						PlaceholderAchievement, name + " placeholder", actualIconSave);

					ach.SCIconPath = actualIconSave;
				}
			}


		}
	}

	public class PlatformControllerSteam : PlatformController
	{
		/// <summary>
		/// Steam export delegates to SteamWriter without either export flag.
		/// </summary>
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			c.AddMessage("Exporting Steam VDF");
			return SteamWriter.Execute(project, c);
		}
	}

	public class PlatformControllerEpic : PlatformController
	{
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			// Epic passes only the achievements flag to its writer.
			return EpicWriter.Execute(project, c, exportAchievements);
		}
	}

	/// <summary>
	/// Xbox One controller exports through XdpWriter and checks only that each Xbox achievement's
	/// icon file exists.
	/// </summary>
	public class PlatformControllerXboxOne : PlatformController
	{
		public static PlaceholderImageMeta PlaceholderAchievement = new PlaceholderImageMeta(
			1920, 1080,
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 32.0f);

		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			c.AddMessage("Exporting Xbox Developer Portal (XDP) String");
			return XdpWriter.Execute(project, c);
		}

		public override bool ValidateAchievementArt(Achievement ach)
		{
			if (ach.IsForXbox() && !File.Exists(ach.XB1IconPath))
			{
				LogController.Log(string.Format("Achievement XB1 Icon for '{0}' did not exist on disk ({1}). Export could not continue. Check if this folder is synced?",
					ach.FriendlyName, ach.XB1IconPath));
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Series X controller exports through XboxPartnerCenterWriter with both flags and checks
	/// achievement text; its placeholders are stored in XB1IconPath, the same field Xbox One art
	/// validation reads.
	/// </summary>
	public class PlatformControllerXboxSeriesX : PlatformController
	{
		public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
		{
			c.AddMessage("Exporting Xbox Partner Center Data");
			return XboxPartnerCenterWriter.Execute(project, c, exportAchievements, exportPresence);
		}

		public override bool ValidateAchievementText(Achievement ach)
		{
			// Every field is validated even after an earlier failure, so all text problems are
			// logged together.
			var valid = XboxAchievementTitleValidator.ValidateAndLog(ach.Title);
			valid = XboxAchievementDescriptionValidator.ValidateAndLog(ach.LockedDescription) && valid;
			valid = XboxAchievementDescriptionValidator.ValidateAndLog(ach.UnlockedDescription) && valid;
			return valid;
		}

		public static TextValidation XboxAchievementTitleValidator = new TextValidation(44, false);
		public static TextValidation XboxAchievementDescriptionValidator = new TextValidation(100, false);
		
		public static PlaceholderImageMeta PlaceholderAchievement = new PlaceholderImageMeta(
			1920, 1080, 
			PlaceholderImageMeta.AchievementColor, System.Drawing.Color.Yellow, 12.0f);

		/// <summary>
		/// Same replacement rule as Social Club, producing 1920x1080 ach###.png images and storing
		/// their paths in XB1IconPath.
		/// </summary>
		public static void CreatePlaceholderImages(Project project, string folderPath, bool replaceExisting)
		{
			foreach (Achievement ach in project.Achievements)
			{
				string ogIconPath = ach.XB1IconPath;
				if (replaceExisting || string.IsNullOrEmpty(ogIconPath))
				{
					string name = string.Format("ach{0:D3}", ach.Index);

					string newIconSave = folderPath + @"\" + name + ".png";
					string actualIconSave = string.IsNullOrEmpty(ogIconPath) || replaceExisting ? newIconSave : ogIconPath;
					Obfuscation.CreatePlaceholderImage(
						PlaceholderAchievement, name + " placeholder", actualIconSave);

					ach.XB1IconPath = actualIconSave;
				}
			}
		}
	}
}
