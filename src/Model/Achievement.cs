using System;

namespace ServiceConfig.Model
{
	/// <summary>
	/// The PS5-only parts of an achievement: its trophy icon and the optional reward.
	/// </summary>
	[Serializable]
	public class AchievementPS5
	{
		public string IconPath { get; set; }
		public string RewardIconPath { get; set; }
		public GameConfigString RewardName { get; set; }

		public AchievementPS5()
		{
			IconPath = "";
			RewardIconPath = "";
			RewardName = new GameConfigString();
		}

		public AchievementPS5(AchievementPS5 other)
		{
			IconPath = other.IconPath;
			RewardIconPath = other.RewardIconPath;
			RewardName = new GameConfigString(other.RewardName);
		}
	}

	/// <summary>
	/// One achievement or trophy. Index is its row in the editor, and the platinum trophy is
	/// Index 0.
	/// </summary>
	[Serializable]
	public class Achievement
	{
		public int Index { get; set; }
		public int XboxId { get; set; }
		/// <summary>
		/// The AchievementGroup.Index of its group; -1 when it has none.
		/// </summary>
		public int Group { get; set; }
		public int Score { get; set; }
		public string FriendlyName { get; set; }
		public GameConfigString Title { get; set; }
		public GameConfigString LockedDescription { get; set; }
		public GameConfigString UnlockedDescription { get; set; }
		public eTrophyGrade TrophyGrade { get; set; }
		public bool Hidden { get; set; }
		public eUnlockType Unlock { get; set; }
		public Goal Goal { get; set; }
		public string PS4IconPath { get; set; }
		public string XB1IconPath { get; set; }
		public string SCIconPath { get; set; }
		public AchievementPS5 PS5 { get; set; }

		/// <summary>
		/// Trophy points of the grade: the platinum counts none.
		/// </summary>
		public int TrophyScore
		{
			get
			{
				switch (TrophyGrade)
				{
					case eTrophyGrade.Bronze: return 15;
					case eTrophyGrade.Silver: return 30;
					case eTrophyGrade.Gold: return 90;
					default: return 0;
				}
			}
		}

		public Achievement()
		{
			Group = AchievementGroup.BASE_GROUP_INDEX;
			FriendlyName = "";
			Title = new GameConfigString();
			LockedDescription = new GameConfigString();
			UnlockedDescription = new GameConfigString();
			TrophyGrade = eTrophyGrade.Bronze;
			Unlock = eUnlockType.Awarded;
			Goal = new Goal(Goal.NA);
			PS4IconPath = "";
			XB1IconPath = "";
			SCIconPath = "";
			PS5 = new AchievementPS5();
		}

		public Achievement(Achievement other)
		{
			Index = other.Index;
			XboxId = other.XboxId;
			Group = other.Group;
			Score = other.Score;
			FriendlyName = other.FriendlyName;
			Title = new GameConfigString(other.Title);
			LockedDescription = new GameConfigString(other.LockedDescription);
			UnlockedDescription = new GameConfigString(other.UnlockedDescription);
			TrophyGrade = other.TrophyGrade;
			Hidden = other.Hidden;
			Unlock = other.Unlock;
			Goal = new Goal(other.Goal);
			PS4IconPath = other.PS4IconPath;
			XB1IconPath = other.XB1IconPath;
			SCIconPath = other.SCIconPath;
			PS5 = new AchievementPS5(other.PS5);
		}

		public static Achievement CreatePlatAchievement()
		{
			Achievement plat = new Achievement();
			plat.Index = 0;
			plat.FriendlyName = "Platinum";
			plat.Title[Global.ENGLISH] = "Platinum";
			plat.TrophyGrade = eTrophyGrade.Platinum;
			plat.UpdateLocalizationKeys();
			return plat;
		}

		public int UnlockLimit()
		{
			return (int)Goal.MaxProgress;
		}

		/// <summary>
		/// Keys the title and descriptions from Index; true when a key changed.
		/// </summary>
		public bool UpdateLocalizationKeys()
		{
			string prefix = "ACHIEVEMENT_" + Index;
			bool changed = Title.Key != prefix + "_TITLE" || LockedDescription.Key != prefix + "_LOCKED" || UnlockedDescription.Key != prefix + "_UNLOCKED";
			Title.Key = prefix + "_TITLE";
			LockedDescription.Key = prefix + "_LOCKED";
			UnlockedDescription.Key = prefix + "_UNLOCKED";
			return changed;
		}

		/// <summary>
		/// Every achievement is a trophy, the platinum included; the other platforms have no
		/// platinum.
		/// </summary>
		public bool IsForSony()
		{
			return true;
		}

		public bool IsForXbox()
		{
			return TrophyGrade != eTrophyGrade.Platinum;
		}

		public bool IsForSocialClub()
		{
			return TrophyGrade != eTrophyGrade.Platinum;
		}

		public bool IsForSteam()
		{
			return TrophyGrade != eTrophyGrade.Platinum;
		}

		public bool IsForEpic()
		{
			return TrophyGrade != eTrophyGrade.Platinum;
		}

		public bool IsForGgp()
		{
			return TrophyGrade != eTrophyGrade.Platinum;
		}
	}
}
