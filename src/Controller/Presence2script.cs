/*
 * Exports the project's rich presence data as generated script source: an enums file listing every
 * presence string and one enum per set, then a script file with data structs sized by token count
 * and one setter proc per presence string. CreatePresence runs a fixed sequence: find or create
 * the pending changelist, check out each target file, write the enums file, write the script file,
 * copy the enums file to the C# source path, then add all three files to the changelist. All
 * output goes through the unqualified OpenFile, Write, Comment and CloseFile calls, with TabIndex
 * as shared indentation state, so one file is written at a time between OpenFile and CloseFile.
 */
using System;
using System.IO;
using ServiceConfig.View;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    public class Presence2script : Project2c
    {
        /// <summary>
        /// Returns Failed at the first unmapped target, before anything for the later files is
        /// checked out or written; a failed copy to the C# path only adds warnings and the task
        /// still returns Success.
        /// </summary>
        public static eTaskResult CreatePresence(Project project, TaskControl c)
        {
            // Raise the change P4
            c.AddMessage("Exporting Presence Script Utility - Finding ServiceConfig changelist in P4");
            string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            // *** RICH PRESENCE ENUMS
            string richPresenceEnumsPath = project.RichPresenceEnumsScriptPath;

            // Ensure the file is checked out
            c.AddMessage("Exporting Presence Script Utility - Adding/Checking out " + richPresenceEnumsPath + " in P4");
            if (!P4.IsFileMapped(richPresenceEnumsPath))
            {
                c.AddError("File \"" + richPresenceEnumsPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, richPresenceEnumsPath);
            // *** RICH PRESENCE ENUMS - C# form
            string richPresenceEnumsCSharpPath = project.RichPresenceSrcEnumsPath;

            // Ensure the file is checked out
            c.AddMessage("Exporting Presence Script Utility - Adding/Checking out " + richPresenceEnumsCSharpPath + " in P4");
            if (!P4.IsFileMapped(richPresenceEnumsCSharpPath))
            {
                c.AddError("File \"" + richPresenceEnumsCSharpPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, richPresenceEnumsCSharpPath);

            c.AddMessage("Exporting Presence Script Utility - Writing presence_enums.h...");
            // Clearing the read-only flag first keeps OpenFile from failing when the workspace
            // copy is read-only.
            ClearReadonly(richPresenceEnumsPath);
            OpenFile(richPresenceEnumsPath);

            Comment("");
            WriteDoNotEditWarning("Presence2script");
            Comment("");

            // Write the Comment
            Comment("PURPOSE");
            Comment("   Enum with all presence ids");

            // Start the data enum
            Write("ENUM PRESENCE_ENUM");
            // TabIndex indents the enum members; each increment is paired with a decrement before
            // ENDENUM, or every later line would stay indented.
            TabIndex++;
            {
                // Write the presence strings
                int i = 0;
                foreach (RichPresenceString s in project.RichPresenceStrings)
                {
                    // Values run from 0 in list order and only the last member has no trailing
                    // comma, e.g. three strings give "A = 0,", "B = 1,", "C = 2"; reordering
                    // RichPresenceStrings renumbers every id.
                    Write($"{s.StringName} = {i}{(i == (project.RichPresenceStrings.Count - 1) ? "" : ",")}");
                    ++i;
                }
            }
            // CloseBrace the data enum
            TabIndex--;
            Write("ENDENUM");

            // Write the sets
            {
                foreach (var set in project.RichPresenceSets)
                {
                    AddWhitespace(1);

                    // Write the Comment
                    Comment("PURPOSE");
                    Comment($"   Set members for {set.SetName}");
                    string commentResult = "   Used by presence enums: ";
                    foreach (RichPresenceString s in project.RichPresenceStrings)
                    {
                        // A presence string counts as a user of this set when its Tokens contain
                        // the set name, so tokens are set names.
                        if (s.Tokens.Contains(set.SetName))
                        {
                            commentResult += s.StringName + ",";
                        }
                    }
                    // Drops the trailing comma; when no string uses the set, the comment ends
                    // right after the label.
                    if (commentResult.EndsWith(","))
                    {
                        commentResult = commentResult.Substring(0, commentResult.Length - 1);
                    }
                    Comment(commentResult);

                    // Start the data enum
                    Write($"ENUM {set.SetName}");
                    TabIndex++;
                    {
                        // Write the set member strings
                        for (int j = 0; j < set.Members.Count; j++)
                        {
                            string key = set.Members[j].Key;
                            // A '!' splits the key into token and platform, e.g. "KEY!PLAT" at
                            // index 0 writes "KEY = 0, // [PLAT ONLY] - " plus the English text.
                            // The value is the member's index in either case.
                            int bangIndex = key.IndexOf('!');
                            if (bangIndex >= 0) // the key is platform specific!
                            {
                                string platformLessToken = key.Substring(0, bangIndex);
                                string platform = key.Substring(bangIndex + 1);

                                Write($"{platformLessToken} = {j}{(j == (set.Members.Count - 1) ? "" : ",")} // [{platform} ONLY] - {set.Members[j][Global.ENGLISH]}");
                            }
                            else
                            {
                                Write($"{key} = {j}{(j == (set.Members.Count - 1) ? "" : ",")} // {set.Members[j][Global.ENGLISH]}");
                            }
                        }
                    }
                    // CloseBrace the data enum
                    TabIndex--;
                    Write("ENDENUM");
                }
            }
            CloseFile();

            // *** RPESCH
            string richPresenceScriptPath = project.RichPresenceScriptPath;

            // Ensure the file is checked out
            c.AddMessage("Exporting Presence Script Utility - Adding/Checking out " + richPresenceScriptPath + " in P4");
            if (!P4.IsFileMapped(richPresenceScriptPath))
            {
                c.AddError("File \"" + richPresenceScriptPath + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, richPresenceScriptPath);

            c.AddMessage("Exporting Presence Script Utility - Writing rich_presence.sch...");
            ClearReadonly(richPresenceScriptPath);
            OpenFile(richPresenceScriptPath);

            Comment("╒═════════════════════════════════════════════════════════════════════════════╕");
            ScrHeader("SP Rich Presence Public Header");
            ScrHeader("Public commands for setting console specific rich presence values");
            Comment("╘═════════════════════════════════════════════════════════════════════════════╛");
            Comment("");

            WriteDoNotEditWarning("Presence2script");

            // Write the includes
            Write("USING \"presence_enum.sch\"");

            // Find the highest number of tokens
            int maxTokensCount = 0;
            // maxTokensCount stays 0 when there are no presence strings, and then only
            // RICH_PRESENCE_DATA_0 is written.
            foreach (var s in project.RichPresenceStrings)
            {
                if (s.Tokens.Count > maxTokensCount)
                {
                    maxTokensCount = s.Tokens.Count;
                }
            }

            // Write the structs with numbers of arguments we need
            AddWhitespace(1);
            // The zero-token struct carries a single placeholder field so that procs without
            // tokens still have a struct to pass.
            Write("STRUCT RICH_PRESENCE_DATA_0");
            Write(" INT unusedToken");
            Write("ENDSTRUCT");
            // Struct i gets fields tokenIndex0 to tokenIndex(i-1); with a maximum of 2 this writes
            // _0, _1 with tokenIndex0, and _2 with tokenIndex0 and tokenIndex1.
            for (int i = 1; i <= maxTokensCount; ++i)
            {
                AddWhitespace(1);
                Write($"STRUCT RICH_PRESENCE_DATA_{i}");
                for (int j = 0; j < i; ++j)
                {
                    Write($" INT tokenIndex{j}");
                }
                Write("ENDSTRUCT");
            }

            // Write the procs
            foreach (var s in project.RichPresenceStrings)
            {
                AddWhitespace(1);

                // Write the headers
                string procArgs = "";
                for (int i = 0; i < s.Tokens.Count; ++i)
                {
                    if (i != 0) { procArgs += ", "; }
                    // Each parameter is typed by the token, which is the set's enum name, and
                    // named by Scriptify of that token; tokens are comma separated with no comma
                    // before the first.
                    procArgs += $"{s.Tokens[i]} {Scriptify(s.Tokens[i])}";
                }
                Write($"PROC SET_RICH_PRESENCE_{s.StringName}({procArgs})");
                // Inside the proc
                {
                    TabIndex++;

                    // Set the arguments
                    Write($"RICH_PRESENCE_DATA_{s.Tokens.Count} rpData");
                    for (int i = 0; i < s.Tokens.Count; ++i)
                    {
                        // Each argument's enum value goes into the field with the same position as
                        // its token.
                        Write($"rpData.tokenIndex{i} = ENUM_TO_INT({Scriptify(s.Tokens[i])})");
                        Write($"CDEBUG1LN(DEBUG_SYSTEM, \"SET_RICH_PRESENCE_{s.StringName} setting \", ENUM_TO_STRING({Scriptify(s.Tokens[i])}))");
                    }

                    // Set the rich presence
                    Write($"NETWORK_SET_RICH_PRESENCE({s.StringName}, rpData, SIZE_OF(rpData), {s.Tokens.Count})");

                    TabIndex--;
                }
                Write("ENDPROC");
            }

            CloseFile();

            try
            {
                // The enums file is copied unchanged over any existing C# file; a failure here
                // only logs the message and stack trace as warnings.
                File.Copy(richPresenceEnumsPath, richPresenceEnumsCSharpPath, true);
            }
            catch (Exception e)
            {
                c.AddWarning("Could not copy enums to src");
                c.AddWarning(e.Message);
                c.AddWarning(e.StackTrace);
            }

            // Add it to the changelist
            P4.AddFile(changelist, richPresenceEnumsPath);
            P4.AddFile(changelist, richPresenceScriptPath);
            P4.AddFile(changelist, richPresenceEnumsCSharpPath);

            c.AddMessage("Success");

            return eTaskResult.Success;
        }
    }
}
