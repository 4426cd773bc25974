/*
 * Root configuration object of a project, written as the XML element "Project". The constructor
 * sets every path, ID and name setting to empty text, except the three define names, which get
 * fixed defaults. It creates empty lists, an empty ActivitySet, an empty TrophySetName and one
 * settings object for each platform field, so a new project has no null members. Flags start false
 * and numeric values start at 0, except NextAchievementId.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceConfig.Model
{
	[Serializable]
	[XmlRoot("Project")]
	public class Project
	{
		public Project()
		{
			MinimumVersion = 0;
			EditorPath = "";
			Path = "";
			ShortTitle = "";
			Branch = "";
			TitleName = "";
			DisplayName = "";
			IconPath = "";
			SinglePlayerGoalsPath = "";
			MultiplayerGoalsPath = "";
			RichPresenceEnumsScriptPath = "";
			RichPresenceScriptPath = "";
			RichPresenceTextPath = "";
			RichPresenceUtilPath = "";
			RichPresenceSrcEnumsPath = "";
			RichPresenceCSharpPath = "";
			ActivityCSharpPath = "";
			ActivityUtilPath = "";
			CSharpScriptNamespace = "";
			AchievementsConfigPath = "";
			XboxOneTitleId = "";
			XboxOneServiceConfigurationId = "";
			XboxOneStringsPath = "";
			XboxSxTitleId = "";
			XboxSxServiceConfigurationId = "";
			XboxSxPartnerCenterFolder = "";
			XboxSxPartnerCenterSourceZip = "";
			PS4TrophyIconPath = "";
			PS4PreSubTrophyPath = "";
			PS4TrophyPath = "";
			PS4TrophyMasterPath = "";
			PS4CommunicationsId = "";
			PS4ServiceLabel = "";
			PS4TrophyVersion = "";
			// Trophy policy starts as LargeScope and the trophy mode as 0.
			PS4TrophyPolicy = ServiceConfig.eTrophyPolicy.LargeScope;
			PS4TrophyMode = 0;
			// Empty key with no localizations until the trophy set is named.
			TrophySetName = new GameConfigString();
			PS4DefaultTitleId = "";
			PS4AmericanTitleId = "";
			PS4EuropeanTitleId = "";
			PS4JapaneseTitleId = "";
			GGPGamerStatsPath = "";
			SteamLocalizationPath = "";
			SteamMapLocalizationById = false;
			SteamLockedIconPath = "";
			EpicZip = "";
			DataRoot = "";
			HubPageId = "";
			HubQaPageId = "";
			HubExportImages = false;
			BuildRoot = "";
			// Platform objects are created even though SupportedPlatforms starts empty; the two
			// are kept separately.
			GoogleGames = new PlatformGoogleGames();
			PS4 = new PlatformPS4();
			PS5 = new PlatformPS5();
			PC = new PlatformPC();
			SocialClub = new PlatformSocialClub();
			XboxOne = new PlatformXboxOne();
			XSX = new PlatformXboxSeriesX();
			SupportedLanguages = new List<Language>();
			AchievementGroups = new List<AchievementGroup>();
			Achievements = new List<Achievement>();
			NextAchievementId = 1;

			RichPresenceSets = new List<RichPresenceSet>();
			ActivitySet = new ActivitySet();
			RichPresenceStrings = new List<RichPresenceString>();
			HeroStats = new List<GameConfigString>();
			SupportedPlatforms = new List<ePlatform>();
			PreSubmission = false;
			HashIds = false;
			// These three are the only string settings that start non-empty; the constructor sets
			// them to the values shown.
			RageDeclareSubchannelDefine = "RAGE_DECALRE_SUBCHANNEL_FINAL";
			RageDefineSubchannelDefine = "RAGE_DEFINE_SUBCHANNEL_FINAL";
			OutputDefine = "LORVIVIO_OUTPUT";
		}

		/// <summary>
		/// Static, so XML serialization of a project does not write it, unlike MinimumVersion,
		/// which is stored per project and starts at 0.
		/// </summary>
		public static int CURRENT_VERSION = 13;
		public int MinimumVersion { get; set; }

		public string EditorPath = "";

		public string Path { get; set; }
		public string ShortTitle { get; set; }
		public string Branch { get; set; }
		public string TitleName { get; set; }
		public string DisplayName { get; set; }
		public string IconPath { get; set; }

		public string SinglePlayerGoalsPath { get; set; }
		public string MultiplayerGoalsPath { get; set; }

		public string RichPresenceEnumsScriptPath { get; set; }
		public string RichPresenceScriptPath { get; set; }
		public string RichPresenceTextPath { get; set; }
		public string RichPresenceUtilPath { get; set; }
		public string RichPresenceSrcEnumsPath { get; set; }
		public string RichPresenceCSharpPath { get; set; }

		public string ActivityCSharpPath { get; set; }
		public string ActivityUtilPath { get; set; }

		public string CSharpScriptNamespace { get; set; }

		public string AchievementsConfigPath { get; set; }

		public string XboxOneTitleId { get; set; }
		public string XboxOneServiceConfigurationId { get; set; }
		public string XboxOneStringsPath { get; set; }

		public string XboxSxTitleId { get; set; }
		public string XboxSxServiceConfigurationId { get; set; }
		public string XboxSxPartnerCenterFolder { get; set; }
		public string XboxSxPartnerCenterSourceZip { get; set; }

		public string PS4TrophyIconPath { get; set; }
		public string PS4PreSubTrophyPath { get; set; }
		public string PS4TrophyPath { get; set; }
		public string PS4TrophyMasterPath { get; set; }
		public string PS4CommunicationsId { get; set; }
		public string PS4ServiceLabel { get; set; }
		public string PS4TrophyVersion { get; set; }
		public eTrophyPolicy PS4TrophyPolicy { get; set; }
		public int PS4TrophyMode { get; set; }
		public GameConfigString TrophySetName { get; set; }

		public string PS4DefaultTitleId { get; set; }
		public string PS4AmericanTitleId { get; set; }
		public string PS4EuropeanTitleId { get; set; }
		public string PS4JapaneseTitleId { get; set; }

		public string GGPGamerStatsPath { get; set; }

		public string SteamLocalizationPath { get; set; }
		public bool SteamMapLocalizationById { get; set; }
		public string SteamLockedIconPath { get; set; }

		public string EpicZip { get; set; }

		public string DataRoot { get; set; }

		public string HubPageId { get; set; }
		public string HubQaPageId { get; set; }
		public bool HubExportImages { get; set; }

		public string BuildRoot { get; set; }

		/// <summary>
		/// Public fields rather than properties, unlike most settings here; the constructor assigns
		/// each one.
		/// </summary>
		public PlatformGoogleGames GoogleGames;
		public PlatformPS4 PS4;
		public PlatformPS5 PS5;
		public PlatformPC PC;
		public PlatformSocialClub SocialClub;
		public PlatformXboxOne XboxOne;
		public PlatformXboxSeriesX XSX;

		/// <summary>
		/// GameConfigString.RemoveLanguage matches localization entries against a Language's Code.
		/// </summary>
		public List<Language> SupportedLanguages { get; set; }

		public List<AchievementGroup> AchievementGroups { get; set; }
		public List<Achievement> Achievements { get; set; }

		/// <summary>
		/// A short, so it holds at most 32767; the constructor starts it at 1.
		/// </summary>
		public short NextAchievementId { get; set; }

		public List<RichPresenceSet> RichPresenceSets { get; set; }
		/// <summary>
		/// Holds all activity data; a new project gets an empty set.
		/// </summary>
		public ActivitySet ActivitySet { get; set; }
		public List<RichPresenceString> RichPresenceStrings { get; set; }
		public List<GameConfigString> HeroStats { get; set; }

		public List<ePlatform> SupportedPlatforms { get; set; }
		public bool PreSubmission { get; set; }

		public bool HashIds { get; set; }

		public string RageDeclareSubchannelDefine { get; set; }
		public string RageDefineSubchannelDefine { get; set; }
		public string OutputDefine { get; set; }
	}
}
