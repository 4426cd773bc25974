/*
 * Generates the C++ achievement table for a project: a header that declares CAchievements with a
 * NUM_ACHIEVEMENTS constant and a static rlAchievementInfo array, and a source file whose Init()
 * fills one array slot per project achievement. Both output paths come from the directory and file
 * stem of project.AchievementsConfigPath. Each file is checked for mapping and checked out before
 * it is written. Both files go to P4.AddFile only after both have been written. Output goes
 * through the inherited OpenFile, Write and CloseFile calls, which share one open file, so each
 * file is closed before the next is opened.
 */
using System;
using System.IO;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    public class Achievements2c : Project2c
    {
        static string ACHIEVEMENTS_CLASS = "CAchievements";
        static string ACHIEVEMENTS_H = "ACHIEVEMENTS_H";

        public static View.eTaskResult CreateAchievements(Project project, View.TaskControl c)
        {
            try
            {
				string achPath = project.AchievementsConfigPath;
                string achFolderPath = Path.GetDirectoryName(achPath);
                string achFileNoExt = Path.GetFileNameWithoutExtension(achPath);
                // With AchievementsConfigPath "cfg\Ach.xml" this gives "cfg\Ach.h", and the next
                // line gives "cfg\Ach.cpp"; the separator is always a literal backslash.
                string achFilePathH = string.Format("{0}\\{1}.h", achFolderPath, achFileNoExt);
                string achFilePathCpp = string.Format("{0}\\{1}.cpp", achFolderPath, achFileNoExt);
			
                c.AddMessage("Exporting Achievements - Finding ServiceConfig changelist in P4");
                // This one changelist number is passed to both CheckoutFile calls and both AddFile
                // calls.
                string clnum = P4.FindOrCreateChangelist(GetPendingChangelist(project));
							
                c.AddMessage("Exporting Achievements - Adding/Checking out " + achFilePathH + " in P4");
                if(!P4.IsFileMapped(achFilePathH))
				{
					c.AddError("File \"" + achFilePathH + "\" is not mapped to workspace.");
					return View.eTaskResult.Failed;
				}
                P4.CheckoutFile(clnum, achFilePathH);
							
                c.AddMessage("Exporting Achievements - Writing Achievements.h...");
                ClearReadonly(achFilePathH);
                OpenFile(achFilePathH);
				WriteSolvitraHeader("Achievements.h");
                CreateFileHeader("Achievements2c", project.TitleName, ACHIEVEMENTS_H);
                AddWhitespace();
                Write("// rage includes");
                WriteInclude("rline/rlachievement.h");
                WriteInclude("atl/array.h");
                AddWhitespace();
                BeginClass(ACHIEVEMENTS_CLASS);
                Write("friend class AchMgr;");
                AddWhitespace();
                WriteAccessModifier("public:");
                Write(string.Format("{0}() {{}}", ACHIEVEMENTS_CLASS));
                Write("static void Init();");
                AddWhitespace();
                // This constant sizes the array in the header and in its definition, and the
                // Init() loop fills slots 0 to Count-1. With 3 achievements it is 3, and slots 0
                // to 2 are filled.
                Write(string.Format("static const int NUM_ACHIEVEMENTS = {0};", project.Achievements.Count));
                AddWhitespace();
                WriteAccessModifier("private:");
                Write("static atRangeArray<rlAchievementInfo, NUM_ACHIEVEMENTS> m_AchievementInfos;");
                AddWhitespace();
                EndClass(ACHIEVEMENTS_CLASS);
                CreateFileFooter(project.TitleName, ACHIEVEMENTS_H);
				CloseFile();

				c.AddMessage("Exporting Achievements - Adding/Checking out " + achFilePathCpp + " in P4");
                // This check runs after the header has already been written and closed. A failure
                // here returns with the new header written but neither file added.
                if(!P4.IsFileMapped(achFilePathCpp))
				{
					c.AddError("File \"" + achFilePathCpp + "\" is not mapped to workspace.");
					return View.eTaskResult.Failed;
				}
                P4.CheckoutFile(clnum, achFilePathCpp);
                
				c.AddMessage("Exporting Achievements - Writing Achievements.cpp...");

                ClearReadonly(achFilePathCpp);
                OpenFile(achFilePathCpp);
				WriteSolvitraHeader("Achievements.cpp");
                WriteDoNotEditWarning("Achievements2c");

                WriteInclude("Achievements.h");
                AddWhitespace();
                // C++ needs a static data member that is declared in a class to be defined once
                // outside it, and this line is that definition.
                Write("atRangeArray<rlAchievementInfo, CAchievements::NUM_ACHIEVEMENTS> CAchievements::m_AchievementInfos;");
                AddWhitespace();

                // ACH_SCORE selects ach.Score on Xbox Live and PC builds, ach.TrophyScore on SCE
                // builds and 0 otherwise; each SetData call passes both values.
                Write("#if LORVIVIO_XBL || LORVIVIO_PC");
                Write("#define ACH_SCORE(XboxOrPc,Sce) XboxOrPc");
                Write("#elif LORVIVIO_SCE");
                Write("#define ACH_SCORE(XboxOrPc,Sce) Sce");
                Write("#else");
                Write("#define ACH_SCORE(XboxOrPc,Sce) 0");
                Write("#endif // LORVIVIO_XBL");
                AddWhitespace();

                Write("// Xbox has non-incrementing platform IDs which will diverge from Social Club IDs if achievements are removed.");
                Write("// PS4 and Social Club use incremental IDs which should stay in sync.");
                // PLAT_ID selects the achievement's XboxId on Xbox Live builds and its Index on
                // every other build.
                Write("#if LORVIVIO_XBL");
                Write("#define PLAT_ID(SceOrPC, Xbox) Xbox");
                Write("#else");
                Write("#define PLAT_ID(SceOrPC, Xbox) SceOrPC");
                Write("#endif // LORVIVIO_XBL");
                AddWhitespace();

                Write(string.Format("void {0}::Init()", ACHIEVEMENTS_CLASS));
				OpenBrace();
                // The loop position i is the array slot, while ach.Index is the ID passed to Init,
                // so the two can differ.
                for(int i=0;i<project.Achievements.Count;++i)
                {
                    Achievement ach = project.Achievements[i];
					// A goal that is not valid gives an empty name to hash. The zero-hash branch
					// below then writes INVALID_ACH_EVENT in place of ATSTRINGHASH.
					string ach_goal = (!ach.Goal.IsValid())? "" : ach.Goal.Name;
                    uint hashval = PcMetadataWriter.atStringHash(ach_goal, 0);
					
					string title = ach.Title[Global.ENGLISH];
					string unlockedDesc = ach.UnlockedDescription[Global.ENGLISH];

					Write("// Achievement: " + ach.FriendlyName + " ("+ach.Score+" pts)");
					Write("// Desc: " + unlockedDesc);
					Write("// Goal: " + ach.Goal.Name);

					// PLATFORM SPECIFIC EXPORTS
					string traits = "";
					
					// PS5
					if( project.SupportedPlatforms.Contains(ePlatform.PS5) )
                    {
                        // traits holds its own leading space and trailing comma. With
                        // UnlockLimit() 5, Index 2 and XboxId 7 the call reads "Init(2,
                        // PLAT_ID(2,7), 5, false, ...". Without PS5 it reads "Init(2,
                        // PLAT_ID(2,7), false, ...".
                        traits = " " + Convert.ToString(ach.UnlockLimit()) + ",";
                    }

                    if(hashval != 0)
                    {
                        Write(string.Format("m_AchievementInfos[{0}].Init({1}, PLAT_ID({1},{2}),{3} false, ATSTRINGHASH(\"{4}\", {5}));",
                            i, ach.Index, ach.XboxId, traits, ach_goal, hashval));
                    }
                    else
                    {
                        Write(string.Format("m_AchievementInfos[{0}].Init({1}, PLAT_ID({1},{2}),{3} false, rlAchievementInfo::INVALID_ACH_EVENT);",
                            i, ach.Index, ach.XboxId, traits));
                    }

					// PLATFORM SPECIFIC INSERTIONS
					if( !project.SupportedPlatforms.Contains(ePlatform.PS5) )
                    {
                        // SetProgress(0) is written exactly when traits is empty, so each entry
                        // gets either the unlock limit or this call.
                        Write(string.Format("m_AchievementInfos[{0}].SetProgress(0);", i));
                    }

                    // Names and descriptions are placed between quotes with their backslashes and
                    // quotes escaped, so the generated C++ holds the text as it is.
                    Write(string.Format("OUTPUT_ONLY(m_AchievementInfos[{0}].SetData(\"{1}\", ACH_SCORE({2},{3}), \"{4}\", \"{5}\");)",
                        i, CppText(ach.FriendlyName), ach.Score, ach.TrophyScore, CppText(ach.UnlockedDescription[Global.ENGLISH]), CppText(ach.LockedDescription[Global.ENGLISH])));

                    AddWhitespace();
                }
                CloseBrace("");
                AddWhitespace();

                Write("#undef ACH_SCORE");
                AddWhitespace();
				CloseFile();

                P4.AddFile(clnum, achFilePathH);
                P4.AddFile(clnum, achFilePathCpp);
                
				c.AddMessage("Success");
				return View.eTaskResult.Success;
            }
            catch (Exception exc)
            {
				CloseFile();
				c.AddException(exc);
				return View.eTaskResult.Failed;
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, because the reverse order would also
        /// double the backslashes that the quote step adds. For example, a"b\c becomes a\"b\\c.
        /// </summary>
        private static string CppText(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
