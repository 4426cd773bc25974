/*
 * Runs the Perforce command-line client as a child process to sync, open, add, delete, revert and
 * submit files and to look up changelist numbers. Each method starts its own hidden p4.exe with no
 * shell. Query methods read the text the client prints and pick out the changelist number or user
 * name. Action methods wait for the process and report its exit code, or ignore it. The bulk
 * methods walk a folder tree and issue one add or edit per folder or file in parallel.
 * FindOrCreateChangelist chains the user lookup, the pending-changelist search and changelist
 * creation.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// Helper class that makes it easier to fire P4 operations.
    /// </summary>
    public class P4
    {
        /// <summary>
        /// Asks for the newest change among the revisions of path the workspace has, and returns
        /// its number as text, or "" when the reply has four or fewer space-separated tokens.
        /// </summary>
        public static string GetSyncedChangelist(string path)
        {
            string syncedChangelist = "";
            ProcessStartInfo syncInfo = new ProcessStartInfo();
            syncInfo.FileName = "p4.exe";
            syncInfo.Arguments = String.Format("changes -m1 \"{0}#have\"", path);
            syncInfo.RedirectStandardOutput = true;
            syncInfo.UseShellExecute = false;
            syncInfo.CreateNoWindow = true;
            using (Process process = Process.Start(syncInfo))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    string p4output = reader.ReadToEnd();
                    // A line such as "Change 12345 on ..." splits into "Change", "12345", "on",
                    // ..., so index 1 is the number.
                    string[] textSplit = p4output.Split(' ');
                    if (textSplit.Length > 3)
                    {
                        syncedChangelist = textSplit[1];
                    }
                }
            }
            return syncedChangelist;
        }
        
        /// <summary>
        /// Reads the "User:" field of the current user spec, or returns "" when no such line is
        /// found.
        /// </summary>
        public static string GetP4User()
        {
            string p4Username = "";
            ProcessStartInfo p4userinfo = new ProcessStartInfo();
            p4userinfo.FileName = "p4.exe";
            p4userinfo.Arguments = "user -o";
            p4userinfo.RedirectStandardOutput = true;
            p4userinfo.UseShellExecute = false;
            p4userinfo.CreateNoWindow = true;
            using (Process process = Process.Start(p4userinfo))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    //Read the output
                    string p4output = reader.ReadToEnd();
                    // The pattern needs a tab after the colon and a CR LF line ending, so output
                    // that ends lines with LF alone yields no match and an empty name.
                    Match match = System.Text.RegularExpressions.Regex.Match(p4output, "User:\t.*\r\n");
                    if (match.Success)
                    {
                        // Drops the "User:" label, then removes the tab and line-break characters
                        // the match included; for example, "User:" followed by a tab, "builder"
                        // and CR LF becomes "builder".
                        p4Username = match.Value.Substring("User:".Length);
                        p4Username = p4Username.Replace("\t", "");
                        p4Username = p4Username.Replace("\r", "");
                        p4Username = p4Username.Replace("\n", "");
                    }
                }
                return p4Username;
            }
        }
        /// <summary>
        /// Reuses a pending changelist of the current user whose text contains desc, so repeated
        /// runs do not pile up duplicate changelists; only when none is found is a new one made.
        /// Returns "" when the user name cannot be read, and nothing is created then.
        /// </summary>
        public static string FindOrCreateChangelist(string desc)
        {
            string username = GetP4User();
            if (String.IsNullOrEmpty(username))
            {
                return String.Empty;
            }
            // First find the changelist
            string changelist = FindChangelistByDesc(username, desc);
            // Ok, there is no changelist, create it.
            if (String.IsNullOrEmpty(changelist))
            {
                changelist = P4.CreateChangeList(desc);
            }

            return changelist;
        }

        /// <summary>
        /// Lists the user's pending changes with full descriptions and returns the number of the
        /// first one whose text contains desc as a substring, or "" if none does.
        /// </summary>
        public static string FindChangelistByDesc(string user, string desc)
        {
            string changelist = "";

            ProcessStartInfo p4changes = new ProcessStartInfo();
            p4changes.FileName = "p4.exe";
            p4changes.Arguments = String.Format("changes -l -s pending -u {0}", user);
            p4changes.RedirectStandardOutput = true;
            p4changes.UseShellExecute = false;
            p4changes.CreateNoWindow = true;
            using (Process process = Process.Start(p4changes))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    //Read the output
                    string p4output = reader.ReadToEnd();
                    // Each piece starts just after "Change", for example " 77 on ...", so
                    // splitting it on spaces gives an empty first token and the number at index 1.
                    string[] lines = p4output.Split(new string[] { "Change" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var item in lines)
                    {
                        if (item.Contains(desc))
                        {
                            string[] p4change = item.Split(' ');
                            if (p4change.Length < 3)
                            {
                                // A matching piece too short to hold a number ends the search, so
                                // later pieces are not examined and "" is returned.
                                break;
                            }
                            changelist = p4change[1];
                            break;
                        }
                    }
                }
            }
            return changelist;
        }

        /// <summary>
        /// Creates a new pending changelist from a spec fed on standard input and returns its
        /// number, taken from the client's reply, or "" if the reply is too short.
        /// </summary>
        public static string CreateChangeList(string desc)
        {
            string changelist = "";

            ProcessStartInfo p4change = new ProcessStartInfo();
            p4change.FileName = "p4.exe";
            p4change.Arguments = "change -i";
            p4change.RedirectStandardOutput = true;
            p4change.RedirectStandardInput = true;
            p4change.UseShellExecute = false;
            p4change.CreateNoWindow = true;
            using (Process process = Process.Start(p4change))
            {
                System.IO.StreamWriter sw = process.StandardInput;
                sw.WriteLine("Change: new");
                sw.WriteLine("Description: " + desc);
                // Closing standard input ends the spec; the client only acts and prints its reply
                // after that, so the read below must come after this close.
                sw.Close();
                using (StreamReader reader = process.StandardOutput)
                {
                    //Read the output
                    string p4output = reader.ReadToEnd();
                    // A reply such as "Change 345 created." splits into "Change", "345",
                    // "created.", so index 1 is the new number.
                    string[] lines = p4output.Split(' ');
                    if (lines.Length >= 3)
                        changelist = lines[1];
                }
                return changelist;
            }
        }

        // Returns true if the file is already mapped
        public static bool IsFileMapped(string file)
        {
            ProcessStartInfo p4fstat = new ProcessStartInfo();
            p4fstat.FileName = "p4.exe";
            p4fstat.Arguments = String.Format("fstat -Rc \"{0}\"", file);
            p4fstat.RedirectStandardOutput = true;
            p4fstat.RedirectStandardError = true;
            p4fstat.UseShellExecute = false;
            p4fstat.CreateNoWindow = true;
            using (Process process = Process.Start(p4fstat))
            {
                using (StreamReader stderr = process.StandardError)
                {
                    using (StreamReader stdout = process.StandardOutput)
                    {
                        string p4output = stdout.ReadToEnd();
                        string p4error = stderr.ReadToEnd();
                        if (p4error.Contains("not in client view"))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// An empty changelist drops the -c option, so the file is opened in the workspace's
        /// default changelist; the result is true only when the client exits with code 0.
        /// </summary>
        public static bool CheckoutFile(string changelist, string file)
        {
            ProcessStartInfo p4edit = new ProcessStartInfo();
            p4edit.FileName = "p4.exe";
            if (changelist.Length > 0)
                p4edit.Arguments = String.Format("edit -c {0} \"{1}\"", changelist, file);
            else
                p4edit.Arguments = String.Format("edit \"{0}\"", file);
            p4edit.UseShellExecute = false;
            p4edit.CreateNoWindow = true;
            using (Process process = Process.Start(p4edit))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        /// <summary>
        /// Run from inside folder, the "..." wildcard opens every file beneath it, at any depth, in
        /// the given changelist.
        /// </summary>
        public static bool CheckoutFolder(string changelist, string folder)
        {
            ProcessStartInfo p4edit = new ProcessStartInfo();
            p4edit.FileName = "p4.exe";
            p4edit.Arguments = String.Format("edit -c {0} ...", changelist);
            p4edit.WorkingDirectory = folder;
            p4edit.UseShellExecute = false;
            p4edit.CreateNoWindow = true;
            using (Process process = Process.Start(p4edit))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        /// <summary>
        /// The "*" wildcard matches only the files directly in folder, so callers pass each
        /// subfolder separately. The exit code is not checked and true is always returned.
        /// </summary>
        public static bool AddFolder(string changelist, string folder)
        {
            ProcessStartInfo p4add = new ProcessStartInfo();
            p4add.FileName = "p4.exe";
            p4add.Arguments = String.Format("add -c {0} *", changelist);
            p4add.WorkingDirectory = folder;
            p4add.UseShellExecute = false;
            p4add.CreateNoWindow = true;
            using (Process process = Process.Start(p4add))
            {
                process.WaitForExit();
                return true;
            }
        }

        /// <summary>
        /// Passes -f so the file is added even if its name would otherwise be refused; always
        /// returns true once the client exits.
        /// </summary>
        public static bool AddFile(string changelist, string file)
        {
            ProcessStartInfo p4add = new ProcessStartInfo();
            p4add.FileName = "p4.exe";
            p4add.Arguments = String.Format("add -c {0} -f \"{1}\"", changelist, file);
            p4add.UseShellExecute = false;
            p4add.CreateNoWindow = true;
            using (Process process = Process.Start(p4add))
            {
                process.WaitForExit();
                return true;
            }
        }

        /// <summary>
        /// Syncs path to the head revision and reports success as exit code 0.
        /// </summary>
        public static bool SyncPath(string path)
        {
            ProcessStartInfo p4sync = new ProcessStartInfo();
            p4sync.FileName = "p4.exe";
            p4sync.Arguments = String.Format("sync \"{0}\"", path);
            p4sync.UseShellExecute = false;
            p4sync.CreateNoWindow = true;
            using (Process process = Process.Start(p4sync))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        /// <summary>
        /// True only when the newest change the workspace has under path equals the newest change
        /// at head; for example, have 120 and head 125 gives false. If either number cannot be
        /// parsed, including when either lookup returns "", the result is false.
        /// </summary>
        public static bool IsPathUpToDate(string path)
        {
            string syncedChangelist = GetSyncedChangelist(path, true);
            string headChangelist = GetSyncedChangelist(path, false);
            int syncedChange = 0;
            int headChange = 0;
            if (int.TryParse(syncedChangelist, out syncedChange) && int.TryParse(headChangelist, out headChange))
            {
                return syncedChange == headChange;
            }
            return false;
        }

        /// <summary>
        /// Appends "\..." so the query covers every file below path. With bHave it asks for the
        /// newest change among synced revisions; without it, for the newest submitted change.
        /// Returns "" when no change is found.
        /// </summary>
        public static string GetSyncedChangelist(string path, bool bHave)
        {
            using (Process process = Process.Start(new ProcessStartInfo()
            {
                FileName = "p4.exe",
                Arguments = String.Format("changes -m1 \"{0}\\...{1}\"", path, bHave ? "#have" : ""),
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
            }))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                  string p4output = reader.ReadToEnd();
                  string[] lines = p4output.Split(new[] { "Change" }, StringSplitOptions.RemoveEmptyEntries);
                  if (lines.Length > 0)
                  {
                      string[] items = lines[0].Split(new[]{ ' ' });
                      if (items.Length >= 3)
                          return items[1];
                  }
                  return "";
                }
            }
        }

        /// <summary>
        /// Submits the whole changelist; true only on exit code 0.
        /// </summary>
        public static bool Submit(string changeList)
        {
            ProcessStartInfo p4submit = new ProcessStartInfo();
            p4submit.FileName = "p4.exe";
            p4submit.Arguments = String.Format("submit -c {0}", changeList);
            p4submit.UseShellExecute = false;
            p4submit.CreateNoWindow = true;
            using (Process process = Process.Start(p4submit))
            {
                process.WaitForExit();
                if (process.ExitCode == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Marks path for deletion in changelist; the exit code is not checked and nothing is
        /// returned.
        /// </summary>
        public static void DeletePath(string changelist, string path)
        {
            ProcessStartInfo p4del = new ProcessStartInfo();
            p4del.FileName = "p4.exe";
            p4del.Arguments = String.Format("delete -c {0} \"{1}\"", changelist, path);
            p4del.UseShellExecute = false;
            p4del.CreateNoWindow = true;
            using (Process process = Process.Start(p4del))
            {
                process.WaitForExit();
            }
        }

        public static void CheckoutAllFilesInFolder(string changelist, string folder)
        {
            CheckoutAllFilesInFolder(changelist, folder, "");
        }

        /// <summary>
        /// excludeFilters is a semicolon-separated list of substrings. Any file whose full path
        /// contains one is skipped; for example, "obj;.log" drops every path containing "obj" or
        /// ".log". An empty string gives no filters. The remaining files are opened one process
        /// each, in parallel, and individual failures are ignored.
        /// </summary>
        public static void CheckoutAllFilesInFolder(string changelist, string folder, string excludeFilters)
        {
            List<string> FilesToEdit = new List<string>();
            GetAllInSubfolder(folder, ref FilesToEdit);
            string[] filters = excludeFilters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var fltr in filters)
            {
                FilesToEdit.RemoveAll(item => item.Contains(fltr));
            }
            Parallel.ForEach(FilesToEdit, current =>
            {
                P4.CheckoutFile(changelist, current);
            }
            );
        }

        public static void AddAllFilesInFolder(string changelist, string folder)
        {
            AddAllFilesInFolder(changelist, folder, "");
        }

        /// <summary>
        /// Applies the same substring filters to folder paths, then runs one add process per
        /// remaining folder in parallel.
        /// </summary>
        public static void AddAllFilesInFolder(string changelist, string folder, string excludeFilters)
        {
            List<string> FilesToAdd = new List<string>();
            // Collects folder itself and every subfolder below it, so files at the top level are
            // added too.
            FilesToAdd.Add(folder);
            GetAllSubfolders(folder, ref FilesToAdd);
            string[] filters = excludeFilters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var fltr in filters)
            {
                FilesToAdd.RemoveAll(item => item.Contains(fltr));
            }
            Parallel.ForEach(FilesToAdd, current =>
            {
                P4.AddFolder(changelist, current);
            }
            );
        }

        /// <summary>
        /// Appends every directory below folder, each parent before its children, to the list, but
        /// not folder itself.
        /// </summary>
        static void GetAllSubfolders(string folder, ref List<string> FilesToAdd)
        {
            DirectoryInfo directory = new DirectoryInfo(folder);
            foreach (DirectoryInfo subfolder in directory.GetDirectories())
            {
                FilesToAdd.Add(subfolder.FullName);
                GetAllSubfolders(subfolder.FullName, ref FilesToAdd);
            }
        }

        /// <summary>
        /// Appends the full path of every file in folder and, recursively, in all of its
        /// subfolders, with the files of a folder listed before those of its subfolders.
        /// </summary>
        static void GetAllInSubfolder(string folder, ref List<string> FilesToAdd)
        {
            DirectoryInfo directory = new DirectoryInfo(folder);
            foreach (FileInfo file in directory.GetFiles())
            {
                FilesToAdd.Add(file.FullName);
            }
            foreach (DirectoryInfo subfolder in directory.GetDirectories())
            {
                GetAllInSubfolder(subfolder.FullName, ref FilesToAdd);
            }
        }

        /// <summary>
        /// With -a, only files in the changelist whose content is unchanged are reverted; edited
        /// files stay open.
        /// </summary>
        public static void RevertUnchanged(string changelist)
        {
            ProcessStartInfo p4revert = new ProcessStartInfo();
            p4revert.FileName = "p4.exe";
            p4revert.Arguments = String.Format("revert -a -c {0}", changelist);
            p4revert.UseShellExecute = false;
            p4revert.CreateNoWindow = true;
            using (Process process = Process.Start(p4revert))
            {
                process.WaitForExit();
            }
        }
    }
}
