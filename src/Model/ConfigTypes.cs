/*
 * Serializable data holders for rich presence sets, rich presence strings and per-user tool
 * settings. The copy constructors build new lists rather than sharing the source's lists, so
 * adding or removing entries on a copy leaves the original unchanged. Each RichPresenceSet member
 * is re-created through GameConfigString's own copy constructor. UserConfig carries export choices
 * and hub credentials, with defaults set in its constructor.
 */
using System;
using System.Collections.Generic;

namespace ServiceConfig.Model
{
    [Serializable]
    public class RichPresenceSet
    {
        public String SetName;
        public String SetDescription;
        public List<GameConfigString> Members;

        public RichPresenceSet()
        {
            SetName = String.Empty;
            SetDescription = String.Empty;
            Members = new List<GameConfigString>();
        }

        public RichPresenceSet(RichPresenceSet other)
        {
            SetName = other.SetName;
            SetDescription = other.SetDescription;
            Members = new List<GameConfigString>();
            // Each member goes through GameConfigString's copy constructor into a fresh list, so
            // adding or removing members on this copy does not change other.Members.
            other.Members.ForEach(item => Members.Add(new GameConfigString(item)));
        }


        /// <summary>
        /// Duplicate keys are rejected silently: if a member with the same Key already exists, the
        /// new one is dropped and the existing entry is not replaced.
        /// </summary>
        public void AddMember(GameConfigString member)
        {
            if(Members.Find(a => a.Key == member.Key) == null)
            {
                Members.Add(member);
            }
        }
    }

    [Serializable]
    public class RichPresenceString
    {
        public String StringName;
        public GameConfigString PresenceString;
        public List<String> Tokens;

        public RichPresenceString()
        {
            StringName = String.Empty;
            PresenceString = new GameConfigString();
            Tokens = new List<String>();
        }

        public RichPresenceString(RichPresenceString other)
        {
            this.StringName = other.StringName;
            this.PresenceString = new GameConfigString(other.PresenceString);
            this.Tokens = new List<String>();
            // String.Copy makes a new string instance for each token, giving this copy its own
            // token list.
            other.Tokens.ForEach(item => this.Tokens.Add(String.Copy(item)));
        }
    }

    [Serializable]
    public class UserConfig
    {
        public List<String> RecentProjects { get; set; }
        public List<String> KnownBranches { get; set; }
        public List<ePlatform> ExportPlatforms { get; set; }
        public String LastFileOpenLocation { get; set; }

        public bool ExportAchievements { get; set; }
        public bool ExportPresence { get; set; }
        public bool ExportHub { get; set; }
        public string HubUsername { get; set; }
        public string HubPassword { get; set; }

        /// <summary>
        /// By default achievements and presence are exported, hub export is off, and no platforms
        /// are selected. Hub credentials start empty rather than null.
        /// </summary>
        public UserConfig()
        {
            RecentProjects = new List<String>();
            KnownBranches = new List<String>();
            ExportPlatforms = new List<ePlatform>();
            LastFileOpenLocation = "";
            ExportAchievements = true;
            ExportPresence = true;
            ExportHub = false;
            HubUsername = String.Empty;
            HubPassword = String.Empty;
        }
    }
}
