/*
 * Generates the Xbox Partner Center configuration package for a Project.
 * XboxPartnerCenterWriter.Execute checks the source zip. It then writes achievement, rich
 * presence, presence set, user stats and localization XML into XboxSxPartnerCenterFolder, reading
 * the matching entries of the source zip so that icon ids, stat rule ids and hand-made strings
 * already stored there carry over. Each export goes through Serialize, which wraps the write in P4
 * calls on one changelist string. Execute copies each result into a temporary folder and zips that
 * folder into xbox.zip. The file also holds EndianBinaryWriter, a BinaryWriter whose numeric
 * overloads reverse byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ServiceConfig.Model;
using System.IO;
using ServiceConfig.View;
using System.IO.Compression;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// All members are static. Execute is the entry point, and the Export methods expect the
    /// archive and changelist it prepares.
    /// </summary>
    class XboxPartnerCenterWriter : Project2c
    {
        /// <summary>
        /// These names are used three ways: as entry names inside the source zip, as file names in
        /// XboxSxPartnerCenterFolder, and as file names in the temporary folder that becomes the
        /// output zip.
        /// </summary>
        public static readonly string AchievementFileName = "achievements2017.xml";
        public static readonly string LocalizationsFileName = "localization.xml";
        public static readonly string PresenceFileName = "presence.xml";
        public static readonly string PresenceSetsFileName = "sets.xml";
        public static readonly string StatsFileName = "userstats2013.xml";

        /// <summary>
        /// The output zip and the temporary folder are both placed under XboxSxPartnerCenterFolder,
        /// and the folder is zipped whole, so anything left in it ends up in xbox.zip.
        /// </summary>
        public static readonly string DestZipFileName = "xbox.zip";
        public static readonly string TempFolderName = @"tempzip\";

        /// <summary>
        /// Returns Failed at once, reporting through the TaskControl, when the folder or zip
        /// setting is empty, when the zip is missing, or when the zip is stale. Otherwise it
        /// returns the results of the exports merged by TaskControl.WorstResult, or Failed if any
        /// step throws.
        /// </summary>
        public static eTaskResult Execute(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
        {
            eTaskResult result = eTaskResult.Success;

            if (string.IsNullOrEmpty(project.XboxSxPartnerCenterFolder))
            {
                c.AddError("Xbox Partner Center Folder is not set, not exporting for Partner Center.");
                return eTaskResult.Failed;
            }
            if (string.IsNullOrEmpty(project.XboxSxPartnerCenterSourceZip))
            {
                c.AddError("Xbox Partner Center Zip is not set, not exporting for Partner Center.");
                return eTaskResult.Failed;
            }
            if (!File.Exists(project.XboxSxPartnerCenterSourceZip))
            {
                c.AddError("Xbox Partner Center Zip does not exist, not exporting for Partner Center. Please download it from partner center.");
                return eTaskResult.Failed;
            }
            DateTime zipDate = File.GetLastWriteTime(project.XboxSxPartnerCenterSourceZip);
            DateTime now = DateTime.Now;
            // Compares year and day-of-year separately. A zip last written on an earlier day of
            // the current year, or in an earlier year, is rejected, so the ids read from it match
            // what the portal currently holds.
            if (zipDate.Year < now.Year || zipDate.DayOfYear < now.DayOfYear)
            {
                c.AddError("The zip '" + project.XboxSxPartnerCenterSourceZip + "' is from " + zipDate.ToShortDateString() + ". Please download a new one from today to avoid data errors.");
                return eTaskResult.Failed;
            }

            // Both archives start as null so the finally block can dispose whichever of them was
            // actually opened before an exception.
            ZipArchive archive = null;
            ZipArchive existingArchive = null;
            try
            {
                archive = ZipFile.OpenRead(project.XboxSxPartnerCenterSourceZip);
                // One changelist string is shared by every file written below, so the XML files
                // and xbox.zip go through P4 together.
                string changeList = P4.FindOrCreateChangelist(GetPendingChangelist(project));
                string tempFolder = Path.Combine(project.XboxSxPartnerCenterFolder, TempFolderName);
                string destZipFile = Path.Combine(project.XboxSxPartnerCenterFolder, DestZipFileName);
                RecreateFolder(tempFolder);

                // The previous xbox.zip is optional and only feeds ExportUserStats, as a second
                // source of stat rule ids after the downloaded zip.
                if (File.Exists(destZipFile))
                {
                    existingArchive = ZipFile.OpenRead(destZipFile);
                }

                if (exportAchievements)
                {
                    // Each File.Copy comes after its export because the export is what writes the
                    // file into XboxSxPartnerCenterFolder. When a flag is false, the matching
                    // files are not copied, so they are absent from the new zip.
                    result = TaskControl.WorstResult(ExportAchievements(project, c, archive, changeList), result);
                    File.Copy(Path.Combine(project.XboxSxPartnerCenterFolder, AchievementFileName), Path.Combine(tempFolder, AchievementFileName), true);
                }
                if (exportPresence)
                {
                    result = TaskControl.WorstResult(ExportPresence(project, c, archive, changeList), result);
                    result = TaskControl.WorstResult(ExportPresenceSets(project, c, archive, changeList), result);
                    result = TaskControl.WorstResult(ExportUserStats(project, c, archive, existingArchive, changeList), result);
                    File.Copy(Path.Combine(project.XboxSxPartnerCenterFolder, PresenceFileName), Path.Combine(tempFolder, PresenceFileName), true);
                    File.Copy(Path.Combine(project.XboxSxPartnerCenterFolder, PresenceSetsFileName), Path.Combine(tempFolder, PresenceSetsFileName), true);
                    File.Copy(Path.Combine(project.XboxSxPartnerCenterFolder, StatsFileName), Path.Combine(tempFolder, StatsFileName), true);
                }
                // Localizations are exported whatever the flags say, because they carry the
                // strings for achievements, presence strings and set members alike.
                result = TaskControl.WorstResult(ExportLocalizations(project, c, archive, changeList), result);
                File.Copy(Path.Combine(project.XboxSxPartnerCenterFolder, LocalizationsFileName), Path.Combine(tempFolder, LocalizationsFileName), true);

                // The existing archive holds destZipFile open for reading, so it must be released
                // before that file is deleted and rewritten. Setting it to null keeps the finally
                // block from disposing it again.
                existingArchive?.Dispose();
                existingArchive = null;

                P4.CheckoutFile(changeList, destZipFile);
                // This IS needed for some reason for create from directory to actually work, even when the deletion actually works.
                if (File.Exists(destZipFile))
                {
                    File.Delete(destZipFile);
                }
                // ZipFile.CreateFromDirectory throws an IOException if the destination file
                // already exists, which is why the delete above has to run first.
                ZipFile.CreateFromDirectory(tempFolder, destZipFile);
                P4.AddFile(changeList, destZipFile);
            }
            catch (Exception e)
            {
                // Files already written and copied before the exception stay on disk. Only the
                // returned result reports the failure.
                c.AddException(e);
                return eTaskResult.Failed;
            }
            finally
            {
                archive?.Dispose();
                existingArchive?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Builds the achievements file in two passes over project.Achievements. The first pass
        /// counts the achievements for which IsForXbox is true, to size the array, and the second
        /// fills it in the same order. Icon ids come from the source zip, keyed by
        /// AchievementNameId.
        /// </summary>
        static eTaskResult ExportAchievements(Project project, TaskControl c, ZipArchive archive, string changeList)
        {
            ZipArchiveEntry sourceEntry = archive.GetEntry(AchievementFileName);
            Dictionary<string, string> iconIds = new Dictionary<string, string>();
            if (sourceEntry != null)
            {
                using (Stream stream = sourceEntry.Open())
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(stream);
                    foreach (XmlNode node in doc.GetElementsByTagName("Achievement"))
                    {
                        string achName = node["AchievementNameId"].InnerText;
                        string icon = node["IconImageId"].InnerText;
                        // Dictionary.Add throws on a repeated AchievementNameId in the source
                        // file, and Execute turns that into Failed. A node missing either child
                        // element throws a NullReferenceException.
                        iconIds.Add(achName, icon);
                    }
                }
            }

            XboxAchievements xml = new XboxAchievements();
            int count = 0;
            foreach (Achievement ach in project.Achievements)
            {
                if (ach.IsForXbox())
                {
                    count++;
                }
            }
            xml.Achievement = new XboxAchievement[count];
            int i = 0;
            foreach (Achievement ach in project.Achievements)
            {
                if (ach.IsForXbox())
                {
                    XboxAchievement xmlAch = new XboxAchievement();
                    // All three string ids are derived from ach.Index through the XboxAchievement
                    // format strings, and ExportLocalizations builds the same ids. XboxId serves
                    // as both DisplayOrder and AchievementId.
                    xmlAch.AchievementNameId = string.Format(XboxAchievement.AchievementNameIdFormat, ach.Index);
                    xmlAch.BaseAchievement = (ach.Group == AchievementGroup.BASE_GROUP_INDEX);
                    xmlAch.DisplayOrder = ach.XboxId;
                    xmlAch.LockedDescriptionId = string.Format(XboxAchievement.LockedDescriptionIdFormat, ach.Index);
                    xmlAch.Rewards.Gamerscore = ach.Score;
                    xmlAch.UnlockedDescriptionId = string.Format(XboxAchievement.UnlockedDescriptionIdFormat, ach.Index);
                    xmlAch.IsHidden = ach.Hidden;
                    xmlAch.AchievementId = ach.XboxId;

                    // An achievement with no icon in the source zip, such as a new one, gets
                    // XboxAchievement.PlaceholderIconImageId.
                    if (iconIds.ContainsKey(xmlAch.AchievementNameId))
                    {
                        xmlAch.IconImageId = iconIds[xmlAch.AchievementNameId];
                    }
                    else
                    {
                        xmlAch.IconImageId = XboxAchievement.PlaceholderIconImageId;
                    }
                    xml.Achievement[i] = xmlAch;
                    i++;
                }
            }
            string fullpath = Path.Combine(project.XboxSxPartnerCenterFolder, AchievementFileName);
            Serialize(xml, XboxAchievements.xmlns, fullpath, changeList);
            c.AddMessage("Achievements Exported");
            return eTaskResult.Success;
        }

        /// <summary>
        /// Emits one rich presence entry per project string, in project order. The localized string
        /// id comes from the same format that ExportLocalizations uses, so the two files refer to
        /// each other.
        /// </summary>
        static eTaskResult ExportPresence(Project project, TaskControl c, ZipArchive archive, string changeList)
        {
            XboxPresence xml = new XboxPresence();
            List<XboxRichPresenceString> presenceList = new List<XboxRichPresenceString>();
            foreach (RichPresenceString str in project.RichPresenceStrings)
            {
                XboxRichPresenceString xmlStr = new XboxRichPresenceString();
                xmlStr.DevFriendlyName = str.StringName;
                xmlStr.LocalizedStringId = string.Format(XboxRichPresenceString.LocalizedStringIdFormat, str.StringName);
                // When a string has no tokens, TokenFiller is left as the new object's default.
                // Otherwise Order counts from zero in token order, so tokens "a" and "b" get
                // orders 0 and 1.
                if (str.Tokens.Count > 0)
                {
                    xmlStr.TokenFiller = new XboxTokenFiller[str.Tokens.Count];
                    int i = 0;
                    foreach (string token in str.Tokens)
                    {
                        xmlStr.TokenFiller[i] = new XboxTokenFiller();
                        xmlStr.TokenFiller[i].Order = i;
                        xmlStr.TokenFiller[i].Value = ToBumpyCase(token);
                        i++;
                    }
                }
                presenceList.Add(xmlStr);
            }
            xml.RichPresence.RichPresenceStrings.RichPresenceString = presenceList.ToArray();

            string fullpath = Path.Combine(project.XboxSxPartnerCenterFolder, PresenceFileName);
            Serialize(xml, XboxPresence.xmlns, fullpath, changeList);
            c.AddMessage("RichPresence Exported");
            return eTaskResult.Success;
        }

        static eTaskResult ExportPresenceSets(Project project, TaskControl c, ZipArchive archive, string changeList)
        {
            XboxSets xml = new XboxSets();
            List<XboxSet> setList = new List<XboxSet>();
            foreach (RichPresenceSet set in project.RichPresenceSets)
            {
                XboxSet xmlSet = new XboxSet();
                xmlSet.Name = ToBumpyCase(set.SetName);
                xmlSet.StatName = ToBumpyCase(set.SetName);
                List<XboxSetMember> memberList = new List<XboxSetMember>();
                foreach (GameConfigString member in set.Members)
                {
                    XboxSetMember xmlMem = new XboxSetMember();
                    xmlMem.StatValue = member.Key;
                    xmlMem.LocalizedStringId = string.Format(XboxSetMember.LocalizedStringIdFormat, xmlSet.Name, member.Key);
                    memberList.Add(xmlMem);
                }
                xmlSet.Members = memberList.ToArray();
                setList.Add(xmlSet);
            }
            xml.SetCollection = setList.ToArray();

            string fullpath = Path.Combine(project.XboxSxPartnerCenterFolder, PresenceSetsFileName);
            Serialize(xml, XboxSets.xmlns, fullpath, changeList);
            c.AddMessage("RichPresence Sets Exported");
            return eTaskResult.Success;
        }

        /// <summary>
        /// Maps each StatRule's Parameter/Field text to the rule's id attribute. A null archive, or
        /// one without the stats entry, leaves the dictionary as it is. When a field repeats, the
        /// first id seen wins, including ids added by an earlier call.
        /// </summary>
        static void FillStatRuleIds(ZipArchive archive, ref Dictionary<string, string> dict)
        {
            ZipArchiveEntry sourceEntry = archive?.GetEntry(StatsFileName);
            if (sourceEntry == null)
            {
                return;
            }

            using (Stream stream = sourceEntry.Open())
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                foreach (XmlNode node in doc.GetElementsByTagName("StatRule"))
                {
                    // A StatRule without an id attribute, or without a Parameter child, throws a
                    // NullReferenceException here, and Execute turns it into Failed.
                    string id = node.Attributes["id"].InnerText;
                    XmlNode fieldNode = node["Parameter"]["Field"];
                    if (fieldNode != null)
                    {
                        string field = fieldNode.InnerText;
                        if (!dict.ContainsKey(field))
                        {
                            dict.Add(field, id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the user stats file. It keeps the events and rules from the source zip that are
        /// not generated by this tool, then appends one event and one rule per presence set,
        /// reusing the set's earlier rule id where one can be found.
        /// </summary>
        static eTaskResult ExportUserStats(Project project, TaskControl c, ZipArchive archive, ZipArchive destArchive, string changeList)
        {
            XboxUserStats xml = new XboxUserStats();
            Dictionary<string, string> fieldToRuleId = new Dictionary<string, string>();
            FillStatRuleIds(archive, ref fieldToRuleId);
            // The source zip is read first, so its rule ids take precedence over those in the
            // previous xbox.zip for the same field.
            FillStatRuleIds(destArchive, ref fieldToRuleId);

            XboxUserStats historyXml = null;
            ZipArchiveEntry sourceEntry = archive.GetEntry(StatsFileName);
            if (sourceEntry != null)
            {
                XmlSerializer tempSer = new XmlSerializer(typeof(XboxUserStats));
                using (Stream stream = sourceEntry.Open())
                {
                    historyXml = (XboxUserStats)tempSer.Deserialize(stream);
                }
            }

            List<XboxStatEvent> events = new List<XboxStatEvent>();
            List<XboxStatRule> rules = new List<XboxStatRule>();
            Dictionary<string, string> ruleIdToRuleId = new Dictionary<string, string>();
            if (historyXml != null)
            {
                foreach (XboxStatEvent e in historyXml.Events)
                {
                    // A source event is kept if its type is not BasicEventType, or if its name
                    // starts with "Hero" in any casing. Other basic events are dropped because the
                    // loop below regenerates them from the presence sets.
                    if (e.EventType != XboxStatEvent.BasicEventType || e.name.StartsWith("Hero", StringComparison.OrdinalIgnoreCase))
                    {
                        events.Add(e);
                        foreach (XboxStatRuleId ruleId in e.StatRuleIds)
                        {
                            // Two kept events that share a rule id make Dictionary.Add throw,
                            // which fails the whole export.
                            ruleIdToRuleId.Add(ruleId.Text, ruleId.Text);
                        }
                    }
                }

                // Only rules referenced by a kept event survive, so the rules of dropped basic
                // events go with them.
                foreach (XboxStatRule r in historyXml.StatRules)
                {
                    if (ruleIdToRuleId.ContainsKey(r.id))
                    {
                        rules.Add(r);
                    }
                }
            }

            foreach (RichPresenceSet set in project.RichPresenceSets)
            {
                // Replace removes every occurrence of "PRESENCE_SET_", not only a leading one. A
                // set named "PRESENCE_SET_MAP" gets a cleanSetName of ToBumpyCase("MAP"), while
                // bumpySetName stays ToBumpyCase("PRESENCE_SET_MAP").
                string cleanSetName = ToBumpyCase(set.SetName.Replace("PRESENCE_SET_", ""));
                string bumpySetName = ToBumpyCase(set.SetName);

                string ruleId = null;
                // Reusing the rule id found for this field keeps the rule's identity stable across
                // exports. Only a field with no known rule gets a fresh GUID.
                if (fieldToRuleId.ContainsKey(cleanSetName))
                {
                    ruleId = fieldToRuleId[cleanSetName];
                }
                if (string.IsNullOrEmpty(ruleId))
                {
                    ruleId = Guid.NewGuid().ToString();
                }

                XboxStatEvent setEvent = new XboxStatEvent();
                setEvent.name = set.SetName;
                // The event's single Part C field and the rule's Parameter.Field share
                // cleanSetName, and both point at the same ruleId. This pairing is what
                // FillStatRuleIds reads back on the next export.
                setEvent.Description = string.IsNullOrEmpty(set.SetDescription) ? bumpySetName : set.SetDescription;
                setEvent.PartCFields = new XboxStatEventField[1];
                setEvent.PartCFields[0] = new XboxStatEventField();
                setEvent.PartCFields[0].name = cleanSetName;
                setEvent.PartCFields[0].dataType = "UnicodeString";
                setEvent.StatRuleIds = new XboxStatRuleId[1];
                setEvent.StatRuleIds[0] = new XboxStatRuleId();
                setEvent.StatRuleIds[0].Text = ruleId;

                XboxStatRule setRule = new XboxStatRule();
                setRule.id = ruleId;
                setRule.name = bumpySetName;
                setRule.Parameter.dataType = "String";
                setRule.Parameter.Field = cleanSetName;
                setRule.StatName.Literal = bumpySetName;

                events.Add(setEvent);
                rules.Add(setRule);
            }

            xml.Events = events.ToArray();
            xml.StatRules = rules.ToArray();

            string fullpath = Path.Combine(project.XboxSxPartnerCenterFolder, StatsFileName);
            Serialize(xml, XboxUserStats.xmlns, fullpath, changeList);
            c.AddMessage("Stats Exported");
            return eTaskResult.Success;
        }

        /// <summary>
        /// Returns false for ids that carry a prefix generated by this class, meaning achievement
        /// names, locked and unlocked descriptions, presence strings and set members. Every other
        /// id is treated as a hand-made string to be preserved.
        /// </summary>
        static bool IsCustomLoc(XboxLocalizedString str)
        {
            if (str.Id.StartsWith(XboxAchievement.AchievementNameIdPrefix)
                || str.Id.StartsWith(XboxAchievement.LockedDescriptionIdPrefix)
                || str.Id.StartsWith(XboxAchievement.UnlockedDescriptionIdPrefix))
            {
                return false;
            }
            if (str.Id.StartsWith(XboxRichPresenceString.LocalizedStringIdPrefix))
            {
                return false;
            }
            if (str.Id.StartsWith(XboxSetMember.LocalizedStringIdPrefix))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the localization file in a fixed order. First come the strings carried over from
        /// the source zip, then three strings per Xbox achievement, then one per presence string,
        /// then one per set member. Generated ids are dropped from the old file and written again,
        /// so their text always comes from the project.
        /// </summary>
        static eTaskResult ExportLocalizations(Project project, TaskControl c, ZipArchive archive, string changeList)
        {
            XboxLocalization oldXml = null;
            ZipArchiveEntry sourceEntry = archive.GetEntry(LocalizationsFileName);
            if (sourceEntry != null)
            {
                XmlSerializer tempSer = new XmlSerializer(typeof(XboxLocalization));
                using (Stream stream = sourceEntry.Open())
                {
                    oldXml = (XboxLocalization)tempSer.Deserialize(stream);
                }
            }

            XboxLocalization xml = new XboxLocalization();
            List<XboxLocalizedString> locList = new List<XboxLocalizedString>();
            if (oldXml != null)
            {
                foreach (XboxLocalizedString str in oldXml.LocalizedString)
                {
                    // Old strings whose id starts with "HERO" in any casing are always kept. If a
                    // HeroStats entry's English text equals the string's English text, its text is
                    // replaced from that entry, and the loop stops at the first match.
                    if (str.Id.StartsWith("HERO", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (GameConfigString hero in project.HeroStats)
                        {
                            if (hero[Global.ENGLISH] == str.EnglishText())
                            {
                                str.Set(hero, "");
                                break;
                            }
                        }
                        locList.Add(str);
                    }
                    else if (IsCustomLoc(str))
                    {
                        locList.Add(str);
                    }
                }
            }

            // When PreSubmission is set, each generated string gets a non-empty second argument to
            // Set. Otherwise that argument is empty.
            bool useTestStrings = project.PreSubmission;

            foreach (Achievement ach in project.Achievements)
            {
                if (ach.IsForXbox())
                {
                    int achNum = ach.Index;

                    XboxLocalizedString nameStr = new XboxLocalizedString();
                    nameStr.Id = string.Format(XboxAchievement.AchievementNameIdFormat, achNum);
                    // The D4 format pads the index to four digits, so an achievement with Index 7
                    // gets "ach0007_name", "ach0007_lockd" and "ach0007_unlockd" in the three
                    // calls.
                    nameStr.Set(ach.Title, useTestStrings ? $"ach{achNum:D4}_name" : "");
                    locList.Add(nameStr);

                    XboxLocalizedString lockedStr = new XboxLocalizedString();
                    lockedStr.Id = string.Format(XboxAchievement.LockedDescriptionIdFormat, achNum);
                    lockedStr.Set(ach.LockedDescription, useTestStrings ? $"ach{achNum:D4}_lockd" : "");
                    locList.Add(lockedStr);

                    XboxLocalizedString unlockedStr = new XboxLocalizedString();
                    unlockedStr.Id = string.Format(XboxAchievement.UnlockedDescriptionIdFormat, achNum);
                    unlockedStr.Set(ach.UnlockedDescription, useTestStrings ? $"ach{achNum:D4}_unlockd" : "");
                    locList.Add(unlockedStr);
                }
            }

            foreach (RichPresenceString str in project.RichPresenceStrings)
            {
                XboxLocalizedString presenceStr = new XboxLocalizedString();
                presenceStr.Id = string.Format(XboxRichPresenceString.LocalizedStringIdFormat, str.StringName);
                presenceStr.Set(str.PresenceString, useTestStrings ? "presence_hidden" : "");
                locList.Add(presenceStr);
            }

            foreach (RichPresenceSet set in project.RichPresenceSets)
            {
                foreach (GameConfigString str in set.Members)
                {
                    XboxLocalizedString memberStr = new XboxLocalizedString();
                    // This id must match the one ExportPresenceSets builds from the same set name
                    // and member key.
                    memberStr.Id = string.Format(XboxSetMember.LocalizedStringIdFormat, ToBumpyCase(set.SetName), str.Key);
                    memberStr.Set(str, useTestStrings ? "presence_set_hidden" : "");
                    locList.Add(memberStr);
                }
            }

            xml.LocalizedString = locList.ToArray();

            string fullpath = Path.Combine(project.XboxSxPartnerCenterFolder, LocalizationsFileName);
            Serialize(xml, XboxLocalization.xmlns, fullpath, changeList);
            c.AddMessage("Localizations Exported");
            return eTaskResult.Success;
        }

        /// <summary>
        /// The P4 calls bracket the write: CheckoutFile runs before the file is opened for writing,
        /// and AddFile runs after the writer is closed and the namespace text has been rewritten.
        /// StreamWriter overwrites any existing content.
        /// </summary>
        static void Serialize<T>(T container, string xmlns, string fullpath, string changeList)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("xmlns", xmlns);

            P4.CheckoutFile(changeList, fullpath);
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (StreamWriter writer = new StreamWriter(fullpath))
            {
                ser.Serialize(writer, container, ns);
            }
            FixXmlns(fullpath);
            P4.AddFile(changeList, fullpath);
        }

        /// <summary>
        /// Removes every "xmlns:" substring from the file as plain text, so any prefixed
        /// declaration or name collapses to its unprefixed form. Because the replace ignores XML
        /// structure, element text containing that substring changes too.
        /// </summary>
        static void FixXmlns(string filepath)
        {
            string contents = File.ReadAllText(filepath);
            contents = contents.Replace("xmlns:", "");
            File.WriteAllText(filepath, contents);
        }
    }

    // Implements a BinaryWriter that stores values in big-
    // endian format.
    public class EndianBinaryWriter : BinaryWriter
    {
        // Builds an EndianBinaryWriter based on the specified stream.
        public EndianBinaryWriter(Stream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Each override gets the value's bytes from BitConverter, reverses them and hands them to
        /// the base Write(byte[]). That overload is not overridden here, so there is no recursion.
        /// On a little-endian host, the int 1 goes from 01 00 00 00 to 00 00 00 01.
        /// </summary>
        public override void Write(float value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        /// <summary>
        /// Overloads not overridden here, such as bool, char, decimal and string, keep the base
        /// BinaryWriter byte order.
        /// </summary>
        public override void Write(double value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(int value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(uint value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(short value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(ushort value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(long value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }

        public override void Write(ulong value)
        {
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data);
            Write(data);
        }
    }
}
