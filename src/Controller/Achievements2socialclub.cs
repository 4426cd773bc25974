/*
 * Builds a gameconfig XML file for Social Club from the project's achievements and writes it under
 * DataRoot\sc. It then packs that file, with one PNG icon per exported achievement, into a zip
 * beside it. Export does the whole job in order: get a changelist, check the target is mapped,
 * check out or later add the XML, fill and write the serialized model, stage files in a temp
 * folder, zip that folder, delete it, and add or check out the zip. String ids, image ids and icon
 * file names all derive from each achievement's Index, so they must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ServiceConfig.Model;
using ServiceConfig.Model.Xlast;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
    class Achievements2socialclub : Project2c
    {
        /// <summary>
        /// Returns Success only after both the XML and the zip are written. Messages and errors go
        /// to c, and a workspace-mapping failure returns Failed before any XML is written.
        /// </summary>
        public static eTaskResult Export(Project project, TaskControl c)
        {
            try
            {
                // Both the XML and the zip are checked out or added to this one changelist.
                string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));
                c.AddMessage("Exporting Social Club Achievements");

                string xlastPath = project.DataRoot;
                xlastPath += "\\sc\\xlast.gameconfig";
                // The sc folder is created before the mapping check, so it can exist even when the
                // task then fails.
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(xlastPath));

                if (P4.IsFileMapped(xlastPath) == false)
                {
                    c.AddError("File \"" + xlastPath + "\" is not mapped to workspace.");
                    return eTaskResult.Failed;
                }

                // A file already on disk is checked out now. A new one is added only after
                // serialization has written it, further down.
                bool add = true;
                if (File.Exists(xlastPath))
                {
                    P4.CheckoutFile(changelist, xlastPath);
                    add = false;
                }

                // Create Xml
                XboxLiveSubmissionProject xmlRoot = new XboxLiveSubmissionProject();
                xmlRoot.Version = "2.0.61025.01";

                xmlRoot.GameConfigProject = new GameConfigProject();

                // GAMECONFIG
                var game = xmlRoot.GameConfigProject;
                game.name = project.ShortTitle;
                game.titleName = project.TitleName;
                // The changelist string becomes the third version part: changelist 12345 gives
                // "1.00.12345.0".
                game.projectVersion = String.Format("1.00.{0}.0", changelist);
                game.schemaVersion = "1.08.0000.0";
                game.classification = "BaseGame";
                game.titleId = "0";
                game.multiplayer = "true";
                game.titleType = "1";
                game.arn = "0";
                game.LocalizedStrings = new LocalizedStrings();
                game.Achievements = new ServiceConfig.Model.Xlast.Achievements();
                game.Images = new Images();

                var images = game.Images;
                images.images = new List<Image>();

                var achievements = game.Achievements;
                achievements.achievements = new List<ServiceConfig.Model.Xlast.Achievement>();
                // nextId comes straight from the project, not from the number of achievements
                // exported here.
                achievements.nextId = project.NextAchievementId.ToString();

                var strings = game.LocalizedStrings;
                strings.Locales = new List<SupportedLocale>();
                // Languages
                foreach (Language lang in project.SupportedLanguages)
                {
                    SupportedLocale l = new SupportedLocale();
                    l.locale = lang.SocialClub;
                    strings.Locales.Add(l);
                }

                strings.Strings = new List<LocalizedString>();
                // Add achievements strings
                foreach (ServiceConfig.Model.Achievement a in project.Achievements)
                {
                    // Achievements not for Social Club get no strings, entry or image. Their icons
                    // are not copied below either, so the two loops must keep the same filter.
                    if (a.IsForSocialClub())
                    {
                        {
                            LocalizedString s = new LocalizedString();
                            // Each achievement owns three string ids: 3*Index for the title, +1
                            // for the unlocked text and +2 for the locked text. Index 5 gives 15,
                            // 16 and 17, and the achievement entry below points at the same three
                            // ids.
                            s.id = (3 * a.Index).ToString();
                            s.friendlyName = a.Title.Key;
                            s.translations = new List<Translation>();
                            {
                                foreach (LocalizationString str in a.Title.Localizations)
                                {
                                    Translation trans = new Translation();

                                    // A localization whose locale is not in SupportedLanguages
                                    // gives null here and is left out.
                                    Language lang = project.SupportedLanguages.Find(aa => aa.Code == str.Locale);
                                    if (lang == null) continue;
                                    trans.locale = lang.SocialClub;

                                    // Titles longer than 44 chars are cut to their first 41 plus
                                    // "...", so the result is exactly 44: a 50-char title keeps
                                    // chars 0-40 and gains the dots. Titles of 44 or fewer pass
                                    // unchanged, and the description texts below are never
                                    // shortened.
                                    if (str.Text.Length > 44)
                                    {
                                        trans.Desc = str.Text.Substring(0, 41) + "...";
                                    }
                                    else
                                    {
                                        trans.Desc = str.Text;
                                    }
                                    s.translations.Add(trans);
                                }
                            }
                            strings.Strings.Add(s);
                        }

                        {
                            LocalizedString s = new LocalizedString();
                            s.id = (3 * a.Index + 1).ToString();
                            s.friendlyName = a.UnlockedDescription.Key;
                            s.translations = new List<Translation>();
                            {
                                foreach (LocalizationString str in a.UnlockedDescription.Localizations)
                                {
                                    Translation trans = new Translation();

                                    // Description texts are copied whole, with the same rule that
                                    // locales outside SupportedLanguages are skipped.
                                    Language lang = project.SupportedLanguages.Find(aa => aa.Code == str.Locale);
                                    if (lang == null) continue;
                                    trans.locale = lang.SocialClub;
                                    trans.Desc = str.Text;
                                    s.translations.Add(trans);
                                }
                            }
                            strings.Strings.Add(s);
                        }

                        {
                            LocalizedString s = new LocalizedString();
                            s.id = (3 * a.Index + 2).ToString();
                            s.friendlyName = a.LockedDescription.Key;
                            s.translations = new List<Translation>();
                            {
                                foreach (LocalizationString str in a.LockedDescription.Localizations)
                                {
                                    Translation trans = new Translation();

                                    Language lang = project.SupportedLanguages.Find(aa => aa.Code == str.Locale);
                                    if (lang == null) continue;
                                    trans.locale = lang.SocialClub;
                                    trans.Desc = str.Text;
                                    s.translations.Add(trans);
                                }
                            }
                            strings.Strings.Add(s);
                        }

                        ServiceConfig.Model.Xlast.Achievement ach = new ServiceConfig.Model.Xlast.Achievement();
                        ach.id = a.Index.ToString();
                        // Index is padded to at least two digits, so Index 3 gives "ACH03" and
                        // Index 123 gives "ACH123".
                        ach.friendlyName = "ACH" + a.Index.ToString("00");

                        ach.titleStringId = (3 * a.Index).ToString();
                        ach.descriptionStringId = (3 * a.Index + 1).ToString();
                        ach.unachievedStringId = (3 * a.Index + 2).ToString();
                        // Hidden achievements are marked not to show while unachieved.
                        ach.showUnachieved = a.Hidden ? "false" : "true";
                        ach.achievementType = "Completion";
                        ach.cred = a.Score.ToString();
                        // imageId equals the id of the Image entry added just below, which links
                        // the entry to its icon.
                        ach.imageId = a.Index.ToString();

                        achievements.achievements.Add(ach);

                        Image image = new Image();
                        image.id = a.Index.ToString();
                        image.friendlyName = "ACH" + a.Index.ToString("00");
                        image.Path = new ServiceConfig.Model.Xlast.Path();
                        // This name must match the file name given to the copied icon in the temp
                        // folder, because the zip is built from that folder.
                        image.Path.path = "Achievement" + a.Index.ToString("00") + ".png";

                        images.images.Add(image);
                    }
                }

                // Save file
                XmlSerializer serializer = new XmlSerializer(typeof(XboxLiveSubmissionProject), "http://www.xboxlive.com/xlast");
                // StreamWriter replaces any existing content of the file.
                using (TextWriter writer = new StreamWriter(xlastPath))
                {
                    serializer.Serialize(writer, xmlRoot);
                }

                // Adding happens only for a file that did not exist before this run.
                if (add)
                {
                    P4.AddFile(changelist, xlastPath);
                }

                // Recreate temp folder
                c.AddMessage("\tCreating Temp Folder");
                string tempPath = project.DataRoot;
                tempPath += "\\temp";
                // The temp folder receives the XML and the icons, and the zip below is built from
                // its whole contents.
                RecreateFolder(tempPath);
                File.Copy(xlastPath, tempPath + "\\" + System.IO.Path.GetFileName(xlastPath));

                foreach (ServiceConfig.Model.Achievement a in project.Achievements)
                {
                    if (a.IsForSocialClub())
                    {
                        string destination = tempPath + "\\Achievement" + a.Index.ToString("00") + ".png";
                        // File.Copy without overwrite throws if the destination already exists,
                        // which sends the task to the catch block.
                        File.Copy(a.SCIconPath, destination);
                        FileInfo info = new FileInfo(destination);
                        info.IsReadOnly = false;
                    }
                }

                // Create zip file.
                c.AddMessage("\tCreating Zip File");

                string zipPath = project.DataRoot;
                zipPath += "\\sc\\xlast.zip";

                add = true;
                if (File.Exists(zipPath))
                {
                    P4.CheckoutFile(changelist, zipPath);
                    add = false;
                }

                // ZipFile.CreateFromDirectory throws if the zip already exists, so the old one is
                // deleted first. File.Delete does nothing when the file is absent.
                File.Delete(zipPath);
                System.IO.Compression.ZipFile.CreateFromDirectory(tempPath, zipPath);

                // Clean up
                c.AddMessage("\tCleaning up");
                // The temp folder is removed only on this success path. If an exception happens
                // earlier, this step does not run.
                DeleteFolder(tempPath);

                if (add)
                {
                    P4.AddFile(changelist, zipPath);
                }

                return eTaskResult.Success;
            }
            catch (Exception e)
            {
                // Log error
                c.AddException(e);
                return eTaskResult.Failed;
            }
        }
    }
}
