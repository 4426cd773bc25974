/*
 * Generates a C++ header and source pair for rich presence from the project's presence strings and
 * sets, then adds both to one changelist. CreatePresence works in a single pass. It writes the .h
 * with two enums and the static declarations and closes it. It then opens the .cpp beside it and
 * writes a switch-based body for each declared function. Enum values come from list positions in
 * RichPresenceStrings and RichPresenceSets, so every generated switch and the callback numbers in
 * SetupXboxEvents depend on those lists keeping one order throughout the call.
 */
using ServiceConfig.Model;
using ServiceConfig.View;
using System.IO;
using System.Linq;

namespace ServiceConfig.Controller
{
    public class Presence2c :  Project2c
    {
        /// <summary>
        /// Name of the generated C++ class, used for the class declaration, the inline constructor
        /// and EndClass. The .cpp bodies below spell CPresence literally, so the two must stay
        /// equal.
        /// </summary>
        private static string PRESENCE_CLASS = "CPresence";
        /// <summary>
        /// Include-guard token passed to both CreateFileHeader and CreateFileFooter, so the guard
        /// that opens the header is the one that closes it.
        /// </summary>
        private static string PRESENCE_H = "PRESENCE_H";

        /// <summary>
        /// Every path that reaches the end returns Success; this method has no Failed return of its
        /// own.
        /// </summary>
        public static eTaskResult CreatePresence(Project project, TaskControl c)
        {
            string file = project.RichPresenceUtilPath;
            // On C++, this path will be "....code/Network/presenceutil.h"
            string directoryPath = Path.GetDirectoryName(file);
            // Get clean "presenceutil" name without extentions
            string fileNameClean = Path.GetFileNameWithoutExtension(file);

            // The header name is always rebuilt with a .h extension, whatever extension
            // RichPresenceUtilPath has. For example, "X\presenceutil.cpp" gives
            // "X\presenceutil.h".
            string fileNameH = string.Format("{0}\\{1}.h", directoryPath, fileNameClean);

            c.AddMessage("Exporting Presence Util - Finding ServiceConfig changelist in P4");
            // One changelist serves both generated files, and both are added to it at the end.
            string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            c.AddMessage("Exporting Presence Util - Adding/Checking out " + fileNameH + " in P4");
            P4.CheckoutFile(changelist, fileNameH);

            c.AddMessage("Exporting Presence Util - Writing PresenceUtil.h...");
            // The header is checked out first, then its read-only flag is cleared, and only then
            // is it opened for writing.
            ClearReadonly(fileNameH);
            OpenFile(fileNameH);

            WriteSolvitraHeader("presenceutil.h"); // The file is called PresenceUtil.h

            CreateFileHeader("Presence2c", project.TitleName, PRESENCE_H);
            AddWhitespace(1);

            BeginClass(PRESENCE_CLASS);

            WriteAccessModifier("public:");
            AddWhitespace(1);

            // Enum for PresenceIds
            Write("enum ePresenceIds");
            OpenBrace();
            
            // Enum values are list positions. With strings A, B and C this emits A = 0, B = 1, C =
            // 2 and PRESENCE_COUNT = 3, each entry with its English text as a trailing comment.
            int i = 0;
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                Write(string.Format("{0} = {1}, // {2}", presenceString.StringName, i, presenceString.PresenceString[Global.ENGLISH]));
                ++i;
            }
            // The count entry has no trailing comma and equals the number of strings; with an
            // empty list it is PRESENCE_COUNT = 0.
            Write(string.Format("PRESENCE_COUNT = {0}", i));
            CloseBraceWithSemicolon();
            AddWhitespace(1);

            Write("enum eSetIds");
            OpenBrace();

            // The set enum is numbered the same way. SET_COUNT, one past the last set, is what
            // GetSetByTokenIndex returns when no set applies.
            i = 0;
            foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
            {
                Write(string.Format("{0} = {1}, // {2}", presenceSet.SetName, i, presenceSet.SetDescription));
                ++i;
            }
            Write(string.Format("SET_COUNT = {0}", i));
            CloseBraceWithSemicolon();
            AddWhitespace(1);

            // Write constructor
            Write(string.Format("{0}() {1}{2}", PRESENCE_CLASS, "{", "}"));
            AddWhitespace(1);

