using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    public class PresenceImporter
    {
        /// <summary>
        /// Reads a translated text file into the project; the language comes from the file name,
        /// e.g. "FrenchRichPresence.txt" gives "french", which has to match a SolvitraName of a
        /// supported language.
        /// </summary>
        public static void ImportFromSolvitraTextFile(ref Project project, string path)
        {
            // Check that the file is something we are expecting to see.
            if (!path.Contains("RichPresence"))
            {
                MessageBox.Show($"File path '{path}' did not contain 'RichPresence'. Aborting Rich Presence import.", "Invalid file path");
                return;
            }

            // Now extract the language from the file name
            string fileName = Path.GetFileNameWithoutExtension(path).ToLower();
            string language = fileName.Replace("richpresence", "");

            // Now find the language object
            Language lang = project.SupportedLanguages.Find(a => a.SolvitraName == language);
            if (lang == null)
            {
                MessageBox.Show($"We mapped '{Path.GetFileName(path)}' to the language '{language}' but this was not enabled in this project's configuration.", "Language not found");
                return;
            }

            // Run through the file looking for appropriate data.
            int count = 0;
            string currentKey = string.Empty;
            foreach (string line in File.ReadLines(path))
            {
                // Any line holding '{' is skipped, so translated text containing a brace is never
                // imported.
                if (line.Contains('{') || string.IsNullOrEmpty(line)) // If the line has a '{' then it is a comment and we don't need to parse it.
                {
                    continue; // skip this line
                }

                // Parse this line
                int ib = line.IndexOf('[');
                int ie = line.IndexOf(']');
                // A "[KEY]" line sets the key; only the first non-comment line after it is taken
                // as the text, and the key is then cleared so later lines are ignored.
                if (ib >= 0 && ie > ib)
                {
                    currentKey = line.Substring(ib + 1, ie - ib - 1);
                    continue;
                }
                else if (!string.IsNullOrEmpty(currentKey))
                {
                    AddRichPresenceString(ref project, ref lang, currentKey, line.Trim());
                    currentKey = string.Empty; // reset key string
                    ++count;
                }
                // else not one of our strings
            }

            MessageBox.Show($"{count} localisations were imported for the '{language}' language", "Import Complete");
        }

        public static void AddRichPresenceString(ref Project project, ref Language lang, string key, string text)
        {
            // switch any ~n~ placeholders back to {n}
            for (int i = 0; i < 10; i++)
            {
                string tilded = "~" + i + "~";
                string braced = "{" + i + "}";
                text = text.Replace(tilded, braced);
            }

            // check the presence string dictionary for something to set.
            foreach (RichPresenceString s in project.RichPresenceStrings)
            {
                // Presence strings are searched before set members, and the first match wins; a
                // key found in neither is dropped without notice.
                if (s.StringName == key)
                {
                    s.PresenceString[lang.Code] = text; // we have the language and the key
                    return; // done!
                }
            }

            // the key wasn't found in the main rich presence sets, so check the sets inside rich presence sets.
            foreach (RichPresenceSet set in project.RichPresenceSets)
            {
                foreach (GameConfigString member in set.Members)
                {
                    if (member.Key == key)
                    {
                        member[lang.Code] = text;
                        return; // done
                    }
                }
            }

            // if we reach here, the key isn't in the project, we can't do anything for this at this time.
        }
    }
}
