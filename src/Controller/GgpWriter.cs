/*
 * Exports the project's achievements and hero stats as JSON definition files, plus one string file
 * per supported language, under the data root's ggp folder. It also generates a C++ header and
 * source pair that describe the same stats. Execute finds or creates one changelist, then runs the
 * three writers in a fixed order and stops at the first one that does not return Success, so a
 * failure skips every later output. Each output file follows the same sequence on that changelist:
 * P4.CheckoutFile, write the file, then P4.AddFile. When PreSubmission is set, file names gain a
 * "presub_" prefix and real ids and text are replaced by numbered placeholders.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Collections.Generic;
using ServiceConfig.Model;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// Writes files through the static helpers it calls without a receiver, such as OpenFile, Write
    /// and TabIndex. Those calls share one open file, so each header or source must be written from
    /// OpenFile through CloseFile without interleaving.
    /// </summary>
    class GgpWriter : Project2c
    {
        /// <summary>
        /// Returns the first result that is not Success. Only the two JSON writers can fail, and
        /// only when their destination is not mapped; the C++ writer always returns Success.
        /// </summary>
        public static eTaskResult Execute(Project project, TaskControl c)
        {
            eTaskResult result = eTaskResult.Success;

            c.AddMessage("Exporting GGP Config - Finding ServiceConfig changelist in P4");

            // The changelist string returned here is passed to every checkout and add call below,
            // so all outputs land on one changelist.
            string changeList = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            // Achievements run first, so if they fail, no stat JSON, stat strings or C++ files are
            // touched.
            result = WriteAchievements(changeList, project, c);

            if (result != eTaskResult.Success)
            {
                return result;
            }

            result = WriteGamerStats(changeList, project, c);

            if (result != eTaskResult.Success)
            {
                return result;
            }

            result = WriteGamerStatDefs(changeList, project, c);

            if (result != eTaskResult.Success)
            {
                return result;
            }

            c.AddMessage("Success");

            return result;
        }

        /// <summary>
        /// Builds gamerstats.json with one entry per HeroStats item in list order, then writes the
        /// matching per-language string files.
        /// </summary>
        private static eTaskResult WriteGamerStats(string changeList, Project project, TaskControl c)
        {
            c.AddMessage("Exporting gamer stats");

            // For example, with PreSubmission set the name is "presub_gamerstats.json"; otherwise
            // it is "gamerstats.json".
            string fileName = (project.PreSubmission ? "presub_" : "") + "gamerstats.json";
            // DataRoot gets a literal backslash separator, so a DataRoot of "D:\data" gives
            // "D:\data\ggp\gamerstats.json".
            string rootLocation = project.DataRoot + @"\ggp\";
            string dest = rootLocation + fileName;

            // The mapping check runs before any directory or file is created, so a Failed result
            // leaves the disk untouched.
            if (!P4.IsFileMapped(dest))
            {
                c.AddError("File \"" + dest + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }

            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));

            // Create JSON
            GgpGamerStatsDefinition gamerStats = new GgpGamerStatsDefinition(project.HeroStats.Count);
            
            // The output array is sized to HeroStats.Count, so index i fills every slot exactly
            // once.
            for (int i = 0; i < project.HeroStats.Count; i++)
            {
                GameConfigString hstat = project.HeroStats[i];

                GgpGamerStat stat = new GgpGamerStat();

                // For example, stat 2 in presub mode gets "STAT_2_PCT"; otherwise a key of "Kills"
                // gets "Kills_PCT".
                stat.gamer_stat_id = project.PreSubmission ? "STAT_" + i : hstat.Key;
                stat.gamer_stat_id += HERO_STAT_SUFFIX;
                stat.data_type = "DOUBLE";
				stat.visibility = "PROFILE";

                GgpGamerStatDisplayDetails details = new GgpGamerStatDisplayDetails();

				// This reference must match a key written by WriteGamerStatStringFile; both sides
				// use CreateStatKey. For example, key "Kills" gives
				// "gamer_stat_strings/kills_name".
				details.display_name = (project.PreSubmission ? "presub_" : "") + "gamer_stat_strings/" + CreateStatKey(project.PreSubmission, i, hstat);
                details.display_format = "PERCENT";
                // Display order is one-based and follows the HeroStats list order.
                details.display_order = new GgpGamerStatDisplayOrder(i + 1);

                stat.display_details = details;

                gamerStats.gamerstats[i] = stat;
            }

            // Unlike the achievements file, no null-ignoring settings are passed here, so any null
            // field is written as null.
            string json = JsonConvert.SerializeObject(gamerStats, Formatting.Indented);

            // Checkout JSON
            P4.CheckoutFile(changeList, dest);

            // Write JSON
            File.WriteAllText(dest, json);

            P4.AddFile(changeList, dest);

            // Runs only after the definition file is written and added.
            WriteGamerStatStringFile(c, changeList, rootLocation, project);

            return eTaskResult.Success;
        }

        /// <summary>
        /// Used by both the JSON display names and the string-file keys so that the two always
        /// agree. Presub index 3 gives "stat_3"; otherwise key "Kills" gives "kills_name".
        /// </summary>
        private static string CreateStatKey(bool presub, int index, GameConfigString stat)
        {
            return presub ? "stat_"+index : (stat.Key.ToLower() + "_name");
        }

        /// <summary>
        /// Appended to every stat id in the JSON and to every id string returned by the generated
        /// GetStatIdStr.
        /// </summary>
        private static string HERO_STAT_SUFFIX = "_PCT";

        /// <summary>
        /// Writes one JSON object per supported language to
        /// rootLocation\&lt;code&gt;\gamer_stat_strings.json. JObject.Add throws if two stats
        /// produce the same key, for example keys that differ only in case.
        /// </summary>
        private static void WriteGamerStatStringFile(TaskControl c, string changeList, string rootLocation, Project p)
        {
            string message = string.Empty;

            foreach (Language lang in p.SupportedLanguages)
            {
                JObject stringFile = new JObject();
                for (int i = 0; i < p.HeroStats.Count; i++)
                {
                    GameConfigString hstat = p.HeroStats[i];

                    if (p.PreSubmission)
                    {
                        // Placeholder text carries the index and language code, for example "Stat
                        // #0 (en)".
                        stringFile.Add(new JProperty(CreateStatKey(p.PreSubmission, i, hstat), string.Format("Stat #{0} ({1})", i, lang.Code)));
                    }
                    else
                    {
                        // Takes the stat's text for this language through its language-code
                        // indexer.
                        stringFile.Add(new JProperty(CreateStatKey(p.PreSubmission, i, hstat), hstat[lang.Code]));
                    }
                }

                string file = stringFile.ToString();
				// For example, language "fr" gives rootLocation + "fr\gamer_stat_strings.json",
				// with "presub_" before the name in presub mode.
				string dest = rootLocation + lang.Code + "\\" + (p.PreSubmission ? "presub_" : "") + "gamer_stat_strings.json";

                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));

                P4.CheckoutFile(changeList, dest);

                File.WriteAllText(dest, file);

                P4.AddFile(changeList, dest);

                message += lang.Code + ", ";
            }

            // Removes the trailing separator, so "en, fr, " becomes "en, fr". If there are no
            // languages, the message stays empty.
            if (message.EndsWith(", "))
            {
                message = message.Remove(message.Length - 2);
            }

            c.AddMessage("Exported achievement strings for: \"" + message + "\"");
        }

        /// <summary>
        /// Becomes the name of the generated C++ class.
        /// </summary>
        private static string CLASS_NAME = "GgpGamerStatsConfig";
        /// <summary>
        /// The include-guard name passed to both CreateFileHeader and CreateFileFooter.
        /// </summary>
        private static string HEADER_NAME = "GGP_GAMER_STAT_CONFIG_H";

        /// <summary>
        /// Generates a .h/.cpp pair named after GGPGamerStatsPath, or returns Success with only a
        /// message when that path is empty.
        /// </summary>
        private static eTaskResult WriteGamerStatDefs(string changeList, Project project, TaskControl c)
        {
            string path = project.GGPGamerStatsPath;

            if (string.IsNullOrEmpty(path))
            {
                c.AddMessage("Gamer Stats Path is empty, ignoring.");
                return eTaskResult.Success;
            }

            // Strip filename from the path and mix it in with the constant file names

            string dir = System.IO.Path.GetDirectoryName(path);

            // Only the directory and the base name of the configured path are used; its extension
            // is ignored. For example, "C:\src\stats\GgpStats.cpp" gives "C:\src\stats\GgpStats.h"
            // and "C:\src\stats\GgpStats.cpp".
            string filenameNoExt = System.IO.Path.GetFileNameWithoutExtension(project.GGPGamerStatsPath);
            string headerPath = System.IO.Path.Combine(dir, filenameNoExt + ".h");
            string cppPath = System.IO.Path.Combine(dir, filenameNoExt + ".cpp");

            // WRITE HEADER
            
            c.AddMessage("Exporting Gamer Stat Definitions - Writing " + filenameNoExt + ".h");
            P4.CheckoutFile(changeList, headerPath);
            ClearReadonly(headerPath);
            OpenFile(headerPath);
            WriteSolvitraHeader(filenameNoExt + ".h");
            CreateFileHeader("GgpWriter", project.TitleName, HEADER_NAME);
            // The whole class sits inside this preprocessor condition, which is closed by the
            // #endif written just before the footer.
            Write("#if LORVIVIO_LINUX");
            AddWhitespace();
            Write("// rage includes");
            Write("#include \"rline/ggp/rlggpstats.h\"");
            AddWhitespace();
            BeginClass(CLASS_NAME);
            WriteAccessModifier("public:");
            AddWhitespace();
            // This count always equals the number of enum entries written below, since both come
            // from HeroStats.Count.
            Write(string.Format("static const int NUM_GAMER_STATS = {0};", project.HeroStats.Count));
            AddWhitespace();
            Write("enum class GgpGamerStatId");
            OpenBrace();
            for (int i = 0; i < project.HeroStats.Count; i++)
            {
                // Enum entries are the lowercased keys, with a comma after every entry but the
                // last. For example, keys "Kills" and "Wins" give "kills," and "wins".
                Write(project.HeroStats[i].Key.ToLower() + (i < project.HeroStats.Count - 1 ? "," : ""));
            }
            CloseBraceWithSemicolon();
            AddWhitespace();
            Write("static const char* GetStatIdStr(GgpGamerStatId statId);");
            Write("static rlGgpGamerStatType GetStatType(GgpGamerStatId statId);");
            Write("static rlGgpGamerStatOperator GetStatOperator(GgpGamerStatId statId);");
            AddWhitespace();
            EndClass(CLASS_NAME);
            AddWhitespace();
            Write("#endif // LORVIVIO_LINUX");
            // Closes the include guard that CreateFileHeader opened with the same HEADER_NAME.
            CreateFileFooter(project.TitleName, HEADER_NAME);
            CloseFile();

            // WRITE CPP
            c.AddMessage("Exporting Gamer Stat Definitions - Writing " + filenameNoExt + ".cpp");
            P4.CheckoutFile(changeList, cppPath);
            ClearReadonly(cppPath);
            OpenFile(cppPath);
            WriteSolvitraHeader(filenameNoExt + ".cpp");
            WriteDoNotEditWarning("GgpWriter");
            Write("#if LORVIVIO_LINUX");
            AddWhitespace();
            WriteInclude(filenameNoExt + ".h");
            AddWhitespace();
            Write("using namespace rage;");
            AddWhitespace();
            // Declares a subchannel with the project's macro name. The next two lines then make
            // net_ggpstatconfig the channel used by the rest of the file.
            Write(string.Format("{0}(net, ggpstatconfig)", project.RageDeclareSubchannelDefine));
            Write("#undef __net_channel");
            Write("#define __net_channel net_ggpstatconfig");
            AddWhitespace();
            // Each of the three generated functions is a switch with one case per stat. Its case
            // labels must use the same lowercased keys as the enum.
            Write(string.Format("const char* {0}::GetStatIdStr(GgpGamerStatId statId)", CLASS_NAME));
            OpenBrace();
            Write("switch(statId)");
            OpenBrace();
            for(int i = 0; i < project.HeroStats.Count; i++)
            {
				Write(string.Format("case GgpGamerStatId::{0}:", project.HeroStats[i].Key.ToLower()));
                // Indents the return statement under its case label; each increment is matched by
                // the decrement below.
                TabIndex++;
                // Returns the key in its original case plus the suffix, for example "Kills_PCT",
                // which matches the non-presub JSON ids.
                Write(string.Format("return \"{0}{1}\";", project.HeroStats[i].Key, HERO_STAT_SUFFIX));
                TabIndex--;
            }
            // The first brace closes the switch and the second closes the function.
            CloseBrace("");
            CloseBrace("");
            AddWhitespace();
            Write(string.Format("rlGgpGamerStatType {0}::GetStatType(GgpGamerStatId statId)", CLASS_NAME));
            OpenBrace();
            Write("switch(statId)");
            OpenBrace();
            for (int i = 0; i < project.HeroStats.Count; i++)
            {
                Write(string.Format("case GgpGamerStatId::{0}:", project.HeroStats[i].Key.ToLower()));
                TabIndex++;
                // Every stat is typed Double, matching the "DOUBLE" data_type in the JSON.
                Write(string.Format("return {0};", "rlGgpGamerStatType::Double"));
                TabIndex--;
            }
            CloseBrace("");
            CloseBrace("");
            AddWhitespace();
            Write(string.Format("rlGgpGamerStatOperator {0}::GetStatOperator(GgpGamerStatId statId)", CLASS_NAME));
            OpenBrace();
            Write("switch(statId)");
            OpenBrace();
            for (int i = 0; i < project.HeroStats.Count; i++)
            {
                Write(string.Format("case GgpGamerStatId::{0}:", project.HeroStats[i].Key.ToLower()));
                TabIndex++;
                // Every stat uses the Max operator.
                Write(string.Format("return {0};", "rlGgpGamerStatOperator::Max"));
                TabIndex--;
            }
            CloseBrace("");
            CloseBrace("");
            AddWhitespace();
            Write("#endif // LORVIVIO_LINUX");
            AddWhitespace();
            CloseFile();

            // The generated files are checked out before they are written and then added, as the
            // JSON files are.
            P4.AddFile(changeList, headerPath);
            P4.AddFile(changeList, cppPath);

            return eTaskResult.Success;
        }

        /// <summary>
        /// Writes achievements.json for achievements whose IsForGgp() is true, then writes their
        /// per-language strings. Returns Failed only when the destination is not mapped.
        /// </summary>
        private static eTaskResult WriteAchievements(string changeList, Project project, TaskControl c)
        {
            c.AddMessage("Exporting achievements definition");

            string fileName = (project.PreSubmission ? "presub_" : "") + "achievements.json";
            string rootLocation = project.DataRoot + @"\ggp\";
            string dest = rootLocation + fileName;

            if (!P4.IsFileMapped(dest))
            {
                c.AddError("File \"" + dest + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }

            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));

            // Create JSON
            
            GgpAchievementDefinition achDef = new GgpAchievementDefinition(project.Achievements.FindAll(a => a.IsForGgp()).Count);
            // The array is sized to the filtered count. ggpIndex fills it without gaps while i
            // keeps each achievement's position in the full list.
            int ggpIndex = 0;

            for (int i = 0; i < project.Achievements.Count; i++)
            {
                Achievement ach = project.Achievements[i];

                if (!ach.IsForGgp())
                {
                    continue;
                }

                GgpAchievement newAch = new GgpAchievement();

                // The id comes from the achievement's Index property, not from its position in the
                // list.
                newAch.achievement_id = ach.Index.ToString();

                // Every exported achievement is given the INCREMENTAL type.
                newAch.type = GgpAchievementType.INCREMENTAL;

                string locKeyName = CreateNameKey(ach);
                string lockedKey = CreateLockedKey(ach);
                string unlockKey = CreateUnlockedKey(ach);

                bool hidden = ach.Hidden;

                // Hidden achievements outside presub get null locked text, which the serializer
                // settings below then omit. In presub mode, locked text is always written.
                if (hidden && !project.PreSubmission)
                {
                    newAch.locked_details.description = null;
                    newAch.locked_details.name = null;
                }
                else
                {
                    newAch.locked_details.description = (project.PreSubmission ? "presub_" : "") + "achievement_strings/" + lockedKey;
                    newAch.locked_details.name = (project.PreSubmission ? "presub_" : "") + "achievement_strings/" + locKeyName;
                }
                
                newAch.unlocked_details.name = (project.PreSubmission ? "presub_" : "") + "achievement_strings/" + locKeyName;
                newAch.unlocked_details.description = (project.PreSubmission ? "presub_" : "") + "achievement_strings/" + unlockKey;

                newAch.icon = "achievements/";

                if (project.PreSubmission)
                {
                    // Uses i, the position in the full list, so the numbering includes skipped
                    // achievements. For example, the third entry with the first one skipped
                    // becomes "achievements/Achievement_2".
                    newAch.icon += "Achievement_" + i;
                }
                else
                {
                    // Keeps only the icon's file name without extension, so "icons\Trophy.png"
                    // gives "achievements/Trophy".
                    newAch.icon += Path.GetFileNameWithoutExtension(ach.SCIconPath);
                }

                achDef.achievements[ggpIndex++] = newAch;
            }

            // NullValueHandling.Ignore drops the locked fields that were nulled for hidden
            // achievements.
            string json = JsonConvert.SerializeObject(achDef, Formatting.Indented, new JsonSerializerSettings() {NullValueHandling = NullValueHandling.Ignore});

            // Checkout JSON
            P4.CheckoutFile(changeList, dest);

            // Write JSON
            File.WriteAllText(dest, json);

            P4.AddFile(changeList, dest);

            WriteAchievementStringsFile(c, changeList, rootLocation, project);

            return eTaskResult.Success;
        }

        /// <summary>
        /// These three key builders are shared by the JSON references and the string-file keys. For
        /// example, a title key of "ACH_WIN" gives "ach_win_name", "ach_win_desc_locked" and
        /// "ach_win_desc_unlock".
        /// </summary>
        private static string CreateNameKey(Achievement ach)
        {
            return ach.Title.Key.ToLower() + "_name";
        }

        private static string CreateLockedKey(Achievement ach)
        {
            return ach.Title.Key.ToLower() + "_desc_locked";
        }

        private static string CreateUnlockedKey(Achievement ach)
        {
            return ach.Title.Key.ToLower() + "_desc_unlock";
        }

        /// <summary>
        /// Uses the same IsForGgp filter as WriteAchievements, so the string file holds exactly the
        /// keys that the definition file references.
        /// </summary>
        private static void WriteAchievementStringsFile(TaskControl c, string changeList, string rootLocation, Project p)
        {
            string message = string.Empty;

            foreach (Language lang in p.SupportedLanguages)
            {
                JObject stringFile = new JObject();
                for (int i = 0; i < p.Achievements.Count; i++)
                {
                    Achievement ach = p.Achievements[i];

                    if (!ach.IsForGgp())
                    {
                        continue;
                    }

                    if (p.PreSubmission)
                    {
                        // Placeholders are numbered by the position in the full list, the same
                        // numbering the presub icon names use.
                        stringFile.Add(new JProperty(CreateNameKey(ach), string.Format("Achievement #{0} ({1})", i, lang.Code)));
                        stringFile.Add(new JProperty(CreateLockedKey(ach), string.Format("Locked Text #{0} ({1})", i, lang.Code)));
                        stringFile.Add(new JProperty(CreateUnlockedKey(ach), string.Format("Unlocked Text #{0} ({1})", i, lang.Code)));
                    }
                    else
                    {
                        stringFile.Add(new JProperty(CreateNameKey(ach), ach.Title[lang.Code]));
                        stringFile.Add(new JProperty(CreateLockedKey(ach), ach.LockedDescription[lang.Code]));
                        stringFile.Add(new JProperty(CreateUnlockedKey(ach), ach.UnlockedDescription[lang.Code]));
                    }
                }

                string file = stringFile.ToString();
                string dest = rootLocation + lang.Code + "\\" + (p.PreSubmission ? "presub_" : "") + "achievement_strings.json";

                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));

                P4.CheckoutFile(changeList, dest);

                File.WriteAllText(dest, file);

                P4.AddFile(changeList, dest);

                message += lang.Code + ", ";
            }

            if (message.EndsWith(", "))
            {
                message = message.Remove(message.Length - 2);
            }

            c.AddMessage("Exported achievement strings for: \"" + message + "\"");
        }
    }
}
