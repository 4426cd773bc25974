/*
 * Exports a project's trophies to PS4 trophy definition (TRX) XML and rebuilds the .trp packages
 * from them with the platform's command-line tool, tracking each file in a P4 changelist. Execute
 * drives the flow: it writes a normal TRX and a master TRX beside the two package paths, runs
 * EditTrophy on each pair, then adds all four files to the changelist. ExportTrophyDefinition
 * writes one TROPCONF.SFM entry, one TROP*.SFM entry per supported language, and the icon entries,
 * using the same file names the importer reads. CreateTrophyAssociations separately registers .trp
 * files for the current user so they open in the trophy editor.
 */
namespace ServiceConfig.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using ServiceConfig.Model;
    using ServiceConfig.View;

    internal class PS4TrophyWriter : Project2c
    {
        [DllImport("shell32.dll", EntryPoint = "SHChangeNotify", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// The editor path is built from the SCE_ROOT_DIR environment variable. A missing
        /// executable only triggers a warning, and the association is still written pointing at
        /// that path.
        /// </summary>
        public static void CreateTrophyAssociations()
        {
            string env = Environment.GetEnvironmentVariable("SCE_ROOT_DIR");
            string fullPathToPs4TrophyEditor = string.Format("{0}\\ORBIS\\Tools\\Publishing Tools\\bin\\orbis-pub-trp.exe", env);
            if (!File.Exists(fullPathToPs4TrophyEditor))
            {
                MessageBox.Show("Warning: PS4 Trophy Editor was not found on disk.");
            }

            // Writes under HKEY_CURRENT_USER, so the association applies to the current user only.
            // Windows always has Software\Classes; Mono's own registry may not have it yet.
            RegistryKey softwareClasses = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("Classes");

            //Create file extension -> mime 
            RegistryKey extension = softwareClasses.CreateSubKey(".trp");
            // The empty value name sets the key's default value, which links the .trp extension to
            // the ps4trophy class.
            extension.SetValue("", "ps4trophy");

            //Create mime -> open command
            RegistryKey mime = softwareClasses.CreateSubKey("ps4trophy");
            RegistryKey shell = mime.CreateSubKey("shell");
            RegistryKey open = shell.CreateSubKey("open");
            RegistryKey command = open.CreateSubKey("command");
            // Both the executable and %1 are quoted, so paths containing spaces reach the editor
            // intact, e.g. "...\orbis-pub-trp.exe" "C:\game\trophy.trp".
            command.SetValue("", string.Format("\"{0}\" \"{1}\"", fullPathToPs4TrophyEditor, "%1"));

            SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Returns Failed as soon as any of the four paths is unmapped, Warnings if either package
        /// was not rewritten, and Success otherwise. An early Failed return leaves files already
        /// checked out, and any TRX already written, in place.
        /// </summary>
        public static eTaskResult Execute(Project project, TaskControl c)
        {
            eTaskResult ret = eTaskResult.Success;
            c.AddMessage("Exporting Trophy - Finding ServiceConfig changelist in P4");
            string changeList = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            // Export trophy definition (TRX files)
            c.AddMessage("Exporting trophy definition");
            // The TRX goes in the folder of the package it builds, so C:\game\trophy.trp gives
            // C:\game\trophdef.trx. FileInfo throws if PS4TrophyPath is null or empty.
            string trophyDefinitionPath = new FileInfo(project.PS4TrophyPath).Directory.FullName + @"\trophdef.trx";
            if (!P4.IsFileMapped(trophyDefinitionPath))
            {
                c.AddError("File \"" + trophyDefinitionPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changeList, trophyDefinitionPath);
            ExportTrophyDefinition(project, trophyDefinitionPath, c, changeList, false);

            c.AddMessage("Exporting trophy definition - master");
            string trophyDefinitionPathMaster = new FileInfo(project.PS4TrophyMasterPath).Directory.FullName + @"\trophdef_master.trx";
            if (!P4.IsFileMapped(trophyDefinitionPathMaster))
            {
                c.AddError("File \"" + trophyDefinitionPathMaster + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }

            P4.CheckoutFile(changeList, trophyDefinitionPathMaster);
            // Passing true writes attribute 0 and may pin the version to 01.00. For pre-submission
            // projects it also uses placeholder text and one shared icon.
            ExportTrophyDefinition(project, trophyDefinitionPathMaster, c, changeList, true);

            if (!P4.IsFileMapped(project.PS4TrophyPath))
            {
                c.AddError("File \"" + project.PS4TrophyPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }

            if (!P4.IsFileMapped(project.PS4TrophyMasterPath))
            {
                c.AddError("File \"" + project.PS4TrophyMasterPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }

            // Both packages are checked out before the tool runs, because EditTrophy rewrites them
            // in place.
            P4.CheckoutFile(changeList, project.PS4TrophyPath);
            P4.CheckoutFile(changeList, project.PS4TrophyMasterPath);

            string resultString;
            // A package that was not rewritten lowers the result to Warnings rather than Failed.
            // The tool's output, when present, is passed on as a second warning.
            if (!EditTrophy(trophyDefinitionPath, project.PS4TrophyPath, out resultString))
            {
                c.AddWarning("Trophy file was not edited.");
                if (!string.IsNullOrEmpty(resultString))
                    c.AddWarning(resultString);

                ret = eTaskResult.Warnings;
            }

            if (!EditTrophy(trophyDefinitionPathMaster, project.PS4TrophyMasterPath, out resultString))
            {
                c.AddWarning("Trophy file (master) was not edited.");
                if (!string.IsNullOrEmpty(resultString))
                    c.AddWarning(resultString);

                ret = eTaskResult.Warnings;
            }

            // AddFile is called for all four files, whether or not they were checked out above.
            P4.AddFile(changeList, trophyDefinitionPath);
            P4.AddFile(changeList, trophyDefinitionPathMaster);
            P4.AddFile(changeList, project.PS4TrophyPath);
            P4.AddFile(changeList, project.PS4TrophyMasterPath);
            return ret;
        }

        /// <summary>
        /// Runs orbis-pub-cmd trp_create to build the package at trophyLocation from the TRX.
        /// Success is judged by whether the package's last write time moved forward, not by the
        /// exit code. A package that did not exist before reads as the earliest file time, so a
        /// newly created file counts as success.
        /// </summary>
        public static bool EditTrophy(string trxLocation, string trophyLocation, out string resultString)
        {
            string env = Environment.GetEnvironmentVariable("SCE_ROOT_DIR");
            string exe = string.Format("{0}\\ORBIS\\Tools\\Publishing Tools\\bin\\orbis-pub-cmd.exe", env);

            DateTime lastWriteTime = File.GetLastWriteTime(trophyLocation);

            ProcessStartInfo start = new ProcessStartInfo();
            start.FileName = exe;
            start.RedirectStandardError = true;
            start.RedirectStandardOutput = true;
            start.UseShellExecute = false;

            start.Arguments = string.Format("trp_create \"{0}\" \"{1}\"", trxLocation, trophyLocation);

            resultString = "";
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();

                StreamReader err = process.StandardError;
                StreamReader output = process.StandardOutput;

                // resultString holds standard error followed by standard output, both read after
                // the process has exited.
                resultString = err.ReadToEnd();
                resultString += output.ReadToEnd();
            }

            DateTime modifiedWriteTime = File.GetLastWriteTime(trophyLocation);
            return modifiedWriteTime > lastWriteTime;
        }

        #region PS4 trophy types

        /// <summary>
        /// Any policy outside the three cases is written as "unknown".
        /// </summary>
        private static string TrophyPolicyStr(eTrophyPolicy policy)
        {
            switch (policy)
            {
                case eTrophyPolicy.LargeScope: return "large";
                case eTrophyPolicy.SmallScope: return "small";
                case eTrophyPolicy.Freemium: return "freemium";
            }

            return "unknown";
        }

        private static string GetTrophyStr(eTrophyGrade grade)
        {
            switch (grade)
            {
                case eTrophyGrade.Platinum: return "P";
                case eTrophyGrade.Gold: return "G";
                case eTrophyGrade.Silver: return "S";
                case eTrophyGrade.Bronze: return "B";
            }

            return "?";
        }

        /// <summary>
        /// Gives the code used in TROP file names; English maps to the empty string, so its file is
        /// plain TROP.SFM. Codes match the importer's table, except that Portuguese writes 07,
        /// which the importer reads back as Brazilian Portuguese. An unlisted name logs an error
        /// and returns "unknown".
        /// </summary>
        private static string GetTrophyLanguageId(string language, TaskControl c)
        {
            if (language == "Japanese")
                return "00";
            else if (language == "English")
                return "";
            else if (language == "French")
                return "02";
            else if (language == "Spanish")
                return "03";
            else if (language == "German")
                return "04";
            else if (language == "Italian")
                return "05";
            else if (language == "Portuguese")
                return "07";
            else if (language == "Russian")
                return "08";
            else if (language == "Korean")
                return "09";
            else if (language == "Traditional Chinese")
                return "10";
            else if (language == "Simplified Chinese")
                return "11";
            else if (language == "Polish")
                return "16";
            else if (language == "Brazilian Portuguese")
                return "17";
            else if (language == "Mexican Spanish")
                return "20";

            c.AddError("Unknown language: " + language);
            return "unknown";
        }

        #endregion

        #region TRX

        public static void ExportTrophyDefinition(Project project, string fileLocation, TaskControl c, string changeList, bool bMaster)
        {
            OpenFile(fileLocation);
            c.AddMessage("Opened Trophy File");

            Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The master file always has attribute 0; the normal file carries the project's
            // PS4TrophyMode.
            Write(string.Format("<trophytrp fmt_ver=\"3\" attribute=\"{0}\" service_label=\"{1}\">", bMaster ? 0 : project.PS4TrophyMode, project.PS4ServiceLabel));
            Write(" <file name=\"TROPCONF.SFM\" path=\"\">");
            Write(string.Format("  <trophyconf version=\"1.1\" platform=\"ps4\" policy=\"{0}\">", TrophyPolicyStr(project.PS4TrophyPolicy)));
            Write(string.Format("   <npcommid>{0}</npcommid>", project.PS4CommunicationsId));

            if (Convert.ToDouble(project.PS4TrophyVersion) < 1.0)
            {
                Write(string.Format("   <trophyset-version>{0}</trophyset-version>", bMaster && project.PS4TrophyMode == 1 ? "01.00" : project.PS4TrophyVersion));
            }
            else
            {
                Write(string.Format("   <trophyset-version>{0}</trophyset-version>", project.PS4TrophyVersion));
            }

            // The loop starts at 1, so the group at position 0 gets no element: with three groups,
            // ids 001 and 002 are written.
            for (int i = 1; i < project.AchievementGroups.Count; i++)
            {
                Write(string.Format("   <group id=\"{0:000}\"/>", i));
            }
            foreach (var achievement in project.Achievements)
            {
                if (achievement.IsForSony())
                {
                    string hidden = achievement.Hidden ? "yes" : "no";
                    string grade = GetTrophyStr(achievement.TrophyGrade);
                    string pid = achievement.TrophyGrade == eTrophyGrade.Platinum ? "-1" : "000";

                    // Ids come from Index, not XboxId, and are padded to three digits, so Index 7
                    // is written as 007. The per-language and TROPnnn.PNG entries below use the
                    // same number.
                    Write(string.Format("   <trophy id=\"{0:000}\" hidden=\"{1}\" ttype=\"{2}\" pid=\"{3}\"/>", achievement.Index, hidden, grade, pid));
                }
            }

            Write("   </trophyconf>");
            Write(" </file>");

            List<Language> languages = project.SupportedLanguages;
            // The sort puts English (empty code) first, then the numbered languages in ascending
            // order. Because the comparer calls GetTrophyLanguageId, an unknown language adds its
            // error on every comparison it takes part in.
            languages.Sort(delegate(Language lang1, Language lang2)
            {
                return GetTrophyLanguageId(lang1.Name, c).CompareTo(GetTrophyLanguageId(lang2.Name, c));
            });

            foreach (var lang in languages)
            {
                string stringLangId = GetTrophyLanguageId(lang.Name, c);
                // Non-empty codes get an underscore, giving TROP_02.SFM for French and TROP.SFM
                // for English, the layout the importer's Substring(5, 2) reads.
                if (stringLangId.Length > 0)
                    stringLangId = "_" + stringLangId;

                // An empty set name falls back to the English name and then to the project's
                // display name.
                string trophySet = project.TrophySetName[lang.Code];
                if (string.IsNullOrEmpty(trophySet))
                    trophySet = project.TrophySetName[Global.ENGLISH];

                if (string.IsNullOrEmpty(trophySet))
                    trophySet = project.DisplayName;

                Write(string.Format(" <file name=\"TROP{0}.SFM\" path=\"\">", stringLangId));
                Write(string.Format("  <trophyconf version=\"1.1\" platform=\"ps4\" policy=\"{0}\">", TrophyPolicyStr(project.PS4TrophyPolicy)));
                Write(string.Format("   <title-name>{0}</title-name>", trophySet));
                Write(string.Format("   <title-detail>{0}</title-detail>", trophySet));

                foreach (var achievement in project.Achievements)
                {
                    if (achievement.IsForSony())
                    {
                        string id = achievement.Index.ToString();
                        // This padding gives the same result as the {0:000} format used elsewhere
                        // for non-negative indexes, e.g. 7 becomes 007.
                        while (id.Length < 3)
                            id = "0" + id;

                        Write(string.Format("   <trophy id=\"{0}\">", id));

                        string name = achievement.Title[lang.Code];
                        if (string.IsNullOrEmpty(name))
                            name = achievement.Title[Global.ENGLISH];

                        // Only the locked description is exported. Both the name and the
                        // description fall back to English when this language has none.
                        string description = achievement.LockedDescription[lang.Code];
                        if (string.IsNullOrEmpty(description))
                            description = achievement.LockedDescription[Global.ENGLISH];

                        // if this is a pre-submission trophy set
                        name = name.Replace("&", "&amp;");
                        description = description.Replace("&", "&amp;");
                        // Pre-submission master files replace the real text with numbered
                        // placeholders: Index 4 becomes "Trophy #4" and "Description for Trophy
                        // #4".
                        if (project.PreSubmission && bMaster)
                        {
                            name = "Trophy #" + achievement.Index;
                            description = "Description for Trophy #" + achievement.Index;
                        }

                        Write(string.Format("    <name>{0}</name>", name));
                        Write(string.Format("    <detail>{0}</detail>", description));

                        Write("   </trophy>");
                    }
                }

                Write("  </trophyconf>");
                Write(" </file>");
            }

            // ICON0.PNG keeps the project's path as stored, while the per-trophy icons below are
            // made relative to the TRX folder.
            Write(string.Format(" <file name=\"ICON0.PNG\" path=\"{0}\" />", project.PS4TrophyIconPath));

            string xmlDir = new FileInfo(fileLocation).DirectoryName;

            foreach (var achievement in project.Achievements)
            {
                if (achievement.IsForSony())
                {
                    // In a pre-submission master file, every trophy points at the same shared
                    // icon.
                    string iconPath = (bMaster && project.PreSubmission ? project.PS4PreSubTrophyPath : achievement.PS4IconPath);
                    string relativePath = GetRelativePath(xmlDir, iconPath);
                    Write(string.Format(" <file name=\"TROP{0:000}.PNG\" path=\"{1}\" />", achievement.Index, relativePath));
                }
            }

            Write("</trophytrp>");
            CloseFile();

            c.AddMessage("Exported Trophy");
        }

        /// <summary>
        /// Builds a relative path with Uri.MakeRelativeUri and turns forward slashes back into
        /// backslashes, e.g. C:\game\trx against C:\game\icons\t.png gives ..\icons\t.png.
        /// </summary>
        private static string GetRelativePath(string relativeTo, string path)
        {
            // Without the trailing backslash, Uri would treat the last folder as a file name, and
            // the result would be one level off.
            if (!relativeTo.EndsWith("\\"))
                relativeTo += "\\";

            Uri baseUri = new Uri(relativeTo);
            Uri fullUri = new Uri(path);

            string result = baseUri.MakeRelativeUri(fullUri).ToString();
            result = result.Replace("/", "\\");

            return result;
        }
        #endregion
    }
}
