/*
 * Data model for PS5 trophy and activity definitions, written out as JSON with Newtonsoft.Json,
 * where Order attributes fix key order and ShouldSerialize methods drop fields per instance.
 * PS5RootDefinition wraps a PS5Entities object that holds arrays of trophy sets, groups, trophies,
 * activities and UDS items. Objects point at each other through PS5Links, whose link wrappers
 * place the target under an "object" key. PS5LocString turns the tool's locale codes into output
 * locale keys, filling locales that have no translation from the English text. Static fields such
 * as SerializeAllLanguages and the object-id formats act as process-wide switches, so they must be
 * set before serializing. The PS5UBPAsset types describe a separate asset listing keyed by entity
 * subtype.
 */
using System;
using System.Collections.Generic;

namespace ServiceConfig.Model
{
    /// <summary>
    /// Holds one string per output locale. Each PropertyName gives the hyphenated JSON key, which
    /// for esMX, zhHans and zhHant differs from the field name. Only 13 of the 30 locales can be
    /// written directly through Set; the other 17 only ever receive copies of the English text.
    /// </summary>
    public class PS5LocString
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "ar-AE")]
        public string arAE;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "cs-CZ")]
        public string csCZ;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3, PropertyName = "da-DK")]
        public string daDK;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4, PropertyName = "de-DE")]
        public string deDE;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5, PropertyName = "el-GR")]
        public string elGR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6, PropertyName = "en-GB")]
        public string enGB;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 7, PropertyName = "en-US")]
        public string enUS;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 8, PropertyName = "es-ES")]
        public string esES;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 9, PropertyName = "fi-FI")]
        public string fiFI;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 10, PropertyName = "fr-CA")]
        public string frCA;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 11, PropertyName = "fr-FR")]
        public string frFR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 12, PropertyName = "hu-HU")]
        public string huHU;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 13, PropertyName = "id-ID")]
        public string idID;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 14, PropertyName = "it-IT")]
        public string itIT;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 15, PropertyName = "ja-JP")]
        public string jaJP;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 16, PropertyName = "ko-KR")]
        public string koKR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 17, PropertyName = "nl-NL")]
        public string nlNL;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 18, PropertyName = "no-NO")]
        public string noNO;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 19, PropertyName = "pl-PL")]
        public string plPL;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 20, PropertyName = "pt-BR")]
        public string ptBR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 21, PropertyName = "pt-PT")]
        public string ptPT;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 22, PropertyName = "ro-RO")]
        public string roRO;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 23, PropertyName = "ru-RU")]
        public string ruRU;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 24, PropertyName = "sv-SE")]
        public string svSE;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 25, PropertyName = "th-TH")]
        public string thTH;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 26, PropertyName = "tr-TR")]
        public string trTR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 27, PropertyName = "vi-VN")]
        public string viVN;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 28, PropertyName = "es-419")]
        public string esMX; // es-419
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 29, PropertyName = "zh-Hans")]
        public string zhHans; // zh-Hans
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 30, PropertyName = "zh-Hant")]
        public string zhHant; // zh-Hant

        // Only serialize the ones we have content for
        public bool ShouldSerializearAE() { return SerializeAllLanguages; }
        /// <summary>
        /// Together with arAE above, these guards cover exactly the 17 locales that
        /// SetOtherToEnglish fills, so those English copies are emitted only when
        /// SerializeAllLanguages is true. The 13 locales that Set can write have no guard.
        /// </summary>
        public bool ShouldSerializecsCZ() { return SerializeAllLanguages; }
        public bool ShouldSerializedaDK() { return SerializeAllLanguages; }
        public bool ShouldSerializeelGR() { return SerializeAllLanguages; }
        public bool ShouldSerializeenGB() { return SerializeAllLanguages; }
        public bool ShouldSerializefiFI() { return SerializeAllLanguages; }
        public bool ShouldSerializefrCA() { return SerializeAllLanguages; }
        public bool ShouldSerializehuHU() { return SerializeAllLanguages; }
        public bool ShouldSerializeidID() { return SerializeAllLanguages; }
        public bool ShouldSerializenlNL() { return SerializeAllLanguages; }
        public bool ShouldSerializenoNO() { return SerializeAllLanguages; }
        public bool ShouldSerializeptPT() { return SerializeAllLanguages; }
        public bool ShouldSerializeroRO() { return SerializeAllLanguages; }
        public bool ShouldSerializesvSE() { return SerializeAllLanguages; }
        public bool ShouldSerializethTH() { return SerializeAllLanguages; }
        public bool ShouldSerializetrTR() { return SerializeAllLanguages; }
        public bool ShouldSerializeviVN() { return SerializeAllLanguages; }

        // Internal Member
        public bool ShouldSerializeSerializeAllLanguages() { return false; }

        /// <summary>
        /// Because this is static, a single setting applies to every PS5LocString in the process,
        /// and it is read while each object is serialized.
        /// </summary>
        static public bool SerializeAllLanguages = false;

        public PS5LocString()
        {
        }

        /// <summary>
        /// Unrecognised locales are dropped by Set. The order of entries does not matter, because
        /// en-US only writes the 17 fallback fields, and Set never writes those directly for any
        /// other locale.
        /// </summary>
        public PS5LocString(GameConfigString val)
        {
            foreach (LocalizationString i in val.Localizations)
            {
                Set(i);
            }
        }

        /// <summary>
        /// Only enUS and the 17 fallback locales are filled. The 12 other directly mapped locales,
        /// such as deDE or jaJP, stay null.
        /// </summary>
        public PS5LocString(String english)
        {
            enUS = english;
            SetOtherToEnglish(english);
        }

        public void Set(LocalizationString str)
        {
            Set(str.Text, str.Locale);
        }

        /// <summary>
        /// Null or empty text returns early, so an existing value is kept instead of being cleared.
        /// The tool codes es-MX, zh-CN and zh-CHT map to the fields that serialize as es-419,
        /// zh-Hans and zh-Hant, and any other unlisted locale is ignored. For example, Set("Hello",
        /// "en-US") sets enUS and all 17 fallbacks, while Set("Bonjour", "fr-FR") sets only frFR.
        /// </summary>
        public void Set(String text, String locale)
        {
            if (String.IsNullOrEmpty(text))
                return;

            if (locale == "de-DE") deDE = text;
            else if (locale == "en-US") { enUS = text; SetOtherToEnglish(text); }
            else if (locale == "es-ES") esES = text;
            else if (locale == "fr-FR") frFR = text;
            else if (locale == "it-IT") itIT = text;
            else if (locale == "ja-JP") jaJP = text;
            else if (locale == "ko-KR") koKR = text;
            else if (locale == "pl-PL") plPL = text;
            else if (locale == "pt-BR") ptBR = text;
            else if (locale == "ru-RU") ruRU = text;
            else if (locale == "es-MX") esMX = text;
            else if (locale == "zh-CN") zhHans = text;
            else if (locale == "zh-CHT") zhHant = text;
        }

        /// <summary>
        /// Copies the current enUS value, not the text argument, so enUS has to be assigned before
        /// this is called, as both callers here do.
        /// </summary>
        public void SetOtherToEnglish(String text)
        {
            arAE = enUS;
            csCZ = enUS;
            daDK = enUS;
            elGR = enUS;
            enGB = enUS;
            fiFI = enUS;
            frCA = enUS;
            huHU = enUS;
            idID = enUS;
            nlNL = enUS;
            noNO = enUS;
            ptPT = enUS;
            roRO = enUS;
            svSE = enUS;
            thTH = enUS;
            trTR = enUS;
            viVN = enUS;
        }

        /// <summary>
        /// Uses the same 13-locale mapping as Set, so the fallback locales cannot be read back. An
        /// empty or unknown locale returns "", while a known locale that was never set returns
        /// null.
        /// </summary>
        public String Get(String locale)
        {
            if (String.IsNullOrEmpty(locale))
                return "";

            if (locale == "de-DE") return deDE;
            else if (locale == "en-US") return enUS;
            else if (locale == "es-ES") return esES;
            else if (locale == "fr-FR") return frFR;
            else if (locale == "it-IT") return itIT;
            else if (locale == "ja-JP") return jaJP;
            else if (locale == "ko-KR") return koKR;
            else if (locale == "pl-PL") return plPL;
            else if (locale == "pt-BR") return ptBR;
            else if (locale == "ru-RU") return ruRU;
            else if (locale == "es-MX") return esMX;
            else if (locale == "zh-CN") return zhHans;
            else if (locale == "zh-CHT") return zhHant;

            return "";
        }

        /// <summary>
        /// Writes an entry for every language in the list, even when Get returns null or "". Any
        /// existing value for that code in result is therefore overwritten.
        /// </summary>
        public void ToGameConfigString(GameConfigString result,
                    List<Language> languages)
        {
            foreach (Language language in languages)
            {
                String val = Get(language.Code);
                result[language.Code] = val;
            }
        }

        /// <summary>
        /// Unlike the overload above, it skips null or empty values, so the new GameConfigString
        /// has entries only for languages that actually have text.
        /// </summary>
        public GameConfigString ToGameConfigString(List<Language> languages)
        {
            GameConfigString result = new GameConfigString();

            foreach (Language language in languages)
            {
                String val = Get(language.Code);
                if (!String.IsNullOrEmpty(val))
                {
                    result[language.Code] = val;
                }
            }

            return result;
        }
    }

    #region Localized Image Definition
    /// <summary>
    /// type holds an image size as a "width x height" string taken from the constants below.
    /// Several entity kinds share the same size string.
    /// </summary>
    public class PS5Image
    {
        public PS5Image()
        {
        }

        public PS5Image(String type, String url)
        {
            this.type = type;
            this.url = url;
        }

        public static readonly String TrophyType         = "512x512";
        public static readonly String RewardType         = "512x512";
        public static readonly String ActorType          = "512x512";
        public static readonly String MechanicType       = "512x512";
        public static readonly String ZoneType           = "864x1040";
        public static readonly String ZoneMapType        = "3840x2160";
        public static readonly String ActivityCardType   = "864x1040";
        public static readonly String ActivityLargeType  = "3840x2160";

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String type;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public String url;
    }

    /// <summary>
    /// Only the en-US image is set by the constructor, and all other locales stay null.
    /// </summary>
    public class PS5LocImage
    {
        public PS5LocImage(String type, String url)
        {
            enUS = new PS5Image(type, url);
        }

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "de-DE")]
        public PS5Image deDE;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "en-US")]
        public PS5Image enUS;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3, PropertyName = "es-ES")]
        public PS5Image esES;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4, PropertyName = "fr-FR")]
        public PS5Image frFR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5, PropertyName = "it-IT")]
        public PS5Image itIT;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6, PropertyName = "ja-JP")]
        public PS5Image jaJP;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 7, PropertyName = "ko-KR")]
        public PS5Image koKR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 8, PropertyName = "pl-PL")]
        public PS5Image plPL;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 9, PropertyName = "pt-BR")]
        public PS5Image ptBR;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 10, PropertyName = "ru-RU")]
        public PS5Image ruRU;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 11, PropertyName = "es-419")]
        public PS5Image esMX; // es-419
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 12, PropertyName = "zh-Hans")]
        public PS5Image zhHans; // zh-Hans
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 13, PropertyName = "zh-Hant")]
        public PS5Image zhHant; // zh-Hant
    }
    #endregion

    #region TrophySet Definitions
    /// <summary>
    /// The defaults give schema version "0.90", English as the default language and a one-element
    /// platform list.
    /// </summary>
    public class PS5TrophySetMetadata
    {
        public String trophySchemaVersion = "0.90";
        public String defaultLanguage = "en-US";
        public String trophyDefRevision;
        public String trophySetVersion;
        public PS5LocString name = new PS5LocString();
        public String[] platform = {"PS5"};
        public PS5LocImage[] images;
    }

    public class PS5TrophySet
    {
        public static readonly String TrophySetObjectId = "_trophySet";

        public PS5TrophySet()
        {
        }

        /// <summary>
        /// This is a shallow copy: metadata and links are shared with other, so changing one
        /// changes the other.
        /// </summary>
        public PS5TrophySet(PS5TrophySet other)
        {
            objectId = other.objectId;
            metadata = other.metadata;
            links = other.links;
        }

        /// <summary>
        /// Every trophy set uses the fixed id "_trophySet" unless it is overwritten.
        /// </summary>
        public String objectId = TrophySetObjectId;
        public PS5TrophySetMetadata metadata = new PS5TrophySetMetadata();
        public PS5Links links;
    }
    #endregion

    #region TrophyGroup Definitions
    public class PS5TrophyGroupMetadata
    {
        public String trophyGroupId;
        public String sortKey;
        public PS5LocString name;
        public PS5LocImage[] images;
        public bool isBaseGameGroup = false;
    }

    public class PS5TrophyGroup
    {
        public static readonly String BaseGameGroupObjectId = "_baseGameGroup";
        public static readonly String ObjectIdFormatLong = "trpgrp{0:D4}";
        public static readonly String ObjectIdFormatShort = "{0:D4}";
        /// <summary>
        /// Static and mutable, so changing it switches the id format for all groups at once. With
        /// index 3, the long form gives "trpgrp0003" and the short form gives "0003". D4 pads to at
        /// least four digits, so 12345 becomes "trpgrp12345". The base-game group uses the fixed
        /// BaseGameGroupObjectId instead.
        /// </summary>
        public static String ObjectIdFormat = ObjectIdFormatLong;

        public String objectId;
        public PS5TrophyGroupMetadata metadata = new PS5TrophyGroupMetadata();
        public PS5Links links;
    }
    #endregion

    #region Trophy Definitions
    public class PS5TrophyReward
    {
        public PS5LocString name;
        public PS5Image[] images;
    }

    public class PS5TrophyUnlockCondition
    {
        /// <summary>
        /// For example, index 7 formats as "_autoGenTrophy_0007".
        /// </summary>
        public static readonly String AutogenTrophyStatFormat = "_autoGenTrophy_{0:D4}";

        public String udsStatName;
        public String targetValue;
        public bool isProgressive;
        public String comparator = "ge";

        public PS5TrophyUnlockCondition()
        {
        }

        /// <summary>
        /// targetValue is the limit as text, with values below 1 clamped to "1": a limit of 0 gives
        /// "1" and 10 gives "10". The condition is progressive only when the limit is above 1.
        /// udsStatName is left null, and comparator keeps its default of "ge".
        /// </summary>
        public PS5TrophyUnlockCondition(int index, int unlockLimit)
        {
            targetValue = String.Format("{0}", unlockLimit > 0 ? unlockLimit : 1);
            isProgressive = unlockLimit > 1;
        }
    }

    public class PS5TrophyMetadata
    {
        public String trophyId;
        public String sortKey;
        public bool hidden = false;
        public PS5LocString name;
        public PS5LocString description;
        public String grade;
        public PS5Image[] images;
        public bool hasReward;
        public PS5TrophyReward reward;
        public PS5TrophyUnlockCondition unlockCondition;
        public String trophyGroupObjectId;
        public String platinumTrophyObjectId;

        /// <summary>
        /// Any enum value not listed here becomes "?".
        /// </summary>
        static public String GradeToString(eTrophyGrade grade)
        {
            switch (grade)
            {
            case eTrophyGrade.Platinum: return "platinum";
            case eTrophyGrade.Gold: return "gold";
            case eTrophyGrade.Silver: return "silver";
            case eTrophyGrade.Bronze: return "bronze";
            }

            return "?";
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, and anything unmatched becomes Bronze. So
        /// "Gold", "?" or null all map to Bronze, and an unknown grade passed through GradeToString
        /// comes back as Bronze.
        /// </summary>
        static public eTrophyGrade StringToGrade(String grade)
        {
            if (grade == "platinum") return eTrophyGrade.Platinum;
            if (grade == "gold") return eTrophyGrade.Gold;
            if (grade == "silver") return eTrophyGrade.Silver;
            return eTrophyGrade.Bronze;
        }
    }


    /// <summary>
    /// Each link class wraps a referenced object under the JSON key "object". The ones with a
    /// position field also carry the item's index in the list.
    /// </summary>
    public class PS5TrophyGroupLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int position;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "object")]
        public PS5TrophyGroup item;
    }

    public class PS5ParentTrophyGroupLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "object")]
        public PS5TrophyGroup item;
    }

    public class PS5TrophySetLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "object")]
        public PS5TrophySet item;
    }

    public class PS5TrophiesLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int position;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "object")]
        public PS5Trophy item;
    }

    public class PS5ActivityTaskLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int position;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "object")]
        public PS5UdsActivity item;
    }

    public class PS5ActivitySubCategoryLink
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "object")]
        public PS5ActivitySubCategory item;
    }

    /// <summary>
    /// Each array holds one kind of relationship. Fields that are not used for a given object stay
    /// null.
    /// </summary>
    public class PS5Links
    {
        public PS5TrophySetLink[] trophySet;
        public PS5TrophiesLink[] trophies;
        public PS5TrophyGroupLink[] trophyGroups;
        public PS5ParentTrophyGroupLink[] parentTrophyGroup;
        public PS5ActivityTaskLink[] tasks;
        public PS5ActivityTaskLink[] subTasks;
        public PS5ActivitySubCategoryLink[] subCategory;
    }

    public class PS5Trophy
    {
        public static readonly String TrophyObjectIdFormatLong = "trp{0:D4}";
        public static readonly String TrophyObjectIdFormatShort = "{0:D4}";
        public static readonly String TrophyNumberFormat = "{0:D4}";
        /// <summary>
        /// Static and mutable like the group format: index 12 gives "trp0012" in the long form or
        /// "0012" in the short form.
        /// </summary>
        public static String TrophyObjectIdFormat = TrophyObjectIdFormatLong;

        public PS5Trophy()
        {
        }

        /// <summary>
        /// Shallow copy, like the trophy-set one: metadata and links are shared with other.
        /// </summary>
        public PS5Trophy(PS5Trophy other)
        {
            objectId = other.objectId;
            metadata = other.metadata;
            links = other.links;
        }

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String objectId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public PS5TrophyMetadata metadata = new PS5TrophyMetadata();
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public PS5Links links;
    }
    #endregion

    #region Activity Definitions
    public class PS5UdsEmpty
    {
    }

    public class PS5UdsMap
    {
        public PS5Image[] images;
    }

    public class PS5UdsItemMetadata
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public bool hidden = false;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public PS5LocString name;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public PS5UdsMap map;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public PS5Image[] images;
    }

    public class PS5UdsItem
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String objectId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public PS5UdsItemMetadata metadata;
    }

    public class PS5ActivitySubCategory
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String objectId;
    }

    /// <summary>
    /// One class serves activities, tasks and subtasks, and type decides which fields are written.
    /// </summary>
    public class PS5UdsActivityMetadata
    {
        static public readonly String ActivityTypeTask = "task";
        static public readonly String ActivityTypeSubTask = "subTask";
        static public readonly String ActivityTypeActivity = "activity";

        static public readonly String CategoryProgressive = "progress";
        static public readonly String CategoryCompetitive = "competitive";
        static public readonly String CategoryOpenEnded = "openEnded";

        public String category;
        public String type;
        public PS5LocString name;
        public PS5LocString description;
        public bool availableByDefault = false;
        public bool hidden = false;
        public bool isRequiredForCompletion;
        public bool isOnlineMultiplay = false;
        public bool isTeamActivity = false;
        public String availableFrom;
        public String availableUntil;
        public int numberOfPlayers = 0;
        public int numberOfTotalPlayers = 0;
        public PS5Image[] images;

        static public readonly int MinAvailableYear = 2020;
        /// <summary>
        /// For a task, only type, hidden, name and isRequiredForCompletion are written. For a
        /// subtask, only type and hidden are written. For an activity, isRequiredForCompletion is
        /// dropped when the category is openEnded, isTeamActivity appears only when competitive,
        /// supportedPlatforms only when online multiplayer, and player counts only when above zero.
        /// </summary>
        public bool ShouldSerializecategory() { return IsActivity(); }
        public bool ShouldSerializename() { return IsActivity() || IsTask(); }
        public bool ShouldSerializedescription() { return IsActivity(); }
        public bool ShouldSerializeavailableByDefault() { return IsActivity(); }
        public bool ShouldSerializesupportedPlatforms() { return IsActivity() && isOnlineMultiplay; }
        public bool ShouldSerializeisRequiredForCompletion() { return (IsActivity() && (category != CategoryOpenEnded)) || IsTask(); }
        public bool ShouldSerializeisOnlineMultiplay() { return IsActivity(); }
        public bool ShouldSerializeisTeamActivity() { return IsActivity() && (category == CategoryCompetitive); }
        public bool ShouldSerializeavailableFrom() { return IsActivity(); }
        public bool ShouldSerializeavailableUntil() { return IsActivity(); }
        public bool ShouldSerializenumberOfPlayers() { return IsActivity() && (numberOfPlayers > 0); }
        public bool ShouldSerializenumberOfTotalPlayers() { return IsActivity() && (numberOfTotalPlayers > 0); }
        public bool ShouldSerializeimages() { return IsActivity(); }

        public String[] supportedPlatforms = {"PS5"};

        public PS5UdsActivityMetadata()
        {
        }

        /// <summary>
        /// Only type and hidden are set, which matches the two fields a subtask serializes.
        /// </summary>
        public PS5UdsActivityMetadata(ActivitySubTask data)
        {
            type = ActivityTypeSubTask;
            hidden = data.Hidden;
        }

        public PS5UdsActivityMetadata(ActivityTask data)
        {
            type = ActivityTypeTask;
            hidden = data.Hidden;
            isRequiredForCompletion = data.Required;
        }

        /// <summary>
        /// The enum category becomes its output string through GetCategory. name, description,
        /// images and the availability dates are left null here.
        /// </summary>
        public PS5UdsActivityMetadata(Activity data)
        {
            type = ActivityTypeActivity;
            category = GetCategory(data.Category);
            availableByDefault = data.AvailableByDefault;
            hidden = data.Hidden;
            isRequiredForCompletion = data.IsRequiredForCompletion;
            isOnlineMultiplay = data.IsOnlineMultiplayer;
            isTeamActivity = data.IsTeamActivity;
            numberOfPlayers = data.NumberOfPlayers;
            numberOfTotalPlayers = data.NumberOfTotalPlayers;
        }

        public bool IsActivity() { return (type == ActivityTypeActivity);}
        public bool IsTask() { return (type == ActivityTypeTask); }
        public bool IsSubtask() { return (type == ActivityTypeSubTask); }

        /// <summary>
        /// Enum values not listed here become "undefined".
        /// </summary>
        static public String GetCategory(eActivityCategory category)
        {
            switch (category)
            {
            case eActivityCategory.Progressive: return CategoryProgressive;
            case eActivityCategory.Competitive: return CategoryCompetitive;
            case eActivityCategory.OpenEnded: return CategoryOpenEnded;
            }
            return "undefined";
        }

        /// <summary>
        /// Any unlisted string throws, including "undefined", so converting an unknown enum value
        /// to text and back fails rather than round-tripping.
        /// </summary>
        static public eActivityCategory GetCategory(String category)
        {
            if (category == CategoryProgressive) return eActivityCategory.Progressive;
            if (category == CategoryCompetitive) return eActivityCategory.Competitive;
            if (category == CategoryOpenEnded) return eActivityCategory.OpenEnded;
            throw new Exception("Unknown Category " + category);
        }
    }

    public class PS5UdsActivity
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public string objectId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public PS5UdsActivityMetadata metadata;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public PS5Links links;

        /// <summary>
        /// Links are left out for subtasks, and also whenever metadata is null.
        /// </summary>
        public bool ShouldSerializelinks() 
        {
            return (metadata != null) && (metadata.type != PS5UdsActivityMetadata.ActivityTypeSubTask);
        }
    }
    #endregion

    public class PS5Entities
    {
        public PS5Entities()
        {
        }

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public PS5TrophySet[] trophySet;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public PS5TrophyGroup[] trophyGroups;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public PS5Trophy[] trophies;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5)]
        public PS5UdsActivity[] activities;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5)]
        public PS5UdsItem[] mechanics;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6)]
        public PS5UdsItem[] zones;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 7)]
        public PS5UdsItem[] actors;

        /// <summary>
        /// The three UDS item arrays are left out when they are null or empty. The trophy and
        /// activity arrays have no such check.
        /// </summary>
        public bool ShouldSerializemechanics() { return (mechanics != null) && (mechanics.Length > 0); }
        public bool ShouldSerializezones() { return (zones != null) && (zones.Length > 0); }
        public bool ShouldSerializeactors() { return (actors != null) && (actors.Length > 0); }
    }

    #region RootObject
    public class PS5RootDefinition
    {
        /// <summary>
        /// These statics are separate from the schemaVersion default below, so changing them does
        /// not change what a new root writes.
        /// </summary>
        public static String SiedevSchemaVersion = "3.0";
        public static String UBPSchemaVersion = "4.0";

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String schemaVersion = "4.0";
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public String contextType = "NPCommunicationId";
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public String contextId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public PS5Entities entities = new PS5Entities();
    }
    #endregion

    #region UBP Asset Output Definitions
    /// <summary>
    /// Entity subtype names for the asset listing. Keys such as "rewards.images" are single
    /// property names that contain a dot, not nested objects. Order 4 is left for the images field
    /// that each subclass declares.
    /// </summary>
    public class PS5UBPAssetBase
    {
        public static readonly String SubTypeActivity = "Activity";
        public static readonly String SubTypeActor = "Actor";
        public static readonly String SubTypeMechanic = "Mechanic";
        public static readonly String SubTypeZone = "Zone";
        public static readonly String SubTypeTrophySet = "TrophySet";
        public static readonly String SubTypeTrophyGroup = "TrophyGroup";
        public static readonly String SubTypeTrophy = "Trophy";

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String entityType = "PSNObject";
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public String entitySubtype;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public String entityId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 5, PropertyName = "rewards.images")]
        public PS5Image[] rewardsImages;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 6, PropertyName = "map.images")]
        public PS5Image[] mapImages;
    }

    public class PS5UBPAsset : PS5UBPAssetBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public PS5Image[] images;
    }

    public class PS5LocUBPAsset : PS5UBPAssetBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public PS5LocImage[] images;
    }

    /// <summary>
    /// Each element of entities can be either subclass, which lets an entry carry plain or
    /// localized images.
    /// </summary>
    public class PS5UBPAssetRootDefinition
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public String schemaVersion = "4.0";
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public String contextType = "NPCommunicationId";
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public String contextId;
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 4)]
        public PS5UBPAssetBase[] entities;
    }

    #endregion
}