            // Write public member functions
            Write("// PURPOSE");
            Write("//   Returns 'true' if the presence ID is within the valid range (0 - COUNT)");
            // These declarations must match the signatures written into the .cpp later, including
            // GetSetLabel taking eSetIds while most others take int.
            Write("static bool GetIsValid(int presenceid);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the string representation of the string corresponding to presenceId");
            Write("static const char* GetLabel(int presenceId);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the string representation of the set corresponding to setId");
            Write("static const char* GetSetLabel(eSetIds setId);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the number of tokens expected in the string corresponding to presenceId");
            Write("static int GetCountOfTokens(int presenceid);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the set within the presenceId-based string at the given index.");
            Write("static eSetIds GetSetByTokenIndex(int presenceid, int tokenIndex);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the token index of a set within the string corresponding to presenceId");
            Write("static int GetTokenIndexBySet(int presenceid, eSetIds setId);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the number of members within a set");
            Write("static unsigned GetNumSetMembers(eSetIds setId);");
            AddWhitespace(1);

            Write("// PURPOSE");
            Write("//   Returns the string representation of the set member at the corresponding setId and member idx");
            Write("static const char* GetSetMemberString(eSetIds setId, int memberIdx);");
            AddWhitespace(1);
           
            // SetupXboxEvents is declared only under LORVIVIO_XBL, the same guard that wraps its
            // definition in the .cpp.
            WriteRaw("#if LORVIVIO_XBL");

            Write("// PURPOSE");
            Write("static void SetupXboxEvents();");
            WriteRaw("#endif // LORVIVIO_XBL");
            AddWhitespace(1);

            EndClass(PRESENCE_CLASS);
            // The footer must use the same guard token as CreateFileHeader so the header's
            // conditional closes.
            CreateFileFooter(project.TitleName, PRESENCE_H);

            // Close .h file
            CloseFile();

            // Now do .cpp

            string fileNameCpp = Path.ChangeExtension(fileNameH, ".cpp");
            c.AddMessage("Exporting Presence Util - Adding/Checking out " + fileNameCpp + " in P4");
            P4.CheckoutFile(changelist, fileNameCpp);

            c.AddMessage("Exporting Presence Util - Writing PresenceUtil.cpp...");
            ClearReadonly(fileNameCpp);
            OpenFile(fileNameCpp);

            // When RichPresenceCSharpPath is null or empty, useNewGen is true. That selects the
            // Network/xlast manifests, Events_durango.h and the events_gdk/events_durango
            // callbacks. Otherwise the Network/ServiceConfig paths, XblEvents.h and events_xbl are
            // used.
            bool useNewGen = string.IsNullOrEmpty(project.RichPresenceCSharpPath);

            WriteSolvitraHeader("presenceutil.cpp"); // The file is called PresenceUtil.cpp
            WriteDoNotEditWarning("Presence2c");

            WriteInclude("presenceutil.h");
            AddWhitespace(1);

            WriteRaw("#if LORVIVIO_XDK");
            WriteInclude(useNewGen ? "Network/live/Events_durango.h" : "Network/live/XblEvents.h");
            WriteInclude(useNewGen ? "Network/xlast/Events.man.h" : "Network/ServiceConfig/Events.man.h");
            WriteRaw("#endif // LORVIVIO_XDK");
            AddWhitespace(1);

            // The GDK branch always includes XblEvents.h; only the GdkEvents manifest path depends
            // on useNewGen.
            WriteRaw("#if LORVIVIO_GDK");
            WriteInclude("Network/live/XblEvents.h");

            WriteInclude("system/xtl.h");

            WriteRaw("#include <objbase.h>");
            // The MSVC warning state is pushed before the services header and the manifest include
            // and popped after them, so warnings 4668, 4267 and 4100 stay disabled only for those
            // headers.
            WriteRaw("#pragma warning(push)");
            WriteRaw("#pragma warning(disable: 4668)");
            WriteRaw("#pragma warning(disable: 4267)");
            WriteRaw("#pragma warning(disable: 4100)");
            WriteRaw("#include <xsapi-c/services_c.h>");

            WriteInclude(useNewGen ? "Network/xlast/GdkEvents.man.h" : "Network/ServiceConfig/GdkEvents.man.h");
            WriteRaw("#pragma warning(pop)");
            WriteRaw("#endif // LORVIVIO_GDK");
            AddWhitespace(1);

            WriteInclude("atl/functor.h");
            WriteInclude("fwnet/netchannel.h");
 
            Write("#include <string.h>");
            AddWhitespace(1);

