/*
 * Regenerates a Steam localization VDF and 64x64 JPEG achievement icons from the project's
 * achievements. Execute builds a writer and calls ParseSteamVdf, ExportSteamVdf and
 * ExportAchievements in that order. The parse step fills m_SteamVdfPath, SteamLanguages and
 * SteamMaps, which the VDF export reads, so parsing must come first. Parsing keeps every language
 * name from the existing file but maps only the english block's tokens to project strings. It maps
 * them either by matching their text or by decoding an achievement index from the token key. Any
 * exception in the three steps is reported through the TaskControl and gives a Failed result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Project = ServiceConfig.Model.Project;
using Achievement = ServiceConfig.Model.Achievement;
using GameConfigString = ServiceConfig.Model.GameConfigString;
using LocalizationString = ServiceConfig.Model.LocalizationString;
using Vdf = ServiceConfig.Model.Vdf;
using GameConfigImage = ServiceConfig.Model.GameConfigImage;
using ServiceConfig.View;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.CodeDom.Compiler;
using Microsoft.Win32;

namespace ServiceConfig.Controller
{
    class SteamWriter : Project2c
    {
        /// <summary>
        /// Set once by the constructor; supplies the achievements, icon paths, changelist and VDF
        /// location used by every step.
        /// </summary>
        private Project m_Project;
        /// <summary>
        /// Filled only by ParseSteamVdf and read by ExportSteamVdf, which writes back to the same
        /// file it parsed.
        /// </summary>
        private string m_SteamVdfPath;

        /// <summary>
        /// Language block keys in the order they appear in the parsed VDF. The export emits one
        /// block per entry in this order, but the old texts of non-English blocks are never read.
        /// </summary>
        private List<string> SteamLanguages;
        /// <summary>
        /// Maps each Steam token key to the project string that supplies its text in every
        /// language. Add throws on a repeated key, so a token listed twice in the english block
        /// fails the task.
        /// </summary>
        private Dictionary<string, GameConfigString> SteamMaps;

        /// <summary>
        /// Finds a Steam achievement that has steamLoc, ignoring case, in any localization of one
        /// of its strings. Achievements are tried in order, each checking its Title, then
        /// LockedDescription, then UnlockedDescription, and the first hit is recorded. A text
        /// shared by two achievements always maps to the earlier one.
        /// </summary>
        private void AddLocMap(string steamKey, string steamLoc)
        {
            foreach (Achievement achieve in m_Project.Achievements)
            {
                if (achieve.IsForSteam())
                {
                    foreach (LocalizationString locString in achieve.Title.Localizations)
                    {
                        // The second test swaps double quotes for single ones, so a project text
                        // He said "go" still matches a VDF value He said 'go'.
                        if (String.Equals(locString.Text, steamLoc, StringComparison.OrdinalIgnoreCase) ||
                            String.Equals(locString.Text.Replace("\"", "'"), steamLoc, StringComparison.OrdinalIgnoreCase))
                        {
                            SteamMaps.Add(steamKey, achieve.Title);
                            return;
                        }
                    }
                    foreach (LocalizationString locString in achieve.LockedDescription.Localizations)
                    {
                        if (String.Equals(locString.Text, steamLoc, StringComparison.OrdinalIgnoreCase) ||
                            String.Equals(locString.Text.Replace("\"", "'"), steamLoc, StringComparison.OrdinalIgnoreCase))
                        {
                            SteamMaps.Add(steamKey, achieve.LockedDescription);
                            return;
                        }
                    }
                    foreach (LocalizationString locString in achieve.UnlockedDescription.Localizations)
                    {
                        if (String.Equals(locString.Text, steamLoc, StringComparison.OrdinalIgnoreCase) ||
                            String.Equals(locString.Text.Replace("\"", "'"), steamLoc, StringComparison.OrdinalIgnoreCase))
                        {
                            SteamMaps.Add(steamKey, achieve.UnlockedDescription);
                            return;
                        }
                    }
                }
            }
            // No Steam achievement carries this text; the exception names the unmatched text and
            // ends the whole export through Execute's catch.
            throw new ArgumentException(steamLoc);
        }

        /// <summary>
        /// Decodes the achievement from the key instead of its text. Splitting
        /// NEW_ACHIEVEMENT_2_5_NAME on '_' gives NEW, ACHIEVEMENT, 2, 5, NAME, so page is 2, bit is
        /// 5 and the index is (2 - 1) * 32 + 5 = 37. A _NAME key maps to that achievement's Title
        /// and a _DESC key to its LockedDescription; steamLoc only appears in the error.
        /// </summary>
        private void AddLocMapById(string steamKey, string steamLoc)
        {
            const int c_pageIndex = 2;
            const int c_bitIndex = 3;
            const string c_achieveTag = "NEW_ACHIEVEMENT_";

            if (!steamKey.StartsWith(c_achieveTag, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException( string.Format( "{0} does not have the right format", steamKey ) );

            bool isName = steamKey.EndsWith("_NAME", StringComparison.OrdinalIgnoreCase);
            bool isDesc = steamKey.EndsWith("_DESC", StringComparison.OrdinalIgnoreCase);

            if (!isName && !isDesc)
                throw new ArgumentException( string.Format( "{0} is not a recognized tag", steamKey ) );

            // A key with too few parts, or with a non-numeric page or bit, throws here from
            // indexing or int.Parse.
            string[] parts = steamKey.Split('_');
            int page = int.Parse(parts[c_pageIndex]);
            int bit = int.Parse(parts[c_bitIndex]);

            const int c_pageSize = 32;
            // Each page covers 32 indexes, so page 1 holds 0 to 31 and page 2 starts at 32.
            int bitPosition = ((page - 1) * c_pageSize) + bit;
            foreach (Achievement achieve in m_Project.Achievements)
            {
                if (achieve.IsForSteam())
                {
                    if (isName && achieve.Index == bitPosition)
                    {
                        SteamMaps.Add(steamKey, achieve.Title);
                        return;
                    }
                    else if (isDesc && achieve.Index == bitPosition)
                    {
                        SteamMaps.Add(steamKey, achieve.LockedDescription);
                        return;
                    }
                }
            }

            throw new ArgumentException(steamLoc);
        }

        /// <summary>
        /// Loads the VDF at project.SteamLocalizationPath and fills SteamLanguages and SteamMaps.
        /// It returns true whenever it completes and reports problems only by throwing.
        /// </summary>
        private bool ParseSteamVdf(Project project)
        {
            m_SteamVdfPath = project.SteamLocalizationPath;

            if (!File.Exists(m_SteamVdfPath))
                throw new FileNotFoundException(m_SteamVdfPath);

            Vdf steamRoot = Vdf.LoadFromString(File.ReadAllText(m_SteamVdfPath));

            // Each child of the root is one language block whose first child holds its tokens;
            // only that first child is read.
            int langCount = steamRoot.ChildCount();
            for (int i = 0; i < langCount; i++)
            {
                Vdf lang = steamRoot.ChildAt(i);
                SteamLanguages.Add(lang.Key);

                Vdf tokens = lang.ChildAt(0);
                int tokenCount = tokens.ChildCount();
                // Only the english block drives the mapping, compared after ToLower so English
                // also qualifies. Other blocks contribute just their name, since their texts are
                // rebuilt from the project on export.
                if (lang.Key.ToLower() == "english")
                {
                    for (int j = 0; j < tokenCount; j++)
                    {
                        Vdf token = tokens.ChildAt(j);
                        // SteamMapLocalizationById picks key decoding over text matching for every
                        // token.
                        if (project.SteamMapLocalizationById)
                            AddLocMapById(token.Key, token.ValueAsString());
                        else
                            AddLocMap(token.Key, token.ValueAsString());
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the whole file rather than editing it: a lang root with one block per recorded
        /// language, each holding a Tokens node with every SteamMaps entry. Tokens that existed
        /// only in non-English blocks are not written back.
        /// </summary>
        private void ExportSteamVdf()
        {
            Model.VdfArray steamRoot = new Model.VdfArray("lang");

            foreach (string lang in SteamLanguages)
            {
                Model.VdfArray langNode = new Model.VdfArray(lang);
                steamRoot.Add(langNode);
                Model.VdfArray tokensNode = new Model.VdfArray("Tokens");
                langNode.Add(tokensNode);

                foreach (KeyValuePair<string, GameConfigString> entry in SteamMaps)
                {
                    string steamToken = entry.Key;
                    string steamLocString = "";

                    // Language names map to the project's locale keys. The match is
                    // case-sensitive, and any name not listed, such as thai, receives the en-US
                    // text.
                    switch (lang)
                    {
                        case "english": steamLocString = entry.Value["en-US"]; break;
                        case "german": steamLocString = entry.Value["de-DE"]; break;
                        case "french": steamLocString = entry.Value["fr-FR"]; break;
                        case "italian": steamLocString = entry.Value["it-IT"]; break;
                        case "korean": steamLocString = entry.Value["ko-KR"]; break;
                        case "spanish": steamLocString = entry.Value["es-ES"]; break;
                        case "tchinese": steamLocString = entry.Value["zh-CHT"]; break;
                        case "schinese": steamLocString = entry.Value["zh-CN"]; break;
                        case "russian": steamLocString = entry.Value["ru-RU"]; break;
                        case "japanese": steamLocString = entry.Value["ja-JP"]; break;
                        case "polish": steamLocString = entry.Value["pl-PL"]; break;
                        case "brazilian": steamLocString = entry.Value["pt-BR"]; break;
                        case "latam": steamLocString = entry.Value["es-MX"]; break;
                        default: steamLocString = entry.Value["en-US"]; break;
                    }

                    Model.VdfString entryNode = new Model.VdfString(steamToken, steamLocString);
                    tokensNode.Add(entryNode);
                }
            }

            StringBuilder sb = new StringBuilder();
            steamRoot.Write(sb, 0);
            string finalOutput = sb.ToString();

            // The file goes through P4.AddFile and P4.CheckoutFile in the project's pending
            // changelist before its contents are replaced.
            string targetChangelist = P4.FindOrCreateChangelist(GetPendingChangelist(m_Project));
            P4.AddFile(targetChangelist, m_SteamVdfPath);
            P4.CheckoutFile(targetChangelist, m_SteamVdfPath);
            File.WriteAllText(m_SteamVdfPath, finalOutput);
        }

        /// <summary>
        /// Writes one JPEG per Steam achievement into the VDF's directory, named after its icon
        /// with the extension changed, so icons/Win.png becomes Win.jpg. Two achievements whose
        /// icons share a file name write the same output. The locked icon always goes to
        /// locked64.jpg. Here CheckoutFile runs before the write and AddFile after it.
        /// </summary>
        private void ExportAchievements()
        {
            string destDir = m_Project.SteamLocalizationPath;
            destDir = Path.GetDirectoryName(destDir);
            string targetChangelist = P4.FindOrCreateChangelist(GetPendingChangelist(m_Project));
            foreach (Model.Achievement entry in m_Project.Achievements)
            {
                if (entry.IsForSteam())
                {
                    string source = entry.SCIconPath;
                    string dest = Path.Combine(destDir, Path.GetFileNameWithoutExtension(source) + ".jpg");
                    P4.CheckoutFile(targetChangelist, dest);
                    ResizeImageForSteam(source, dest);
                    P4.AddFile(targetChangelist, dest);
                }
            }

            string lockedSource = m_Project.SteamLockedIconPath;
            string lockedDest = Path.Combine(destDir, "locked64.jpg");
            P4.CheckoutFile(targetChangelist, lockedDest);
            ResizeImageForSteam(lockedSource, lockedDest);
            P4.AddFile(targetChangelist, lockedDest);
        }

        private readonly Size steamSize = new Size(64, 64);

        /// <summary>
        /// Stretches the whole source onto a 64x64 canvas without keeping its aspect ratio, so a
        /// 128x64 image is squeezed to half its width. It then encodes the result as JPEG at
        /// quality 100 over finalPath.
        /// </summary>
        private void ResizeImageForSteam(string path, string finalPath)
        {
            GameConfigImage image = ImageController.LoadImage(path);

            Bitmap resized = new Bitmap(steamSize.Width, steamSize.Height);
            using (Graphics graph = Graphics.FromImage(resized))
            {
                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graph.DrawImage(image.Image, new Rectangle(0, 0, steamSize.Width, steamSize.Height));
            }
            // First throws if no JPEG encoder is available, which Execute then reports as a
            // failure.
            ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters encoderParams = new EncoderParameters() { Param = new[] { new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L) } };
            // Written through a stream, as Mono maps a path's \ only for file access.
            using (Stream file = File.Create(finalPath))
            {
                resized.Save(file, jpegCodec, encoderParams);
            }
            encoderParams.Dispose();
            resized.Dispose();
        }

        /// <summary>
        /// Runs the three steps in order and stops at the first exception. If only the image step
        /// fails, the VDF has already been rewritten, so a Failed result can follow a partial
        /// export.
        /// </summary>
        public static eTaskResult Execute(Model.Project project, TaskControl c)
        {
            try
            {
                c.AddMessage("Exporting Steam achievements strings");
                SteamWriter writer = new SteamWriter(project);
                writer.ParseSteamVdf(project);
                writer.ExportSteamVdf();

                c.AddMessage("Exporting Steam achievements images");
                writer.ExportAchievements();

                return eTaskResult.Success;
            }
            catch (Exception ex)
            {
                c.AddException(ex);
                return eTaskResult.Failed;
            }    
        }

        /// <summary>
        /// Private, so instances come only from Execute; both collections start empty and are
        /// filled by ParseSteamVdf.
        /// </summary>
        private SteamWriter(Project p)
        {
            m_Project = p;
            SteamLanguages = new List<string>();
            SteamMaps = new Dictionary<string,GameConfigString>();
        }


    }
}
