/*
 * Merges the project's translations into the XML strings document at project.XboxOneStringsPath
 * and saves it in place. Execute first maps every code a supported language answers to (Code,
 * ShortCode and each comma-separated AltCode) to that language. It stops with a warning or a
 * failure if the path is unset or unmapped. After loading, ValidateDocument logs project strings
 * the document lacks and values with unmapped locales are removed. Each LocalizedString with an
 * English value then gets one Value per mapped code, filled by FindLocalisedString and, with
 * EnableSorting, reordered by locale. Any exception from loading onward returns Failed without
 * saving.
 */
using ServiceConfig.Model;
using ServiceConfig.View;
using System;
using System.Collections.Generic;
using System.Xml;
using Model = ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    class XdpWriter : Project2c
    {
        /// <summary>
        /// The id attribute's prefix picks the string group; englishText is matched against the
        /// project's English texts. No match returns null.
        /// </summary>
        static string FindLocalisedString(Model.Project project, Model.Language lang, string englishText, string category)
        {
            // The id prefix is tested in this fixed order with StartsWith. Within a group, the
            // first entry whose English text equals englishText exactly wins. An id such as
            // AchievementName_12 searches achievement titles, and two achievements sharing a title
            // both get the first one's translation.
            if (category.StartsWith("AchievementName"))
            {
                foreach (Model.Achievement a in project.Achievements)
                {
                    if( a.Title[Global.ENGLISH] == englishText )
                        return a.Title[lang.Code];
                }
            }
            else if (category.StartsWith("UnlockedDescription"))
            {
                foreach (Model.Achievement a in project.Achievements)
                {
                    if (a.UnlockedDescription[Global.ENGLISH] == englishText)
                        return a.UnlockedDescription[lang.Code];
                }
            }
            else if (category.StartsWith("LockedDescription"))
            {
                foreach (Model.Achievement a in project.Achievements)
                {
                    if (a.LockedDescription[Global.ENGLISH] == englishText)
                        return a.LockedDescription[lang.Code];
                }
            }
            else if (category.StartsWith("Presence_RP"))
            {
                foreach (Model.RichPresenceString s in project.RichPresenceStrings)
                {
                    if (s.PresenceString[Global.ENGLISH] == englishText)
                        return s.PresenceString[lang.Code];
                }
            }
            else if (category.StartsWith("Presence_Set"))
            {
                // Every member of every set is searched in set order, whichever set the document
                // entry belongs to.
                foreach (Model.RichPresenceSet ss in project.RichPresenceSets)
                {
                    foreach (Model.GameConfigString s in ss.Members)
                    {
                        if (s[Global.ENGLISH] == englishText)
                            return s[lang.Code];
                    }
                }
            }
            else if (category.StartsWith("UserStats"))
            {
                foreach (Model.GameConfigString s in project.HeroStats)
                {
                    if (s[Global.ENGLISH] == englishText)
                        return s[lang.Code];
                }
            }

            // An id with none of the six prefixes also lands here.
            return null;
        }

        /// <summary>
        /// Splits an AltCode such as es-MX,es-419 into two codes; empty pieces are dropped.
        /// </summary>
        static char[] AltCodeSeparator = {','};
        static bool EnableSorting = true;		//!< Sort string values by language alphabetically
        static bool RemoveUnsupportedLanguages = true; //!< Remove translated strings for unsupported languages

        /// <summary>
        /// True when any child of any LocalizedString element, in any locale, has exactly this
        /// inner text; the full scan is repeated on every call.
        /// </summary>
        static bool DocumentHasString(XmlDocument doc, string str)
        {
            if (doc.HasChildNodes)
            {
                XmlNodeList strings = doc.GetElementsByTagName("LocalizedString");
                if (strings != null)
                {
                    foreach( XmlNode n1 in strings )
                    {
                        foreach (XmlNode n2 in n1)
                        {
                            if (n2.InnerText == str)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only reports: each missing string is logged and at most one warning is added, so the
        /// export goes on regardless. It checks the three texts of each Xbox achievement, every
        /// rich presence string, every hero stat and the members of used rich presence sets, all by
        /// their English text.
        /// </summary>
        static void ValidateDocument(Model.Project project, XmlDocument doc, TaskControl c)
        {
            bool failed = false;
            
            foreach (Model.Achievement a in project.Achievements)
            {
                if (!a.IsForXbox())
                    continue;

                if (!DocumentHasString(doc, a.Title[Global.ENGLISH]))
                {
                    LogController.Log("Achievement Title missing in XDP Strings: " + a.Title.Key + " (" + a.Title[Global.ENGLISH] + ")");
                    failed = true;
                }
                if (!DocumentHasString(doc, a.UnlockedDescription[Global.ENGLISH]))
                {
                    LogController.Log("Achievement unlocked description missing in XDP Strings: " + a.UnlockedDescription.Key + " (" + a.UnlockedDescription[Global.ENGLISH] + ")");
                    failed = true;
                }
                if (!DocumentHasString(doc, a.LockedDescription[Global.ENGLISH]))
                {
                    LogController.Log("Achievement locked description missing in XDP Strings: " + a.LockedDescription.Key + " (" + a.LockedDescription[Global.ENGLISH] + ")");
                    failed = true;
                }
            }

            foreach (Model.RichPresenceString s in project.RichPresenceStrings)
            {
                if (!DocumentHasString(doc, s.PresenceString[Global.ENGLISH]))
                {
                    LogController.Log("Rich Presence string missing in XDP Strings: " + s.PresenceString.Key + " (" + s.PresenceString[Global.ENGLISH] + ")");
                    failed = true;
                }
            }

            foreach (Model.RichPresenceSet ss in project.RichPresenceSets)
            {
                // A set is checked only if some rich presence string lists its name among its
                // tokens; unused sets are skipped.
                bool isSetUsed = false;

                foreach (Model.RichPresenceString s in project.RichPresenceStrings)
                {
                    if (s.Tokens.Contains(ss.SetName))
                    {
                        isSetUsed = true;
                    }
                }

                if (isSetUsed)
                {
                    // By the check below, a member keyed Name!PS4 is skipped, while Name!XB1 and
                    // keys without ! are checked.
                    foreach (Model.GameConfigString s in ss.Members)
                    {
                        // Skip dual packaging.
                        if (s.Key.Contains("!") && !s.Key.EndsWith("!XB1"))
                            continue;
                        if (!DocumentHasString(doc, s[Global.ENGLISH]))
                        {
                            LogController.Log("Rich Presence set member missing in XDP Strings: " + s.Key + " (" + s[Global.ENGLISH] + ")");
                            failed = true;
                        }
                    }
                }
            }

            foreach (Model.GameConfigString s in project.HeroStats)
            {
                if (!DocumentHasString(doc, s[Global.ENGLISH]))
                {
                    LogController.Log("Hero Stat member missing in XDP Strings: " + s.Key + " (" + s[Global.ENGLISH] + ")");
                    failed = true;
                }
            }

            // One warning covers all misses; the details are in the log.
            if (failed)
                c.AddWarning("XDP Validation failed - check Log for more info. This is expected if you add or update Rich Presence strings.");
        }

        public static eTaskResult Execute(Model.Project project, TaskControl c)
        {
            // runtime dictionary to match lang node 
            // locale between config file and slnet file, because locale key in
            // project config file is ISO format and locale key in slnet file 
            // is LIN format
            Dictionary<string, Model.Language> slnetLangMap = new Dictionary<string, Model.Language>();
            // Codes must be unique across every language's Code, ShortCode and AltCodes, because
            // Add throws on a repeat and this runs before the try block.
            foreach (Model.Language lang in project.SupportedLanguages)
            {
                slnetLangMap.Add(lang.Code, lang);
                if (!string.IsNullOrEmpty(lang.ShortCode))
                    slnetLangMap.Add(lang.ShortCode, lang);
                if (!string.IsNullOrEmpty(lang.AltCode))
                {
                    // Support multiple variants
                    string[] alts = lang.AltCode.Split(AltCodeSeparator, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string altCode in alts)
                    {
                        slnetLangMap.Add(altCode, lang);
                    }
                }
            }

            // Validate file existence and proper file mapping
            if (String.IsNullOrEmpty(project.XboxOneStringsPath))
            {
                // An unset path ends the task with Warnings before any P4 call or file access.
                c.AddWarning("Xbox One Strings Path is not set, not exporting to XDP.");
                return eTaskResult.Warnings;
            }

            c.AddMessage("Exporting XDP strings");
            string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));
            // An unmapped file fails the task before P4.CheckoutFile is called on it.
            if (!P4.IsFileMapped(project.XboxOneStringsPath))
            {
                c.AddError("File \"" + project.XboxOneStringsPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, project.XboxOneStringsPath);

            int stringsProcessed = 0;
            int stringsModified = 0;

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as a DTD the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(project.XboxOneStringsPath);
                // Validation sees the document as loaded, before any values are removed or added.
                ValidateDocument(project, doc, c);
                if (doc.HasChildNodes)
                {
                    XmlNodeList documentNodes = doc.GetElementsByTagName("LocalizedString");
                    if (documentNodes != null && documentNodes.Count > 0)
                    {
                        // The reported row count is the number of LocalizedString elements.
                        stringsProcessed = documentNodes.Count;
                    }

                    if ( RemoveUnsupportedLanguages )
                    {
                        // remove unsupported LANGUAGES
                        HashSet<string> localeSet = new HashSet<string>();
                        // Nodes to drop are gathered first and removed after the inner loop, since
                        // removing them while enumerating ChildNodes would disturb that
                        // enumeration.
                        foreach (XmlNode localizedStrNode in documentNodes)
                        {
                            List<XmlNode> rmNodes = new List<XmlNode>();
                            foreach (XmlNode valueNode in localizedStrNode.ChildNodes)
                            {
                                // Every child of a LocalizedString is expected to carry a locale
                                // attribute; one without it throws here and the task returns
                                // Failed.
                                string slnetLocale = valueNode.Attributes["locale"].Value;
                                if (!slnetLangMap.ContainsKey(slnetLocale))
                                {
                                    if (!localeSet.Contains(slnetLocale))
                                        localeSet.Add(slnetLocale);

                                    rmNodes.Add(valueNode);
                                }
                            }

                            foreach (XmlNode rmNode in rmNodes)
                            {
                                localizedStrNode.RemoveChild(rmNode);
                            }
                        }

                        // localeSet gives one warning per distinct unsupported locale, however
                        // many strings used it.
                        foreach(string sl in localeSet)
                        {
                            c.AddWarning("Unsupported locale: " + sl);
                        }
                    }

                    foreach (XmlNode localizedStrNode in documentNodes)
                    {
                        // The id attribute is passed to FindLocalisedString as the category that
                        // picks the string group.
                        string id = localizedStrNode.Attributes["id"].Value;
                        // inlineText is the Value whose locale equals Global.ENGLISH. A
                        // LocalizedString without a non-empty one is left as it is, neither filled
                        // nor sorted.
                        string inlineText = string.Empty;
                        foreach (XmlNode valueNode in localizedStrNode.ChildNodes)
                        {
                            if (valueNode.Attributes["locale"].Value == Global.ENGLISH)
                            {
                                inlineText = valueNode.InnerText;
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(inlineText))
                        {
                            // Every key of the map is visited, so a language known by a Code, a
                            // ShortCode and two AltCodes ends up with four Value elements holding
                            // the same translation.
                            foreach (KeyValuePair<string, Model.Language> lang in slnetLangMap)
                            {
                                XmlNode target = null;
                                foreach (XmlNode valueNode in localizedStrNode.ChildNodes)
                                {
                                    if (valueNode.Attributes["locale"].Value == lang.Key)
                                    {
                                        target = valueNode;
                                        break;
                                    }
                                }

                                bool adding = false;
                                if (target == null)
                                {
                                    // A missing locale gets a new empty Value in the parent's
                                    // namespace, appended even when no translation is found.
                                    target = doc.CreateNode(XmlNodeType.Element, "Value", localizedStrNode.NamespaceURI);
                                    XmlAttribute attr = doc.CreateAttribute("locale");
                                    attr.Value = lang.Key;
                                    target.Attributes.Append(attr);
                                    target.InnerText = string.Empty;
                                    adding = true;
                                }

                                // A string that matches no project string (null) keeps the text
                                // each locale already has.
                                string localised = FindLocalisedString(project, lang.Value, inlineText, id);
                                // stringsModified counts only texts that actually change; a value
                                // already equal to the translation is left alone and not counted.
                                if (localised != null && target.InnerText != localised)
                                {
                                    target.InnerText = localised;
                                    stringsModified++;
                                }
                                if (adding)
                                    localizedStrNode.AppendChild(target);
                            }

                            if (EnableSorting)
                            {
                                // Keyed by locale, so two Value elements with the same locale in
                                // one LocalizedString make Add throw and the task fail.
                                SortedDictionary<string, XmlNode> orderedNodes = new SortedDictionary<string, XmlNode>();
                                foreach (XmlNode valueNode in localizedStrNode.ChildNodes)
                                {
                                    string slnetLocale = valueNode.Attributes["locale"].Value;
                                    orderedNodes.Add(slnetLocale, valueNode);
                                }
                                // remove all nodes
                                foreach (KeyValuePair<string, XmlNode> entry in orderedNodes)
                                {
                                    // Every node is detached and then re-appended in key order,
                                    // which leaves the children sorted by locale.
                                    localizedStrNode.RemoveChild(entry.Value);
                                }

                                // append all nodes as sorted order
                                foreach (KeyValuePair<string, XmlNode> entry in orderedNodes)
                                {
                                    localizedStrNode.AppendChild(entry.Value);
                                }
                            }

                        }
                    }
                }

                c.AddMessage(String.Format("{0} rows parsed, {1} entries updated", stringsProcessed, stringsModified));

                // Saved over the same path it was loaded from, and only after every earlier step
                // has succeeded.
                doc.Save(project.XboxOneStringsPath);
                c.AddMessage("Successfully saved XDP strings document");
            }
            catch (System.Exception ex)
            {
                c.AddException(ex);
                return eTaskResult.Failed;
            }

            return eTaskResult.Success;
        }
    }
}
