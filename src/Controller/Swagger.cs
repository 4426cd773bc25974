/*
 * Plain data types shaped for JSON serialization with Newtonsoft.Json. An achievement definition
 * holds an array of achievements, each with unlocked and locked details, and a gamer-stats
 * definition holds an array of stats with display details. The field names are the JSON keys as
 * they stand.
 */
using System;
using System.Net.Http;
using ServiceConfig.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
    class GgpAchievementDetails
    {
        public string name;
        public string description;

        public GgpAchievementDetails()
        {
            name = String.Empty;
            description = String.Empty;
        }
    }

    class GgpAchievement
    {
        /// <summary>
        /// Order puts achievement_id first and type second, then unlocked details, locked details
        /// and icon; the converter writes type as its enum name, not its number.
        /// </summary>
        [JsonProperty(Order = 2)]
        [JsonConverter( typeof(StringEnumConverter) )]
        public GgpAchievementType type;
        [JsonProperty(Order = 1)]
        public string achievement_id;
        [JsonProperty(Order = 3)]
        public GgpAchievementDetails unlocked_details;
        [JsonProperty(Order = 4)]
        public GgpAchievementDetails locked_details;
        [JsonProperty(Order = 5)]
        public string icon;

        /// <summary>
        /// These defaults make a new achievement serialize with empty strings and non-null details
        /// rather than nulls.
        /// </summary>
        public GgpAchievement()
        {
            type = GgpAchievementType.INCREMENTAL;
            achievement_id = String.Empty;
            locked_details = new GgpAchievementDetails();
            unlocked_details = new GgpAchievementDetails();
            icon = String.Empty;
        }
    }

    class GgpAchievementDefinition
    {
        public GgpAchievement[] achievements;

        /// <summary>
        /// The array only gets its size here, and every slot starts as null until the caller fills
        /// it.
        /// </summary>
        public GgpAchievementDefinition(int count)
        {
            achievements = new GgpAchievement[count];
        }
    }

    class GgpGamerStatDisplayDetails
    {
        public string display_name;
        public string display_format;
        public GgpGamerStatDisplayOrder display_order;

        public GgpGamerStatDisplayDetails()
        {
        }
    }

    class GgpGamerStat
    {
        public string gamer_stat_id;
        public string data_type;
        public string visibility;
        public GgpGamerStatDisplayDetails display_details;

        public GgpGamerStat()
        {
        }
    }

    class GgpGamerStatsDefinition
    {
        public GgpGamerStat[] gamerstats;

        public GgpGamerStatsDefinition(int count)
        {
            gamerstats = new GgpGamerStat[count];
        }
    }
}
