using System.Collections.Generic;
using ServiceConfig.Model;

namespace ServiceConfig
{
    /// <summary>
    /// Program-wide tables and state: the languages and platforms the program knows, the goals
    /// of the open project and the last folder a file dialog used.
    /// </summary>
    public static class Global
    {
        public const string ENGLISH = "en-US";

        /// <summary>
        /// Every language a project can support, English first.
        /// </summary>
        public static List<Language> LanguageMap = new List<Language>()
        {
            new Language("English", ENGLISH, "en", "", "en-US", "english"),
            new Language("French", "fr-FR", "fr", "", "fr-FR", "french"),
            new Language("German", "de-DE", "de", "", "de-DE", "german"),
            new Language("Italian", "it-IT", "it", "", "it-IT", "italian"),
            new Language("Japanese", "ja-JP", "ja", "", "ja-JP", "japanese"),
            new Language("Korean", "ko-KR", "ko", "", "ko-KR", "korean"),
            new Language("Mexican Spanish", "es-MX", "", "es-AR,es-CL,es-CO,es-US", "es-MX", "mexican"),
            new Language("Russian", "ru-RU", "ru", "", "ru-RU", "russian"),
            new Language("Polish", "pl-PL", "pl", "", "pl-PL", "polish"),
            new Language("Brazilian Portuguese", "pt-BR", "pt", "pt-PT", "pt-BR", "portuguese"),
            new Language("Simplified Chinese", "zh-CN", "zh", "zh-SG", "zh-CN", "chinesesimp"),
            new Language("Spanish", "es-ES", "es", "", "es-ES", "spanish"),
            new Language("Traditional Chinese", "zh-CHT", "", "zh-HK,zh-TW", "zh-TW", "chinese"),
        };

        /// <summary>
        /// Each language under its code, its short code and each of its alternative codes.
        /// </summary>
        public static Dictionary<string, Language> LanguageByCode = CreateLanguageByCode();

        static Dictionary<string, Language> CreateLanguageByCode()
        {
            Dictionary<string, Language> byCode = new Dictionary<string, Language>();
            foreach (Language language in LanguageMap)
            {
                byCode[language.Code] = language;
                if (!string.IsNullOrEmpty(language.ShortCode))
                {
                    byCode[language.ShortCode] = language;
                }
                foreach (string code in language.AltCode.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    byCode[code] = language;
                }
            }
            return byCode;
        }

        /// <summary>
        /// Short names are the suffix of a rich presence set member that exists on one platform
        /// only ("NAME!XB1"); IfDef is the define the generated code tests for that platform.
        /// </summary>
        static List<Platform> Platforms = new List<Platform>()
        {
            new Platform() { PlatformType = ePlatform.GoogleGames, Name = "Google Games", ShortName = "GGP", IfDef = "LORVIVIO_LINUX" },
            new Platform() { PlatformType = ePlatform.PS4, Name = "PlayStation 4", ShortName = "PS4", IfDef = "LORVIVIO_PS4" },
            new Platform() { PlatformType = ePlatform.PS5, Name = "PlayStation 5", ShortName = "PS5", IfDef = "LORVIVIO_PS5" },
            new Platform() { PlatformType = ePlatform.PC, Name = "PC", ShortName = "PC", IfDef = "LORVIVIO_PC" },
            new Platform() { PlatformType = ePlatform.SocialClub, Name = "Social Club", ShortName = "SC", IfDef = "LORVIVIO_PC" },
            new Platform() { PlatformType = ePlatform.Steam, Name = "Steam", ShortName = "STEAM", IfDef = "LORVIVIO_STEAM" },
            new Platform() { PlatformType = ePlatform.XboxOne, Name = "Xbox One", ShortName = "XB1", IfDef = "LORVIVIO_XDK" },
            new Platform() { PlatformType = ePlatform.XboxSeriesX, Name = "Xbox Series X", ShortName = "XSX", IfDef = "LORVIVIO_GDK" },
            new Platform() { PlatformType = ePlatform.Epic, Name = "Epic", ShortName = "EPIC", IfDef = "LORVIVIO_EPIC" },
        };

        public static Platform GetPlatformByShortName(string shortName)
        {
            return Platforms.Find(p => p.ShortName == shortName);
        }

        /// <summary>
        /// The goals of the open project, filled by GoalController.LoadGoals; N/A is always
        /// there.
        /// </summary>
        public static List<Goal> Goals = new List<Goal>() { Goal.NA };

        /// <summary>
        /// Where file dialogs open; kept in UserConfig.LastFileOpenLocation between runs.
        /// </summary>
        public static string FileOpenPath = "";

        /// <summary>
        /// True while the editors show the open project; they clear it while they fill their own
        /// controls, so those changes are not taken for edits.
        /// </summary>
        public static bool IsInGameConfigMode = false;
    }
}
