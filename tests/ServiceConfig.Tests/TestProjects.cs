/*
 * Supplies the scratch folders and the content project that every test class builds on. NewFolder
 * gives each caller a new folder under the temp path. WithContent builds a project with two
 * languages and three platforms, a platinum and three achievements, a bonus group, rich presence
 * and a full activity set. The tests assert on these exact values, such as achievement 2 being
 * hidden with a goal and achievement 3 sitting in group 1, so changing one here breaks them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServiceConfig.Model;

namespace ServiceConfig.Tests
{
	/// <summary>
	/// Projects with content for the tests, and a scratch folder per test.
	/// </summary>
	public static class TestProjects
	{
		public static string NewFolder()
		{
			// The GUID in "N" format is 32 hex digits without hyphens, so each call gets a new
			// folder; nothing here deletes it.
			string folder = Path.Combine(Path.GetTempPath(), "serviceconfig-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static GameConfigString Text(string key, string english, string french)
		{
			// Fills the English and French texts by language code under the given key.
			GameConfigString text = new GameConfigString() { Key = key };
			text["en-US"] = english;
			text["fr-FR"] = french;
			return text;
		}

		public static Project WithContent()
		{
			Project project = new Project();
			project.TitleName = "Test Title";
			project.ShortTitle = "tt";
			project.Branch = "dev";
			project.SupportedLanguages = new List<Language>() { Global.LanguageMap[0], Global.LanguageByCode["fr-FR"] };
			project.SupportedPlatforms = new List<ePlatform>() { ePlatform.PS4, ePlatform.PS5, ePlatform.XboxOne };
			project.TrophySetName = Text("TROPHY_SET", "Test Trophies", "Trophées");

			// The key starts empty and UpdateLocalizationKeys derives it from Index 1.
			AchievementGroup bonus = new AchievementGroup() { Index = 1, Name = Text("", "Bonus", "Bonus fr") };
			bonus.UpdateLocalizationKeys();
			// Index 0 holds a group built from AchievementGroup.Default rather than that shared
			// instance itself.
			project.AchievementGroups = new List<AchievementGroup>() { new AchievementGroup(AchievementGroup.Default), bonus };

			project.Achievements.Add(Achievement.CreatePlatAchievement());
			// For i from 1 to 3: Xbox ids 101 to 103 and scores 10, 20 and 30. Achievement 1 is
			// gold, achievement 2 is hidden with goal GOAL_WIN and max progress 5, and achievement
			// 3 is in group 1.
			for (int i = 1; i <= 3; i++)
			{
				Achievement ach = new Achievement();
				ach.Index = i;
				ach.XboxId = 100 + i;
				ach.Group = i == 3 ? 1 : 0;
				ach.Score = 10 * i;
				ach.FriendlyName = "Achievement " + i;
				ach.Title = Text("", "Achievement " + i, "Succès " + i);
				ach.LockedDescription = Text("", "Do thing " + i, "Faire " + i);
				ach.UnlockedDescription = Text("", "Did thing " + i, "Fait " + i);
				ach.TrophyGrade = i == 1 ? eTrophyGrade.Gold : eTrophyGrade.Bronze;
				ach.Hidden = i == 2;
				if (i == 2)
				{
					ach.Unlock = eUnlockType.Goal;
					ach.Goal = new Goal() { Name = "GOAL_WIN", MaxProgress = 5 };
				}
				// Called after Index is set, because the title and description texts were built
				// with empty keys.
				ach.UpdateLocalizationKeys();
				project.Achievements.Add(ach);
			}
			// The next id follows the three numbered achievements.
			project.NextAchievementId = 4;

			RichPresenceSet set = new RichPresenceSet() { SetName = "MAP", SetDescription = "Maps" };
			set.AddMember(Text("MAP_DOCKS", "Docks", "Quais"));
			set.AddMember(Text("MAP_HILLS", "Hills", "Collines"));
			project.RichPresenceSets.Add(set);
			RichPresenceString presence = new RichPresenceString() { StringName = "PLAYING_MAP" };
			presence.PresenceString = Text("PLAYING_MAP", "Playing on {0}", "Joue sur {0}");
			// The MAP token ties the {0} in the presence text to the MAP set.
			presence.Tokens.Add("MAP");
			project.RichPresenceStrings.Add(presence);

			project.ActivitySet.Actors.Add(new ActivityItem() { ObjectId = "hero", Name = Text("hero_NAME", "Hero", "Héros") });
			project.ActivitySet.Mechanics.Add(new ActivityItem() { ObjectId = "jump", Name = Text("jump_NAME", "Jump", "Saut") });
			project.ActivitySet.Zones.Add(new ActivityZone() { ObjectId = "docks", Name = Text("docks_NAME", "Docks", "Quais") });
			project.ActivitySet.SubCategories.Add(new ActivitySubCategory() { ObjectId = "story", Name = Text("story_NAME", "Story", "Histoire") });
			// SubCategory "story" matches the ObjectId of the sub-category added just above.
			Activity activity = new Activity() { ObjectId = "race1", Name = Text("race1_NAME", "Race", "Course"), SubCategory = "story" };
			activity.Description = Text("race1_DESC", "Win the race", "Gagne la course");
			activity.Tasks.Add(new ActivityTask() { ObjectId = "lap1", Name = Text("lap1_NAME", "Lap", "Tour"), Required = true });
			activity.Tasks[0].SubTasks.Add(new ActivitySubTask() { ObjectId = "checkpoint1" });
			project.ActivitySet.Activities.Add(activity);

			project.HeroStats.Add(Text("KILLS", "Kills", "Victimes"));
			return project;
		}
	}
}
