using System;
using System.Collections.Generic;

namespace ServiceConfig.Model
{
	/// <summary>
	/// A trophy group. The base group is Index 0 and holds the achievements of the main game.
	/// </summary>
	[Serializable]
	public class AchievementGroup
	{
		public const int BASE_GROUP_INDEX = 0;

		static AchievementGroup _default = CreateDefault();
		public static AchievementGroup Default { get { return _default; } }
		public static List<AchievementGroup> DefaultGroups = new List<AchievementGroup>() { _default };

		public int Index { get; set; }
		public GameConfigString Name { get; set; }
		public string PS5ImagePath { get; set; }
		public string ImagePath { get; set; }

		public string FriendlyName => Name?[Global.ENGLISH] ?? "";

		/// <summary>
		/// What the achievement editor's group choice shows, and the group it stands for.
		/// </summary>
		public string Display => $"{Index} - {FriendlyName}";
		public AchievementGroup Me => this;

		/// <summary>
		/// Mono's grid shows a choice by its text, not by DisplayMember.
		/// </summary>
		public override string ToString()
		{
			return Display;
		}

		public AchievementGroup()
		{
			Name = new GameConfigString();
			PS5ImagePath = "";
			ImagePath = "";
		}

		public AchievementGroup(AchievementGroup other)
		{
			Index = other.Index;
			Name = new GameConfigString(other.Name);
			PS5ImagePath = other.PS5ImagePath;
			ImagePath = other.ImagePath;
		}

		static AchievementGroup CreateDefault()
		{
			AchievementGroup group = new AchievementGroup();
			group.Index = BASE_GROUP_INDEX;
			group.Name[Global.ENGLISH] = "Base Game";
			group.UpdateLocalizationKeys();
			return group;
		}

		/// <summary>
		/// Keys the name from Index; true when the key changed.
		/// </summary>
		public bool UpdateLocalizationKeys()
		{
			string key = "ACHIEVEMENT_GROUP_" + Index + "_NAME";
			bool changed = Name.Key != key;
			Name.Key = key;
			return changed;
		}
	}
}