            // The subchannel line is built from the project's own macro name. __net_channel is
            // then redefined to net_presenceutil for the code that follows.
            Write(string.Format("{0}(net, presenceutil, DIAG_SEVERITY_DEBUG3)", project.RageDefineSubchannelDefine));
            Write("#undef __net_channel");
            Write("#define __net_channel net_presenceutil");
            //
            // Is Valid
            //
            AddWhitespace(1);
            
            // Ids listed in ePresenceIds set ret to true; anything else, such as -1 or
            // PRESENCE_COUNT, falls through the switch and returns false.
            Write("bool CPresence::GetIsValid(int presenceid)");
            OpenBrace();
            Write("bool ret = false;");
            Write("switch(presenceid)");
            OpenBrace();
            foreach ( RichPresenceString presenceString in project.RichPresenceStrings )
            {
                Write(string.Format("case {0}: // {1}", presenceString.StringName, presenceString.PresenceString[Global.ENGLISH]));
                OpenBrace();
                Write("ret = true;");
                Write("break;");
                CloseBrace("");
            }
            CloseBrace("");
            Write("return ret;");
            CloseBrace("");
            AddWhitespace(1);

            //
            // Get Label (return string representation of string at index)
            //
            Write("const char* CPresence::GetLabel(int presenceId)");
            OpenBrace();
            Write("switch(presenceId)");
            OpenBrace();
            // GetLabel returns the identifier name itself as a string literal, not the English
            // text. An unknown id asserts and returns an empty string.
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                Write(string.Format("case {0}: // {1}", presenceString.StringName, presenceString.PresenceString[Global.ENGLISH]));
                Write(string.Format("   return \"{0}\";", presenceString.StringName));
                              
            }
            Write("default:");
            Write("   gnetAssertf(false, \"String at specified index %d does not exist\", presenceId); return \"\";");
            CloseBrace("");
            CloseBrace("");
            AddWhitespace(1);

            //
            // Get Set Label (return string representation of set at index)
            //
            Write("const char* CPresence::GetSetLabel(CPresence::eSetIds setId)");
            OpenBrace();
            Write("switch(setId)");
            OpenBrace();
            i = 0;
            // GetSetLabel maps each set to its SetName; an unknown setId asserts and returns an
            // empty string.
            foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
            {
                Write(string.Format("case {0}: // {1}", presenceSet.SetName, presenceSet.SetDescription));
                Write(string.Format("   return \"{0}\";", presenceSet.SetName));
                ++i;
            }
            Write("default:");
            Write("   gnetAssertf(false, \"Set at specified index %d does not exist\", setId); return \"\";");
            CloseBrace("");            
            CloseBrace("");
            AddWhitespace(1);

