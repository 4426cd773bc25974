/*
 * Generates a C++ class, header and source, that lists the actors, zones, mechanics, activities,
 * tasks and subtasks of project.ActivitySet. It emits them as named constants plus string tables
 * of their ids. Create derives the class name and lower-cased file paths from ActivityUtilPath,
 * checks both files are mapped, checks them out, then runs WriteHeader before WriteCpp. Each
 * writer opens its file, emits lines through the inherited Write, Comment and TabIndex helpers,
 * closes it and calls P4.AddFile. Both writers walk the activity set in the same order, and
 * project.HashIds chooses between atHashString constants with a precomputed hash and plain char
 * pointers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServiceConfig.Model;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
    public class Activity2c : Project2c
    {
        /// <summary>
        /// Returns Failed as soon as either file is not mapped. If the header check passes and the
        /// source check fails, the header is already checked out. Exceptions from the writers are
        /// not caught here and reach the caller.
        /// </summary>
        public static eTaskResult Create(Project project, TaskControl c)
        {
            // The class name keeps the case of the path's last part, while the file paths are
            // lower-cased. ActivityUtilPath "Src\ActivityUtil" gives class "ActivityUtil" and
            // files "src\activityutil.h" and "src\activityutil.cpp".
            string className = Path.GetFileNameWithoutExtension(project.ActivityUtilPath);
            string ourPath = project.ActivityUtilPath.ToLower();
            string header = ourPath + ".h";
            string cpp = ourPath + ".cpp";

            c.AddMessage("Exporting Activity C++ code - Finding ServiceConfig changelist in P4");
            string changelist = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            c.AddMessage("Exporting Activity C++ code - Adding/Checking out " + ourPath + " in P4");
            // Header
            if (P4.IsFileMapped(header) == false)
            {
                c.AddError("File \"" + header + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, header);

            // CPP
            if (!P4.IsFileMapped(cpp))
            {
                c.AddError("File \"" + cpp + "\" is not mapped to workspace.");
                return eTaskResult.Failed;
            }
            P4.CheckoutFile(changelist, cpp);

            // The header is written first. Both writers receive the same className, so the
            // source's definitions match the header's declarations.
            WriteHeader(project, c, changelist, header, className);
            WriteCpp(project, c, changelist, cpp, className);

            c.AddMessage("Success");

            return eTaskResult.Success;
        }

        /// <summary>
        /// Declares the counts, the four id tables and one static constant per item inside the
        /// class, all wrapped in #if OutputDefine. Item sections with an empty list are skipped
        /// entirely.
        /// </summary>
        private static void WriteHeader(Project project, TaskControl c, string changeList, string path, string className)
        {
            ClearReadonly(path);

            OpenFile(path);
            CreateFileHeader("Activity2c", project.TitleName, ACTIVITY_H);

            WriteInclude("atl/hashstring.h");

            AddWhitespace();

            BeginClass(className);
            WriteAccessModifier("public:");

            WriteRaw("#if " + project.OutputDefine);

            // Write constants
            {
                // Counts every task plus its subtasks. Two activities with tasks having 2 and 0
                // subtasks give numTasksAndSubTasks = (1+2) + (1+0) = 4.
                int numTasksAndSubTasks = 0;
                foreach (var item in project.ActivitySet.Activities)
                {
                    foreach (var task in item.Tasks)
                    {
                        numTasksAndSubTasks += 1 + task.SubTasks.Count;
                    }
                }

                // Each count is one more than the list size because index 0 of every table holds
                // an empty string: 3 actors give ACTORS_COUNT = 4.
                Write("static const unsigned ACTORS_COUNT = " + (project.ActivitySet.Actors.Count + 1) + ";");
                Write("static const unsigned ZONES_COUNT = " + (project.ActivitySet.Zones.Count + 1) + ";");
                Write("static const unsigned MECHANICS_COUNT = " + (project.ActivitySet.Mechanics.Count + 1) + ";");
                Write("static const unsigned ACTIVITIES_COUNT = " + (project.ActivitySet.Activities.Count + 1) + ";");
                // The combined table holds the empty entry, then the activities, then every task
                // and subtask. With 2 activities and numTasksAndSubTasks = 4 the result is
                // 4 + 2 + 1 = 7.
                Write("static const unsigned ACTIVITIES_TASKS_AND_SUBTASKS_COUNT = " + (numTasksAndSubTasks + project.ActivitySet.Activities.Count + 1) + ";");

                AddWhitespace();
                Comment("Index 0 contains the invalid element. So an empty string");
                Write("static const char* ACTORS[];");
                Write("static const char* ZONES[];");
                Write("static const char* MECHANICS[];");
                Write("static const char* ACTIVITIES_TASKS_AND_SUBTASKS[]; //The activities are in 0 to ACTIVITIES_COUNT-1 and then follow tasks and subtasks");
                AddWhitespace();
            }

            // Actors
            if (project.ActivitySet.Actors.Count > 0)
            {
                WriteActivityItemsStart(project, "ActivityActor");

                foreach (ActivityItem item in project.ActivitySet.Actors)
                {
                    WriteActivityItemHeader(project, item);
                }
                WriteActivityItemsEnd(project);
            }

            // Zones
            if (project.ActivitySet.Zones.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityZone");

                foreach (ActivityZone item in project.ActivitySet.Zones)
                {
                    WriteActivityItemHeader(project, item);
                }
                WriteActivityItemsEnd(project);
            }

            // Mechanics
            if (project.ActivitySet.Mechanics.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityMechanic");

                foreach (ActivityItem item in project.ActivitySet.Mechanics)
                {
                    WriteActivityItemHeader(project, item);
                }
                WriteActivityItemsEnd(project);
            }

            // Activities
            int numTasks = 0;
            if (project.ActivitySet.Activities.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "Activity");

                foreach (Activity item in project.ActivitySet.Activities)
                {
                    WriteActivityItemHeader(project, item);
                    numTasks += item.Tasks.Count;
                }
                WriteActivityItemsEnd(project);
            }

            // Tasks
            if (numTasks > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityTask");
                foreach (Activity item in project.ActivitySet.Activities)
                {
                    if (item.Tasks.Count > 0)
                    {
                        // Each activity's group of tasks is labelled with its id and English name.
                        // Activities without tasks get no label.
                        Comment(String.Format("Tasks for {0} ({1})", item.ObjectId, item.Name[Global.ENGLISH]));
                        foreach (ActivityTask task in item.Tasks)
                        {
                            // Subtasks follow their own task, so the order is activity by
                            // activity, then task by task.
                            WriteActivityTaskHeader(project, task);
                            if (task.SubTasks.Count > 0)
                            {
                                Comment("SubTasks");

                                foreach (var sub in task.SubTasks)
                                {
                                    WriteActivitySubTaskHeader(project, sub);
                                }
                            }

                            AddWhitespace();
                        }
                    }
                }
                WriteActivityItemsEnd(project);
            }
            // This #endif closes the #if written above before the class ends. The item block is
            // therefore compiled only when OutputDefine is true for the preprocessor.
            WriteRaw("#endif //" + project.OutputDefine);
            EndClass(className);

            AddWhitespace();

            // ACTIVITY_H is passed to both the header and the footer call, so they use one name.
            CreateFileFooter(project.TitleName, ACTIVITY_H);
            CloseFile();

            P4.AddFile(changeList, path);
        }

        /// <summary>
        /// Defines the four tables and every constant the header declared, in the same order and
        /// under the same #if.
        /// </summary>
        private static void WriteCpp(Project project, TaskControl c, string changeList, string path, string className)
        {
            ClearReadonly(path);

            OpenFile(path);
            WriteSolvitraHeader(Path.GetFileName(path));
            WriteDoNotEditWarning("Activity2c");
            // The include uses the source's own base name, so header and source must share it, as
            // Create ensures.
            WriteInclude(Path.GetFileNameWithoutExtension(path) + ".h");
            AddWhitespace();

            WriteRaw("#if " + project.OutputDefine);

            // ACTORS
            Write("const char* " + className + "::ACTORS[] =");
            Write("{");
            WriteStringArray(project.ActivitySet.Actors);
            Write("};");
            AddWhitespace();

            // ZONES
            Write("const char* " + className + "::ZONES[] =");
            Write("{");
            WriteStringArray(project.ActivitySet.Zones);
            Write("};");
            AddWhitespace();

            // MECHANICS
            Write("const char* " + className + "::MECHANICS[] =");
            Write("{");
            WriteStringArray(project.ActivitySet.Mechanics);
            Write("};");
            AddWhitespace();

            // TASKS and SUBTASKS
            int numTasksAndSubTasks = 0;
            int numTasks = 0;
            ActivityTask lastTask = null;
            foreach (Activity activity in project.ActivitySet.Activities)
            {
                foreach (ActivityTask task in activity.Tasks)
                {
                    numTasksAndSubTasks += 1 + task.SubTasks.Count;
                }
                numTasks += activity.Tasks.Count;
                if (activity.Tasks.Count > 0)
                {
                    lastTask = activity.Tasks[activity.Tasks.Count - 1];
                }
            }

            Write("const char* " + className + "::ACTIVITIES_TASKS_AND_SUBTASKS[] =");
            Write("{");
            TabIndex++; {
                // The leading empty entry takes a comma unless nothing follows it, meaning there
                // are no activities and no tasks or subtasks.
                Write("\"\"" + (numTasksAndSubTasks + project.ActivitySet.Activities.Count == 0 ? "" : ","));
                {
                    int i = 0;
                    foreach (Activity activity in project.ActivitySet.Activities)
                    {
                        i++;
                        // An activity's comma is dropped only for the last activity, and only when
                        // no task follows.
                        Write("\"" + activity.ObjectId + "\"" + ((i == project.ActivitySet.Activities.Count && numTasksAndSubTasks == 0) ? "" : ","));
                    }

                    foreach (Activity activity in project.ActivitySet.Activities)
                    {
                        foreach (ActivityTask task in activity.Tasks)
                        {
                            // Activities A, whose task T1 has subtask S1, and B, with no tasks,
                            // give "", "A", "B", "T1", "S1", where only S1 lacks a comma. T1 keeps
                            // its comma because a subtask follows it.
                            Write("\"" + task.ObjectId + "\"" + ((task == lastTask && task.SubTasks.Count == 0) ? "" : ","));
                            int numSubTasks = 0;
                            foreach (var sub in task.SubTasks)
                            {
                                numSubTasks++;
                                // Only the last subtask of lastTask ends the table without a
                                // comma.
                                Write("\"" + sub.ObjectId + "\"" + ((task == lastTask && numSubTasks == task.SubTasks.Count) ? "" : ","));
                            }
                        }
                    }
                }
            }
            TabIndex--; Write("};");

            // Actors
            if (project.ActivitySet.Actors.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityActor");
                foreach (ActivityItem item in project.ActivitySet.Actors)
                {
                    WriteActivityItemCpp(project, item, className);
                }
                WriteActivityItemsEnd(project);
            }

            // Zones
            if (project.ActivitySet.Zones.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityZone");
                foreach (ActivityZone item in project.ActivitySet.Zones)
                {
                    WriteActivityItemCpp(project, item, className);
                }
                WriteActivityItemsEnd(project);
            }

            // Mechanics
            if (project.ActivitySet.Mechanics.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityMechanic");
                foreach (ActivityItem item in project.ActivitySet.Mechanics)
                {
                    WriteActivityItemCpp(project, item, className);
                }
                WriteActivityItemsEnd(project);
            }

            // Activities
            if (project.ActivitySet.Activities.Count > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "Activity");

                foreach (Activity item in project.ActivitySet.Activities)
                {
                    WriteActivityItemCpp(project, item, className);
                }
                WriteActivityItemsEnd(project);
            }

            // Tasks
            if (numTasks > 0)
            {
                AddWhitespace();
                WriteActivityItemsStart(project, "ActivityTask");
                foreach (Activity item in project.ActivitySet.Activities)
                {
                    if (item.Tasks.Count > 0)
                    {
                        Comment(String.Format("Tasks for {0} ({1})", item.ObjectId, item.Name[Global.ENGLISH]));
                        foreach (ActivityTask task in item.Tasks)
                        {
                            // Definitions are emitted in the header's order, under the same
                            // per-activity labels.
                            WriteActivityTaskCpp(project, task, className);
                            if (task.SubTasks.Count > 0)
                            {
                                Comment("SubTasks");
                                foreach (var subTask in task.SubTasks)
                                {
                                    WriteActivitySubTaskCpp(project, subTask, className);
                                }
                            }
                            AddWhitespace();
                        }
                    }
                }
                WriteActivityItemsEnd(project);
            }

            // Footer
            AddWhitespace();

            WriteRaw("#endif //" + project.OutputDefine);

            CloseFile();

            P4.AddFile(changeList, path);
        }

        /// <summary>
        /// Writes the entries of one id table, indented one step: an empty string first, then each
        /// ObjectId, with commas between entries but not after the last. Two items X and Y give "",
        /// "X", "Y", and an empty list gives just "".
        /// </summary>
        private static void WriteStringArray<T>(List<T> data) where T : ActivityItem
        {
            int i = 0;
            TabIndex++; { Write("\"\"" + (data.Count == 0 ? "" : ",")); foreach (var item in data)
                {
                    i++;
                    Write("\"" + item.ObjectId + "\"" + ((i == data.Count) ? "" : ","));
                }
            }
            TabIndex--;
        }

        /// <summary>
        /// Writes only the section label. WriteActivityItemsEnd writes nothing, so sections are set
        /// apart by the AddWhitespace calls alone.
        /// </summary>
        private static void WriteActivityItemsStart(Project project, string name)
        {
            Comment(name);
        }

        private static void WriteActivityItemsEnd(Project project)
        {
        }

        /// <summary>
        /// Declares one item as atHashString when HashIds is set, else as const char*, with its
        /// English name as a trailing comment.
        /// </summary>
        private static void WriteActivityItemHeader(Project project, ActivityItem item)
        {
            Write(String.Format(project.HashIds ? "static const atHashString {0}; // {1}":"static const char* {0}; // {1}" , item.ObjectId, item.Name[Global.ENGLISH]));
        }

        /// <summary>
        /// Defines one item. With HashIds, ATSTRINGHASH gets the id text and the value from
        /// HashObjectIdToInt written as upper-case hex. Otherwise the value is the id text itself.
        /// ObjectId serves as both the constant's name and its string, so it must be a valid C++
        /// identifier.
        /// </summary>
        private static void WriteActivityItemCpp(Project project, ActivityItem item, string className)
        {
            Write(String.Format(project.HashIds ? "const atHashString {0}::{1} = ATSTRINGHASH(\"{1}\", 0x{2:X});" : "const char* {0}::{1} = \"{1}\";", className, item.ObjectId, Obfuscation.HashObjectIdToInt(item.ObjectId)));
        }

        /// <summary>
        /// Declares one task in the same form as WriteActivityItemHeader.
        /// </summary>
        private static void WriteActivityTaskHeader(Project project, ActivityTask item)
        {
            Write(String.Format(project.HashIds ? "static const atHashString {0}; // {1}":"static const char* {0}; // {1}", item.ObjectId, item.Name[Global.ENGLISH]));
        }

        private static void WriteActivityTaskCpp(Project project, ActivityTask item, string className)
        {
            Write(String.Format(project.HashIds ? "const atHashString {0}::{1} = ATSTRINGHASH(\"{1}\", 0x{2:X});" : "const char* {0}::{1} = \"{1}\";", className, item.ObjectId, Obfuscation.HashObjectIdToInt(item.ObjectId)));
        }

        /// <summary>
        /// Subtask declarations carry no name comment, unlike items and tasks.
        /// </summary>
        private static void WriteActivitySubTaskHeader(Project project, ActivitySubTask sub)
        {
            Write(String.Format(project.HashIds ? "static const atHashString {0};" : "static const char* {0};", sub.ObjectId));
        }

        /// <summary>
        /// Subtask definitions use the same two forms as items and tasks.
        /// </summary>
        private static void WriteActivitySubTaskCpp(Project project, ActivitySubTask sub, string className)
        {
            Write(String.Format(project.HashIds ? "const atHashString {0}::{1} = ATSTRINGHASH(\"{1}\", 0x{2:X});" : "const char* {0}::{1} = \"{1}\";", className, sub.ObjectId, Obfuscation.HashObjectIdToInt(sub.ObjectId)));
        }

        /// <summary>
        /// Name given to CreateFileHeader and CreateFileFooter when writing the header.
        /// </summary>
        static string ACTIVITY_H = "ACTIVITY_H";
    }
}
