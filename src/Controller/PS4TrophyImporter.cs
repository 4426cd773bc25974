/*
 * Reads a PS4 trophy definition XML and loads it into a project. The TROPCONF.SFM entry rebuilds
 * the achievement list with grades, hidden flags, icon paths and numeric ids. Every other .SFM
 * entry copies one language's trophy names and descriptions onto those achievements. Entries are
 * handled in document order, and localisation finds trophies by the numeric id that the config
 * pass stored in XboxId. Strings from a language entry placed before TROPCONF.SFM are therefore
 * lost when the config pass clears the list. The project is taken by ref, but only its contents
 * are changed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
    public class PS4TrophyImporter
    {
        public static void ImportFromPS4TrophyDefinition(ref ServiceConfig.Model.Project project, string path)
        {

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities that the file refers to are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.Load(path);
            XmlElement root = (XmlElement)doc.DocumentElement;
            // A comment or processing instruction between entries is skipped by its name.
            for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.Name != "file")
                    continue;

                // A file entry without a name attribute leaves name null, and the next line then
                // throws. The .SFM suffix test is case-sensitive, so a lower-case name is ignored.
                XmlAttribute name = (XmlAttribute)child.Attributes.GetNamedItem("name");
                if (name.Value == "TROPCONF.SFM")
                {
                    ReadTrophyConfig(path, ref project, (XmlElement)child);
                }
                else if (name.Value.EndsWith(".SFM"))
                {
                    ReadLocalisations(ref project, (XmlElement)child);
                }
            }
        }

        /// <summary>
        /// Applies one language file's trophy strings to achievements already in the project. The
        /// language comes from the entry name, and a name whose code is unlisted leaves the project
        /// unchanged.
        /// </summary>
        private static void ReadLocalisations(ref ServiceConfig.Model.Project project, XmlElement elem)
        {
            XmlAttribute name = (XmlAttribute)elem.Attributes.GetNamedItem("name");
            string jalnelinLangId = "English";
            if (name.Value == "TROP.SFM")
            {
                jalnelinLangId = "English";
            }
            else
            {
                // Takes the two characters after "TROP_": in "TROP_02.SFM", positions 5 and 6 give
                // "02", which maps to French. A name shorter than seven characters makes Substring
                // throw.
                string ps4LangId = name.Value.Substring(5, 2);
                jalnelinLangId = GetSolvitraLanguageId(ps4LangId);
                if (jalnelinLangId == null)
                {
                    return;
                }
            }

            // First throws if the language map has no entry with this name, so every name
            // GetSolvitraLanguageId returns must exist in Global.LanguageMap.
            ServiceConfig.Model.Language language = Global.LanguageMap.Where(x => x.Name == jalnelinLangId).First();

            // Only the first child is checked; if it is not a trophyconf element, the whole entry
            // is ignored.
            XmlElement trophyConfig = (XmlElement)elem.FirstChild;
            if (trophyConfig.Name != "trophyconf")
                return;

            for (XmlElement entry = (XmlElement)trophyConfig.FirstChild; entry != null; entry = (XmlElement)entry.NextSibling)
            {
                if (entry.Name == "title-name")
                {
                    // Platform title 
                    continue;
                }
                else if (entry.Name == "title-detail")
                {
                    // Platform description
                    continue;
                }
                else if (entry.Name == "trophy")
                {
                    XmlAttribute id = (XmlAttribute)entry.Attributes.GetNamedItem("id");

                    ServiceConfig.Model.Achievement achievement = null;
                    // Linear search by numeric id: id "007" converts to 7 and matches the
                    // achievement whose XboxId is 7. Trophies with no match are skipped.
                    foreach (ServiceConfig.Model.Achievement a in project.Achievements)
                    {
                        if (a.XboxId == Convert.ToInt32(id.Value))
                        {
                            achievement = a;
                            break;
                        }
                    }

                    if (achievement != null)
                    {
                        // Both the name and detail children must be present, since the indexer
                        // gives null for a missing child and InnerText then throws.
                        string title = entry["name"].InnerText;
                        string description = entry["detail"].InnerText;

                        achievement.Title[language.Code] = title;
                        // The locked and unlocked descriptions get the same text, because each
                        // trophy in the file has only one detail.
                        achievement.LockedDescription[language.Code] = description;
                        achievement.UnlockedDescription[language.Code] = description;
                    }
                }
            }
        }

        /// <summary>
        /// Unlisted codes give null, and their file is skipped. Several codes share a name (01 and
        /// 18 both give English), so a later file overwrites an earlier one's strings for that
        /// language.
        /// </summary>
        private static string GetSolvitraLanguageId(string ps4LangId)
        {
            switch (ps4LangId)
            {
                case "00": return "Japanese";
                case "01": return "English";
                case "02": return "French";
                case "03": return "Spanish";
                case "04": return "German";
                case "05": return "Italian";
                case "07": return "Brazilian Portuguese";
                case "08": return "Russian";
                case "09": return "Korean";
                case "10": return "Traditional Chinese";
                case "11": return "Simplified Chinese";
                case "16": return "Polish";
                case "17": return "Brazilian Portuguese";
                case "18": return "English";
                case "20": return "Mexican Spanish";
                case "22": return "French";
            }

            return null;
        }

        /// <summary>
        /// Replaces the project's achievements with one achievement per trophy element, numbering
        /// Index from 0 in document order. It also records the trophy set version and the
        /// communication id.
        /// </summary>
        private static void ReadTrophyConfig(string path, ref ServiceConfig.Model.Project project, XmlElement elem)
        {
            project.Achievements.Clear();
            project.NextAchievementId = 0;

            // Steps through the file element's first child, taken to be trophyconf, and walks that
            // element's children.
            XmlElement trophyConfig = (XmlElement)elem.FirstChild.FirstChild;
            int nextId = 0;
            for (; trophyConfig != null; trophyConfig = (XmlElement)trophyConfig.NextSibling)
            {
                if (trophyConfig.Name == "trophyset-version")
                {
                    // The value is read from the element's first child node, its text.
                    project.PS4TrophyVersion = trophyConfig.FirstChild.Value;
                }
                else if (trophyConfig.Name == "npcommid")
                {
                    project.PS4CommunicationsId = trophyConfig.FirstChild.Value;
                }
                else if (trophyConfig.Name == "trophy")
                {
                    ServiceConfig.Model.Achievement ach = new ServiceConfig.Model.Achievement();
                    ach.Index = nextId++;

                    XmlAttribute id = (XmlAttribute)trophyConfig.Attributes.GetNamedItem("id");
                    XmlAttribute hidden = (XmlAttribute)trophyConfig.Attributes.GetNamedItem("hidden");
                    XmlAttribute ttype = (XmlAttribute)trophyConfig.Attributes.GetNamedItem("ttype");

                    string basePath = System.IO.Path.GetDirectoryName(path);

                    // Icons are expected beside the definition file: id "003" read from
                    // C:\trp\trophdef.trx gives C:\trp\TROP003.PNG. SCIconPath starts out as the
                    // same path.
                    ach.PS4IconPath = System.IO.Path.Combine(basePath, "TROP" + id.Value + ".PNG");
                    ach.SCIconPath = ach.PS4IconPath;
                    // Any value other than exactly "yes" is read as not hidden.
                    ach.Hidden = hidden.Value == "yes";
                    ach.XboxId = Convert.ToInt32(id.Value);
                    // Only P, G and S are mapped explicitly; "B" and any unrecognised letter
                    // become Bronze.
                    if (ttype.Value == "P")
                    {
                        ach.TrophyGrade = eTrophyGrade.Platinum;
                    }
                    else if (ttype.Value == "G")
                    {
                        ach.TrophyGrade = eTrophyGrade.Gold;
                    }
                    else if (ttype.Value == "S")
                    {
                        ach.TrophyGrade = eTrophyGrade.Silver;
                    }
                    else
                    {
                        ach.TrophyGrade = eTrophyGrade.Bronze;
                    }

                    project.Achievements.Add(ach);
                }
            }
        }
    }
}