            //
            //  Get Count Of Tokens (how many pieces a presence string has)
            //
            Write("int CPresence::GetCountOfTokens(int presenceid)");
            OpenBrace();
            Write("int ret = 0;");
            Write("switch(presenceid)");
            OpenBrace();
            i = 0;
            // The generated value is the token count of each string; ids outside the enum return
            // 0.
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                Write(string.Format("case {0}: // {1}", presenceString.StringName, presenceString.PresenceString[Global.ENGLISH]));
                OpenBrace();
                Write(string.Format("ret = {0};", presenceString.Tokens.Count));
                Write("break;");
                CloseBrace("");
            }
            CloseBrace("");
            Write("return ret;");
            CloseBrace("");
            AddWhitespace(1);

            // 
            // Get Set By Token Index (returns set at nth token index in presence string)
            //
            Write("CPresence::eSetIds CPresence::GetSetByTokenIndex(int presenceid, int tokenIndex)");
            OpenBrace();
            // SET_COUNT is returned for unknown ids, for strings with no tokens, and for a
            // tokenIndex that no case matches.
            Write("eSetIds setId = SET_COUNT;");
            // Casting to void is the usual C++ way to mark the parameter as used. tokenIndex is
            // only referenced by strings with two or more tokens, and no such string may exist.
            Write("(void)tokenIndex;");
            Write("switch(presenceid)");
            OpenBrace();
            i = 0;
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                Write(string.Format("case {0}: // {1}", presenceString.StringName, presenceString.PresenceString[Global.ENGLISH]));
                OpenBrace();
                if ( presenceString.Tokens.Count != 0 )
                {
                    // With a single token, setId is assigned without looking at tokenIndex, so
                    // every index returns that one set.
                    if ( presenceString.Tokens.Count == 1 )
                    {
                        string token = presenceString.Tokens[0];
                        string setDescription = "";
                        // setIdx is found by linear search and only feeds the trailing comment. If
                        // the token matches no set, it ends at the number of sets and the
                        // description stays empty.
                        int setIdx = 0;
                        foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
                        {
                            if ( presenceSet.SetName == token )
                            {
                                setDescription = presenceSet.SetDescription;
                                break;
                            }
                            ++setIdx;
                        }
                        Write(string.Format("setId = {0}; // ({1}) {2}", token, setIdx, setDescription));
                    }
                    else
                    {
                        // With two or more tokens each position gets its own case. Tokens [X, Y]
                        // emit case 0: setId = X and case 1: setId = Y.
                        Write("switch(tokenIndex)");
                        OpenBrace();
                        for ( int j = 0; j < presenceString.Tokens.Count; ++j )
                        {
                            string token = presenceString.Tokens[j];
                            string setDescription = "";
                            int setIdx = 0;
                            foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
                            {
                                if (presenceSet.SetName == token)
                                {
                                    setDescription = presenceSet.SetDescription;
                                    break;
                                }
                                ++setIdx;
                            }
                            Write(string.Format("case {0}: setId = {1}; break; // ({2}) - {3}", j, token, setIdx, setDescription));
                        }
                        CloseBrace("");
                    }
                }
                Write("break;");
                CloseBrace("");
            }
            CloseBrace("");
            Write("return setId;");
            CloseBrace("");
            AddWhitespace(1);

            //
            // Get Token Index By Set (opposite of above)
            //
            Write("int CPresence::GetTokenIndexBySet(int presenceid, CPresence::eSetIds setId)");
            OpenBrace();
            // -1 is returned for unknown ids, for strings with no tokens, and for sets the string
            // does not use.
            Write("int tokenIndex = -1;");
            Write("switch(presenceid)");
            OpenBrace();
            i = 0;
            foreach (RichPresenceString presenceString in project.RichPresenceStrings)
            {
                Write(string.Format("case {0}: // {1}", presenceString.StringName, presenceString.PresenceString[Global.ENGLISH]));
                OpenBrace();
                if ( presenceString.Tokens.Count != 0 )
                {
                    Write("switch(setId)");
                    OpenBrace();
                    // Cases follow set order, not token order, and IndexOf gives the first
                    // position. With sets X then Y and Tokens [Y, X], this emits case X:
                    // tokenIndex = 1 and case Y: tokenIndex = 0. A set appearing twice in one
                    // string maps to its first index only.
                    for ( int j = 0; j < project.RichPresenceSets.Count; ++j )
                    {
                        RichPresenceSet presenceSet = project.RichPresenceSets[j];
                        if (presenceString.Tokens.Contains(presenceSet.SetName))
                        {
                            Write(string.Format("case {0}: tokenIndex = {1}; break; // {2}", presenceSet.SetName, presenceString.Tokens.IndexOf(presenceSet.SetName), presenceSet.SetDescription));
                        }
                    }
                    Write("default: break;");
                    CloseBrace("");
                }
                Write("break;");
                CloseBrace("");
            }
            CloseBrace("");
            Write("return tokenIndex;");
            CloseBrace("");
            AddWhitespace(1);

            // Get Num Set Members
            Write("unsigned CPresence::GetNumSetMembers(CPresence::eSetIds setId)");
            OpenBrace();
            Write("switch(setId)");
            OpenBrace();
            foreach(RichPresenceSet presenceSet in project.RichPresenceSets)
            {
                Write(string.Format("case {0}: ", presenceSet.SetName));
                Write(string.Format("   return {0};", presenceSet.Members.Count));
            }
            Write("default:");
            Write("   gnetAssertf(false, \"Set at specified index does not exist\");");
            Write("   return 0;");
            CloseBrace("");
            CloseBrace("");
            AddWhitespace(1);

            //
            // Get Set Member String Value
            //
            Write("const char* CPresence::GetSetMemberString(CPresence::eSetIds setId, int memberIdx)");
            OpenBrace();
            Write("switch(setId)");
            OpenBrace();
            i = 0;
            foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
            {
                Write(string.Format("case {0}: // {1}", presenceSet.SetName, presenceSet.SetDescription));
                OpenBrace();
                Write("switch(memberIdx)");
                OpenBrace();
                // memberIdx cases are positions in the set's Members list, the same numbering the
                // C# generator gives its set enums.
                for ( int j = 0; j < presenceSet.Members.Count; ++j )
                {
                    string key = presenceSet.Members[j].Key;
                    // A key of the form "Name!Plat" splits at its first '!'. "Name" is returned
                    // only where the macro from GetPlatformIfDef("Plat") is true; other builds
                    // assert and return an empty string.
                    int bangIndex = key.IndexOf('!');
                    if (bangIndex >= 0 )
                    {
                        string varPart = key.Substring(0, bangIndex);
                        string platformName = key.Substring(bangIndex + 1);
                        Write(string.Format("case {0}: // [{1} ONLY] - {2} - {3}", j, platformName, varPart, presenceSet.Members[j][Global.ENGLISH]));
                        OpenBrace();
                        Write(string.Format("#if {0}", GetPlatformIfDef(platformName)));
                        Write(string.Format("\treturn \"{0}\";", varPart));
                        Write("#else");
                        Write("\tgnetAssertf(false, \"Set member is not valid for this platform\");");
                        Write("\treturn \"\";");
                        Write("#endif");
                        CloseBrace("");
                    }
                    else
                    {
                        Write(string.Format("case {0}: // {1} - {2}", j, presenceSet.Members[j].Key, presenceSet.Members[j][Global.ENGLISH]));
                        OpenBrace();
                        Write(string.Format("return \"{0}\";", presenceSet.Members[j].Key));
                        CloseBrace("");
                    }
                }
                // Reached for a memberIdx outside the set's member count; the assert names the set
                // through GetSetLabel.
                Write("default: gnetAssertf(false, \"Member at specified index (%d) does not exist for set %s\", memberIdx, GetSetLabel(setId)); return \"\";");
                CloseBrace("");
                CloseBrace("");
                Write("break;");                
            }
            // Reached for a setId that is not one of the listed sets.
            Write("default: gnetAssertf(false, \"Set at specified index (%d) does not exist\", (int)setId); return \"\";");
            CloseBrace("");
            CloseBrace("");
            AddWhitespace(1);

            //
            // Setup Xbox Events
            //
            WriteRaw("#if LORVIVIO_XBL");
            Write("void CPresence::SetupXboxEvents()");
            OpenBrace();
            // Callback numbers are set indices: i was last reset to 0 before GetSetMemberString
            // and is reset again for the XDK branch, so with 3 sets each branch passes 0 to 2.
            if (useNewGen)
            {
                WriteRaw("#if LORVIVIO_GDK");
                // Each set's registration sits inside its own EventEnabled guard. i++ runs in the
                // generator, so a set whose macro is undefined still uses up its number, and the
                // other sets keep their list positions as callback numbers.
                foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
                {
                    WriteRaw(string.Format("#if defined(EventEnabled{0})", presenceSet.SetName));
                    Write(string.Format("{0}::SetPresenceCallback({1}, MakeFunctorRet(&EventWrite{2}));", "events_gdk", i++, presenceSet.SetName));
                    WriteRaw(string.Format("#endif // defined(EventEnabled{0})", presenceSet.SetName));
                }
                WriteRaw("#elif LORVIVIO_XDK");
                i = 0;
                foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
                {
                    WriteRaw(string.Format("#if defined(EventEnabled{0})", presenceSet.SetName));
                    Write(string.Format("{0}::SetPresenceCallback({1}, MakeFunctorRet(&EventWrite{2}));", "events_durango", i++, presenceSet.SetName));
                    WriteRaw(string.Format("#endif // defined(EventEnabled{0})", presenceSet.SetName));
                }
                WriteRaw("#endif");
            }
            else
            {
                // Without the new generation there is no GDK/XDK split: a single list registers
                // every set against events_xbl.
                foreach (RichPresenceSet presenceSet in project.RichPresenceSets)
                {
                    WriteRaw(string.Format("#if defined(EventEnabled{0})", presenceSet.SetName));
                    Write(string.Format("{0}::SetPresenceCallback({1}, MakeFunctorRet(&EventWrite{2}));", "events_xbl", i++, presenceSet.SetName));
                    WriteRaw(string.Format("#endif // defined(EventEnabled{0})", presenceSet.SetName));
                }
            }
            CloseBrace("");
            WriteRaw("#endif // LORVIVIO_XBL");
            AddWhitespace(1);

            // Close .cpp file
            CloseFile();

            // Both files are added only after each has been written and closed.
            P4.AddFile(changelist, fileNameH);
            P4.AddFile(changelist, fileNameCpp);

            c.AddMessage("Success");
            return eTaskResult.Success;
        }
    }
}
