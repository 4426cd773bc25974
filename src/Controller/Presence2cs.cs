/*
 * Writes a C# script mirroring the C++ presence data. It contains a RichPresenceType enum over the
 * presence strings, one enum per set listing its members, payload structs sized by token count,
 * and one static setter per presence string. Numbering follows positions in RichPresenceStrings,
 * RichPresenceSets and each set's Members, the same lists the C++ generator numbers. Create stops
 * before checkout or writing when the target path is not mapped; otherwise it writes everything in
 * one pass and adds the file to the changelist.
 */
using ServiceConfig.Model;
using ServiceConfig.View;
using System.IO;
using System.Linq;

namespace ServiceConfig.Controller
{
    public class Presence2cs : Project2c
    {
        public static eTaskResult Create(Project project, TaskControl c)
        {
            string path = project.RichPresenceCSharpPath;
            c.AddMessage("Exporting Presence C# script - Finding ServiceConfig changelist in P4");
            string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            c.AddMessage("Exporting Presence C# script - Adding/Checking out " + path + " in P4");
            // An unmapped path fails the task with an error before any file is checked out or
            // opened.
            if (false == P4.IsFileMapped(path))
            {
                c.AddError("File \"" + path + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, path);

            c.AddMessage("Exporting Presence C# script - Writing enums...");
            ClearReadonly(path);
            OpenFile(path);

            Comment("");
            WriteDoNotEditWarning("Presence2cs");
            Comment("");
            Comment("Rich presence helper functions and the set of enums used to apply rich presence");

            Write("namespace " + project.CSharpScriptNamespace);
            Write("{");
            // Every ++TabIndex after an opening brace is matched by --TabIndex before its closing
            // brace; the last two close the class and the namespace.
            ++TabIndex;

            Write("public enum RichPresenceType");
            Write("{");
            ++TabIndex;

            int i = 0;
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                // Only the last entry has no comma. With three strings this emits "A = 0,", "B =
                // 1," and "C = 2".
                Write(string.Format("{0} = {1}{2}", ToBumpyCase(presenceString.StringName), i, (i == project.RichPresenceStrings.Count - 1) ? "" : ","));
                ++i;
            }

            --TabIndex;
            Write("}");

            i = 0;
            foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
            {
                string setName = ToBumpyCase(presenceSet.SetName);

                AddWhitespace(1);
                Comment(string.Format("Set members for {0}", setName));

                string comment = "Used by presence enums: ";
                // Lists every presence string whose raw Tokens contain this SetName. If none do,
                // the comment is just the label with nothing after it.
                foreach (RichPresenceString presenceString in project.RichPresenceStrings)
                {
                    if ( presenceString.Tokens.Contains(presenceSet.SetName))
                    {
                        comment += ToBumpyCase(presenceString.StringName)+ ",";
                    }
                }

                if ( comment.EndsWith(",") )
                {
                    comment = comment.Substring(0, comment.Length - 1);
                }

                Comment(comment);

                Write(string.Format("public enum {0}", setName));
                Write("{");
                ++TabIndex;
                for (int j = 0; j < presenceSet.Members.Count; ++j )
                {
                    // The '!' split runs on the converted key, and the platform part goes only
                    // into the trailing comment. The C# enum keeps every member, numbered by
                    // position j.
                    string key = ToBumpyCase(presenceSet.Members[j].Key);
                    int bangIndex = key.IndexOf('!');
                    if ( 0 <= bangIndex )
                    {
                        string varPart = key.Substring(0, bangIndex);
                        string platformName = key.Substring(bangIndex+1);
                        Write(string.Format("{0} = {1}{2} // [{3} ONLY] - {4}", varPart, j, (j == presenceSet.Members.Count - 1) ? "" : ",", platformName, presenceSet.Members[j][Global.ENGLISH]));
                    }
                    else
                    {
                        Write(string.Format("{0} = {1}{2} // {3}", key, j, (j == presenceSet.Members.Count - 1) ? "" : ",", presenceSet.Members[j][Global.ENGLISH]));
                    }
                }
                --TabIndex;
                Write("}");
            }

            c.AddMessage("Exporting Presence Script Utility - Writing functions...");
            // Finds the largest token count and marks each count in use. With strings having 0, 2
            // and 2 tokens, maxTokens is 2 and the flags are [true, false, true], so only
            // RichPresenceData0 and RichPresenceData2 are emitted.
            int maxTokens = 0;
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                if ( presenceString.Tokens.Count > maxTokens )
                {
                    maxTokens = presenceString.Tokens.Count;
                }
            }

            bool[] tokenCountFlags = new bool[maxTokens + 1];
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                tokenCountFlags[presenceString.Tokens.Count] = true;
            }


            AddWhitespace(1);
            Write("public class RichPresence");
            Write("{");
            ++TabIndex;

            // The zero-token struct gets a placeholder field so it is not empty.
            if ( tokenCountFlags[0] )
            {
                AddWhitespace(1);
                Write("private struct RichPresenceData0");
                Write("{");
                ++TabIndex;

                Write("private int _unusedToken; // Needed for C++");
                --TabIndex;
                Write("}");
            }

            for (int tokenCount = 1; tokenCount <= maxTokens; ++tokenCount)
            {
                if (tokenCountFlags[tokenCount])
                {
                    AddWhitespace(1);
                    Write(string.Format("private struct RichPresenceData{0}", tokenCount));
                    Write("{");
                    ++TabIndex;

                    for (int j = 0; j < tokenCount; ++j)
                    {
                        Write(string.Format("public int TokenIndex{0};", j));
                    }

                    --TabIndex;
                    Write("}");
                }
            }

            AddWhitespace(1);

            Comment("Public functions for setting console specific rich presence values");
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                string args = "";
                string methodArgs = ToBumpyCase(presenceString.StringName);
                for (int j = 0; j < presenceString.Tokens.Count; ++j)
                {
                    if (j != 0 )
                    {
                        args += ", ";
                    }
                    // Each token contributes one parameter: its type from ToBumpyCase and its name
                    // from Scriptify, joined with ", ".
                    args += string.Format("{0} {1}", ToBumpyCase(presenceString.Tokens[j]), Scriptify(presenceString.Tokens[j]));
                }
                Write(string.Format("public static void SetRichPresence{0}({1})", methodArgs, args));
                Write("{");
                ++TabIndex;

                // The struct chosen by token count always exists, because every count used by a
                // string was flagged above.
                Write(string.Format("RichPresenceData{0} rpData = new RichPresenceData{0}();", presenceString.Tokens.Count));

                for (int j = 0; j < presenceString.Tokens.Count; ++j)
                {
                    // Each enum argument is stored as an int in the field for its position and
                    // then logged with its value interpolated.
                    Write(string.Format("rpData.TokenIndex{0} = (int){1};", j, Scriptify(presenceString.Tokens[j])));
                    Write(string.Format("Log.Debug1(LogChannel.ServiceConfig, $\"SetRichPresence{0} setting ", methodArgs) + "{" + Scriptify(presenceString.Tokens[j]) + "}\");");
                }

                // The presence type, the filled struct and the token count are handed to
                // ServiceConfig.SetRichPresence together.
                Write(string.Format("ServiceConfig.SetRichPresence(RichPresenceType.{0}, rpData, {1});", methodArgs, presenceString.Tokens.Count));

                --TabIndex;
                Write("}");
                AddWhitespace(1);

            }

            --TabIndex;
            Write("}");

            --TabIndex;
            Write("} //namespace");

            CloseFile();

            P4.AddFile(changelist, path);

            c.AddMessage("Success");
            return eTaskResult.Success;
        }
    }
}
