/*
 * Exports a project's trophy and activity data to PS5 files and imports the same JSON definitions
 * back into the project model. Execute sets the static trophy id formats and the language flag,
 * then runs up to three writers per area in turn, and stops at the first writer that does not
 * succeed. Each writer produces a plain JSON definition or a tar bucket under DataRoot +
 * "\\ps5\\". The Fill methods build the Newtonsoft.Json object graph in memory, the Copy methods
 * place images in a temporary folder, and CreateTar packs that folder, so image file names must
 * come out the same on both sides. The two import methods parse an exported definition and replace
 * the project's trophy or activity lists only after the whole file converts.
 */
using ServiceConfig.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Converters = Newtonsoft.Json.Converters;


namespace ServiceConfig.Controller
{
    /// <summary>
    /// All members are static, and the class keeps no state of its own beyond the path and suffix
    /// constants at the end. The object id formats it depends on are static fields of
    /// PS5TrophyGroup and PS5Trophy, set by Execute.
    /// </summary>
    class PS5Writer : Project2c
    {
        /// <summary>
        /// Returns the first non-Success result from any writer, or Success. With both flags false
        /// it still looks up the changelist and reports "Success" without writing anything.
        /// Trophies are written before activities. Within each area the plain JSON definition comes
        /// first, then the full bucket, then the assets-only bucket.
        /// </summary>
        public static View.eTaskResult Execute(Project project, View.TaskControl c, bool exportAchievements, bool exportPresence)
        {
            View.eTaskResult result = View.eTaskResult.Success;

            c.AddMessage("Exporting PS5 Config - Finding ServiceConfig changelist in P4");
            // The changelist string is fetched once and passed to every writer, so all files from
            // one run go into the same changelist.
            string changeList = P4.FindOrCreateChangelist(GetPendingChangelist(project));

            // These formats are static and stay set after Execute returns. They must be assigned
            // before any writer runs, because FillTrophies, FillTrophyAssets and CopyTrophyImages
            // all format ids and image file names with them, and the names in the tar must match
            // the ids in its metadata.
            if (project.PS5.TrophyShortObjectIds)
            {
                PS5TrophyGroup.ObjectIdFormat = PS5TrophyGroup.ObjectIdFormatShort;
                PS5Trophy.TrophyObjectIdFormat = PS5Trophy.TrophyObjectIdFormatShort;
            }
            else
            {
                PS5TrophyGroup.ObjectIdFormat = PS5TrophyGroup.ObjectIdFormatLong;
                PS5Trophy.TrophyObjectIdFormat = PS5Trophy.TrophyObjectIdFormatLong;
            }
            
            // This is also static, and it changes how every PS5LocString produced by this run
            // serializes.
            PS5LocString.SerializeAllLanguages = project.PS5.TrophyFillAllLanguages;
            
            // trophy.json is written first, so a destination that is not mapped fails the run
            // before any temporary folder or tar is built.
            if (exportAchievements)
            {
                result = WriteTrophies(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;

                result = WriteTrophyUserBucket(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;

                result = WriteTrophyAssetsUserBucket(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;
            }

            // When both flags are set, the presence export runs only after the trophy export has
            // succeeded.
            if (exportPresence)
            {
                result = WriteActivityObjects(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;

                result = WriteActivityObjectsUserBucket(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;

                result = WriteActivityObjectsAssetsUserBucket(changeList, project, c);
                if (result != View.eTaskResult.Success) return result;
            }

            c.AddMessage("Success");
            return result;
        }

        /// <summary>
        /// Reads a trophy definition JSON and rebuilds the project's trophy set name, set version,
        /// communication id, groups and achievements from it. Any failure, such as an unreadable
        /// file, a bad number or an out-of-range group id, is logged by message and returns false.
        /// The project members are assigned only at the end, so a failure leaves them as they were.
        /// The ref parameter is never reassigned; only the object's members change.
        /// </summary>
        public static bool ImportTrophyObjectsDefinition(ref Project project, string path)
        {
            try
            {

                PS5RootDefinition root;

                {
                    // JavaScriptDateTimeConverter handles JavaScript-style date values in the
                    // file. NullValueHandling.Ignore leaves a member at its default when the JSON
                    // value is null.
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    serializer.Converters.Add(new Converters.JavaScriptDateTimeConverter());
                    serializer.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

                    // deserialize the data from the Json file to this object
                    using (StreamReader sr = File.OpenText(path))
                    using (Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(sr))
                    {
                        root = serializer.Deserialize<PS5RootDefinition>(reader);
                    }
                }

                // Groups are placed by their trophyGroupId, not by their order in the file, so the
                // list is first filled with placeholders of the right length.
                List<Achievement> achs = new List<Achievement>();
                List<AchievementGroup> groups = new List<AchievementGroup>();

                foreach(PS5TrophyGroup tgin in root.entities.trophyGroups)
                {
                    groups.Add(new AchievementGroup());
                }
                // Slot 0 always holds AchievementGroup.Default. The file's group with id 0 is
                // skipped below, so its name is not imported. An empty group array throws here and
                // ends in the catch.
                groups[0] = AchievementGroup.Default;

                foreach (PS5TrophyGroup tgin in root.entities.trophyGroups)
                {
                    // trophyGroupId is parsed as an integer and used as a list index, so the ids
                    // must run from 0 to count - 1. With three groups and ids 0, 1 and 5, the
                    // indexer throws. Duplicate ids overwrite the name in the same slot and leave
                    // another slot as a blank placeholder.
                    int gindex = int.Parse(tgin.metadata.trophyGroupId);
                    if (gindex == 0)
                        continue;

                    AchievementGroup gout = groups[gindex];

                    gout.Name = tgin.metadata.name.ToGameConfigString(project.SupportedLanguages);
                    gout.Index = gindex;
                }

                // An achievement's Index comes from its position in the trophies array, not from
                // the trophy's own trophyId, so a file whose trophies are out of id order gets
                // renumbered.
                int index = 0;
                foreach(PS5Trophy trophy in root.entities.trophies)
                {
                    Achievement a = new Achievement();
                    a.Index = index;
                    a.Title = trophy.metadata.name.ToGameConfigString(project.SupportedLanguages);
                    a.FriendlyName = a.Title[Global.ENGLISH];
                    a.Hidden = trophy.metadata.hidden;
                    a.LockedDescription = trophy.metadata.description.ToGameConfigString(project.SupportedLanguages);
                    // The locked and unlocked descriptions are both built from the file's single
                    // description.
                    a.UnlockedDescription = trophy.metadata.description.ToGameConfigString(project.SupportedLanguages);
                    a.TrophyGrade = PS5TrophyMetadata.StringToGrade(trophy.metadata.grade);
                    a.Score = a.TrophyScore;
                    // The group is read from the embedded group in the first parentTrophyGroup
                    // link. A trophy with no parent link throws and fails the whole import.
                    a.Group = int.Parse(trophy.links.parentTrophyGroup[0].item.metadata.trophyGroupId);

                    index++;

                    achs.Add(a);
                }

                // The project is changed only after every trophy converts. Any exception leaves
                // the existing set, groups and achievements untouched.
                // Only the first trophySet entry is read. An empty array throws and is reported
                // through the catch below.
                project.TrophySetName = root.entities.trophySet[0].metadata.name.ToGameConfigString(project.SupportedLanguages);
                project.PS5.TrophySetVersion = root.entities.trophySet[0].metadata.trophySetVersion;
                // CommunicationId is taken from the file's contextId, the same field the writers
                // fill from it on export.
                project.PS5.CommunicationId = root.contextId;
                project.AchievementGroups = groups;
                project.Achievements = achs;


                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the method then falls through to
                // return false.
                LogController.Log("Import failed: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Copies the fields that actors and zones share from a parsed item. Zones use it too,
        /// because an ActivityZone is passed where an ActivityItem is expected.
        /// </summary>
        private static void FillActivityItem(ActivityItem res, PS5UdsItem src, Project project)
        {
            res.ObjectId = src.objectId;
            res.Name = src.metadata.name.ToGameConfigString(project.SupportedLanguages);
            res.Hidden = src.metadata.hidden;
        }

        /// <summary>
        /// Maps a parsed activity's metadata onto the model. A missing description becomes an empty
        /// GameConfigString rather than null.
        /// </summary>
        private static void FillActivity(Activity res, PS5UdsActivity src, Project project)
        {
            res.ObjectId = src.objectId;
            res.Name = src.metadata.name.ToGameConfigString(project.SupportedLanguages);
            res.Hidden = src.metadata.hidden;
            res.Category = PS5UdsActivityMetadata.GetCategory(src.metadata.category);
            res.Description = src.metadata.description != null ? src.metadata.description.ToGameConfigString(project.SupportedLanguages) : new GameConfigString();
            res.AvailableByDefault = src.metadata.availableByDefault;
            res.IsOnlineMultiplayer = src.metadata.isOnlineMultiplay;
            res.IsRequiredForCompletion = src.metadata.isRequiredForCompletion;
            res.IsTeamActivity = src.metadata.isTeamActivity;
            res.NumberOfPlayers = src.metadata.numberOfPlayers;
            res.NumberOfTotalPlayers = src.metadata.numberOfTotalPlayers;
        }

        /// <summary>
        /// Runs twice for each task during import. The first call uses the copy embedded in an
        /// activity's link; the second uses the task's own top-level entry, whose values then
        /// overwrite the first.
        /// </summary>
        private static void FillActivityTask(ActivityTask res, PS5UdsActivity src, Project project)
        {
            res.ObjectId = src.objectId;
            res.Name = src.metadata.name.ToGameConfigString(project.SupportedLanguages);
            res.Hidden = src.metadata.hidden;
            res.Required = src.metadata.isRequiredForCompletion;
        }

        /// <summary>
        /// Reads an activity-objects JSON and replaces the project's actors, zones and activities.
        /// Activities and tasks share one array in the file. The first pass builds activities and
        /// their task shells from links; the second fills those tasks from their own entries and
        /// adds sub tasks. As in the trophy import, a failure is logged and returns false, and the
        /// project is changed only at the end.
        /// </summary>
        public static bool ImportUDSObjectsDefinition(ref Project project, string path)
        {
            try
            {

                PS5RootDefinition root;

                {
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    serializer.Converters.Add(new Converters.JavaScriptDateTimeConverter());
                    serializer.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

                    // deserialize the data from the Json file to this object
                    using (StreamReader sr = File.OpenText(path))
                    using (Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(sr))
                    {
                        root = serializer.Deserialize<PS5RootDefinition>(reader);
                    }
                }

                List<Activity> activities = new List<Activity>();
                List<ActivityItem> actors = new List<ActivityItem>();
                List<ActivityZone> zones = new List<ActivityZone>();

                // A file written for a project with no actors or zones leaves those lists out.
                foreach (PS5UdsItem actor in root.entities?.actors ?? new PS5UdsItem[0])
                {
                    ActivityItem a = new ActivityItem();
                    FillActivityItem(a, actor, project);
                    actors.Add(a);
                }

                foreach (PS5UdsItem zone in root.entities?.zones ?? new PS5UdsItem[0])
                {
                    ActivityZone a = new ActivityZone();
                    FillActivityItem(a, zone, project);
                    zones.Add(a);
                }
                // Entries that IsActivity rejects, such as tasks and sub tasks, are skipped here
                // and reached only through links.
                foreach (PS5UdsActivity src in root.entities?.activities)
                {
                    if (!src.metadata.IsActivity()) continue;
                    Activity act = new Activity();
                    FillActivity(act, src, project);

                    // Each linked task starts from the copy embedded in the link, so a task
                    // appears under its activity even if its own entry is absent.
                    if (src.links != null && src.links.tasks != null)
                    {
                        foreach (PS5ActivityTaskLink t in src.links.tasks)
                        {
                            ActivityTask task = new ActivityTask();
                            FillActivityTask(task, t.item, project);
                            act.Tasks.Add(task);
                        }
                    }
                    activities.Add(act);
                }

                // A second pass over the same array for task entries. It must run after the first
                // pass, because it looks tasks up in the activities built there.
                foreach (PS5UdsActivity src in root.entities?.activities)
                {
                    if (!src.metadata.IsTask()) continue;
                    // A linear search by ObjectId across every activity's tasks. The first match
                    // wins, so a task linked from two activities is filled only under the first
                    // one.
                    ActivityTask task = null;
                    foreach (Activity act in activities)
                    {
                        foreach (ActivityTask t in act.Tasks)
                        {
                            if (t.ObjectId == src.objectId)
                            {
                                task = t;
                                break;
                            }
                        }
                        if(task != null)
                        {
                            break;
                        }
                    }

                    // A task entry that no activity links to is dropped.
                    if (task == null)
                        continue;

                    FillActivityTask(task, src, project);

                    // Sub tasks keep only their id and hidden flag from the linked item.
                    if (src.links != null && src.links.subTasks != null)
                    {
                        foreach (PS5ActivityTaskLink t in src.links.subTasks)
                        {
                            ActivitySubTask sub = new ActivitySubTask();
                            sub.ObjectId = t.item.objectId;
                            sub.Hidden = t.item.metadata.hidden;
                            task.SubTasks.Add(sub);
                        }
                    }
                }

                project.ActivitySet.Actors = actors;
                project.ActivitySet.Zones = zones;
                project.ActivitySet.Activities = activities;


                return true;
            }
            catch (Exception ex)
            {
                LogController.Log("Import failed: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Maps a group's config index to its slot in the exported trophyGroups array. Index 0
        /// moves to the end and the rest shift down by one; with numGroups 3, 0 → 2, 1 → 0 and 2 →
        /// 1. FillTrophies always passes the full group count. In the bucket, index 0 is skipped
        /// and the array holds count - 1 entries, so groups 1 and 2 land in slots 0 and 1.
        /// </summary>
        static int MapGroupIndex(int index, int numGroups)
        {
            if (index == 0)
                return numGroups - 1;
            else
                return index - 1;
        }

        /// <summary>
        /// Builds trophy_assets_only.tar: a metadata.json that lists only image assets, plus the
        /// trophy images, packed from a temporary folder. It returns the result of FillTrophyAssets
        /// or CreateTar, and the add call runs only when the tar succeeds.
        /// </summary>
        static View.eTaskResult WriteTrophyAssetsUserBucket(string changeList, Project project, View.TaskControl c)
        {
            string srcFileName = UbpMetaFileName;
            string dstFileName = "trophy_assets_only.tar";

            c.AddMessage("Exporting " + dstFileName);

            // The temporary folder sits inside the export folder, while the tar is written to the
            // export folder itself. Running "tar cf ... *" inside the temporary folder therefore
            // never includes the archive being written. For example, DataRoot "Data" gives
            // "Data\\ps5\\temptrp_assets\\metadata.json".
            string srcFolder = project.DataRoot + ExportRootFolder + "temptrp_assets\\";
            string srcFile = srcFolder + srcFileName;

            // Recreate the entire folder from scratch so we don't try and include images that no longer exist
            RecreateFolder(srcFolder);

            // Makes sure the export folder that holds the tar exists; creating a folder that
            // already exists does nothing.
            string dstFile = project.DataRoot + ExportRootFolder + dstFileName;
            Directory.CreateDirectory(Path.GetDirectoryName(dstFile));

            PS5UBPAssetRootDefinition root = new PS5UBPAssetRootDefinition();

            root.contextId = project.PS5.CommunicationId;

            // Images go to images\trophy\ under the temporary folder. That is the same relative
            // path SetImage writes into the metadata, so the paths in metadata.json resolve inside
            // the tar.
            CopyTrophyImages(Path.Combine(srcFolder, ImageRootFolder + TrophyImageFolder), project, c);

            // The entity ids and image names FillTrophyAssets writes must match the names
            // CopyTrophyImages just used. Both derive them from the same id formats and
            // GetDestFileName calls.
            View.eTaskResult result = FillTrophyAssets(root, project, c);
            if (result != View.eTaskResult.Success) return result;

            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });
            // metadata.json sits at the root of the temporary folder, next to the images folder,
            // so it ends up at the root of the archive.
            System.IO.File.WriteAllText(srcFile, jsonString);

            // The checkout call comes before CreateTar overwrites the destination. The add call
            // after it runs only on success.
            P4.CheckoutFile(changeList, dstFile);

            result = CreateTar(srcFolder, dstFile, c);
            
            if (result == View.eTaskResult.Success)
            {
                P4.AddFile(changeList, dstFile);
            }
            
            return result;
        }

        /// <summary>
        /// Builds trophy.tar: the full trophy definition with image references, plus the trophy
        /// images. Passing true to FillTrophies both adds the image references and drops the base
        /// group from trophyGroups.
        /// </summary>
        static View.eTaskResult WriteTrophyUserBucket(string changeList, Project project, View.TaskControl c)
        {
            string srcFileName = UbpMetaFileName;
            string dstFileName = "trophy.tar";

            c.AddMessage("Exporting " + dstFileName);

            string srcFolder = project.DataRoot + ExportRootFolder + "temptrp\\";
            string srcFile = srcFolder + srcFileName;

            // Recreate the entire folder from scratch so we don't try and include images that no longer exist
            RecreateFolder(srcFolder);

            string dstFile = project.DataRoot + ExportRootFolder + dstFileName;
            Directory.CreateDirectory(Path.GetDirectoryName(dstFile));

            // Unlike WriteTrophies, this writer leaves schemaVersion unset.
            PS5RootDefinition root = new PS5RootDefinition();

            root.contextId = project.PS5.CommunicationId;

            CopyTrophyImages(Path.Combine(srcFolder, ImageRootFolder + TrophyImageFolder), project, c);

            View.eTaskResult result = FillTrophies(root, project, c, true);
            if (result != View.eTaskResult.Success) return result;

            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });
            System.IO.File.WriteAllText(srcFile, jsonString);

            P4.CheckoutFile(changeList, dstFile);

            result = CreateTar(srcFolder, dstFile, c);

            if (result == View.eTaskResult.Success)
            {
                P4.AddFile(changeList, dstFile);
            }

            return result;
        }

        /// <summary>
        /// Writes the plain trophy.json definition without image references. If P4.IsFileMapped
        /// returns false, it adds an error and returns Failed before touching any file.
        /// </summary>
        static View.eTaskResult WriteTrophies(string changeList, Project project, View.TaskControl c)
        {
            c.AddMessage("Exporting trophy definition");

            string destFileName = "trophy.json";
            string destFile = project.DataRoot + ExportRootFolder + destFileName;

            if (!P4.IsFileMapped(destFile))
            {
                c.AddError("File \"" + destFile + "\" is not mapped to workspace.");
                return View.eTaskResult.Failed;
            }

            string folder = Path.GetDirectoryName(destFile);
            Directory.CreateDirectory(folder);

            PS5RootDefinition root = new PS5RootDefinition();

            root.contextId = project.PS5.CommunicationId;
            // Only the two plain JSON definitions set schemaVersion.
            root.schemaVersion = PS5RootDefinition.SiedevSchemaVersion;

            View.eTaskResult result = FillTrophies(root, project, c, false);
            if (result != View.eTaskResult.Success) return result;


            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });


            // The checkout call comes before the overwrite and the add call after it. Unlike the
            // tar writers, this add call always runs.
            P4.CheckoutFile(changeList, destFile);
            File.WriteAllText(destFile, jsonString);
            P4.AddFile(changeList, destFile);

            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Lists the image assets for the trophy set, each non-base group and each trophy passing
        /// IsForSony, using the same entity ids as the definition. Entries without any image are
        /// left out, so the array can be empty. Image paths are relative to the tar root.
        /// </summary>
        static View.eTaskResult FillTrophyAssets(PS5UBPAssetRootDefinition root, Project project, View.TaskControl c)
        {
            string imageRoot = ImageRootFolder + TrophyImageFolder;
            List<PS5UBPAssetBase> assets = new List<PS5UBPAssetBase>();

            // The trophy set asset uses the fixed entity id "_trophySet" and the file base name
            // TrophySetImageName, matching CopyTrophyImages.
            if (!string.IsNullOrEmpty(project.PS5.TrophySetImagePath))
            {
                PS5LocUBPAsset asset = new PS5LocUBPAsset();
                asset.entitySubtype = PS5UBPAssetBase.SubTypeTrophySet;
                asset.entityId = "_trophySet";

                asset.images = new PS5LocImage[1];
                string imageDestName = Obfuscation.GetDestFileName(project.PS5.TrophySetImagePath, TrophySetImageName, project);
                SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref asset.images[0]);

                assets.Add(asset);
            }

            // A group's entity id is ObjectIdFormat applied to its index, the same id FillTrophies
            // gives non-base groups.
            foreach (AchievementGroup group in project.AchievementGroups)
            {
                int groupIndex = group.Index;
                PS5LocUBPAsset asset = new PS5LocUBPAsset();
                asset.entitySubtype = PS5UBPAssetBase.SubTypeTrophyGroup;
                asset.entityId = string.Format(PS5TrophyGroup.ObjectIdFormat, groupIndex);

                // The base group never gets an image asset. An asset built for a group without an
                // image path is simply not added.
                if (!string.IsNullOrEmpty(group.PS5ImagePath) && group.Index != AchievementGroup.BASE_GROUP_INDEX)
                {
                    asset.images = new PS5LocImage[1];

                    string imageDestName = Obfuscation.GetDestFileName(group.PS5ImagePath, string.Format(PS5TrophyGroup.ObjectIdFormat, group.Index), project);
                    SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref asset.images[0]);

                    assets.Add(asset);
                }
            }

            // Achievements that fail IsForSony are skipped here, in FillTrophies and in
            // CopyTrophyImages alike, so trophy ids stay consistent across the three.
            foreach (Achievement ach in project.Achievements)
            {
                if (!ach.IsForSony()) continue;
                int achIndex = ach.Index;

                PS5UBPAsset asset = new PS5UBPAsset();
                asset.entitySubtype = PS5UBPAssetBase.SubTypeTrophy;
                asset.entityId = string.Format(PS5Trophy.TrophyObjectIdFormat, achIndex);

                if (!string.IsNullOrEmpty(ach.PS5.IconPath))
                {
                    asset.images = new PS5Image[1];

                    string imageDestName = Obfuscation.GetDestFileName(ach.PS5.IconPath, string.Format(PS5Trophy.TrophyObjectIdFormat, achIndex), project);
                    SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref asset.images[0]);
                }

                if (!string.IsNullOrEmpty(ach.PS5.RewardIconPath))
                {
                    asset.rewardsImages = new PS5Image[1];

                    string imageDestName = Obfuscation.GetDestFileName(ach.PS5.RewardIconPath, string.Format(PS5Trophy.TrophyObjectIdFormat, achIndex) + RewardImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.RewardType, ref asset.rewardsImages[0]);
                }

                // A trophy is listed if it has either an icon or a reward icon.
                if( asset.images != null || asset.rewardsImages != null)
                {
                    assets.Add(asset);
                }
            }

            root.entities = assets.ToArray();

            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Fills root with the trophy set, the groups and the trophies passing IsForSony, plus the
        /// links between them. includeImages also selects the bucket layout: image references are
        /// added and the base group is left out of trophyGroups. Each group's Index and each
        /// achievement's Group must lie in 0..count-1, and group indices must be unique, because
        /// they index arrays sized by the group count.
        /// </summary>
        static View.eTaskResult FillTrophies(PS5RootDefinition root, Project project, View.TaskControl c, bool includeImages)
        {
            bool binaryBucket = includeImages;
            // With 3 groups, the JSON definition gets 3 trophyGroups entries and the bucket gets
            // 2, because the base group is left out there.
            int numGroups = binaryBucket ? project.AchievementGroups.Count - 1 : project.AchievementGroups.Count;

            string imageRoot = ImageRootFolder + TrophyImageFolder;

            // All three arrays are indexed by config group index. groupIndices counts the trophies
            // placed so far in each group as trophies are added. trophiesInGroup holds the final
            // count, used to size each group's trophy link array.
            PS5TrophyGroup[] sonyGroups = new PS5TrophyGroup[project.AchievementGroups.Count];
            int[] groupIndices = new int[project.AchievementGroups.Count];
            int[] trophiesInGroup = new int[project.AchievementGroups.Count];
            int numSonyTrophies = 0;

            // This first pass counts trophies per group, so the arrays can be sized before any
            // trophy is built.
            foreach (Achievement ach in project.Achievements)
            {
                if (!ach.IsForSony()) continue;
                trophiesInGroup[ach.Group]++;
                numSonyTrophies++;
            }

            // Each group object is stored at sonyGroups[group.Index], so the order of
            // AchievementGroups in the project does not matter here.
            foreach (AchievementGroup group in project.AchievementGroups)
            {
                int groupIndex = group.Index;
                PS5TrophyGroup sonyGroup = new PS5TrophyGroup();
                sonyGroup.metadata.trophyGroupId = string.Format(PS5Trophy.TrophyNumberFormat, groupIndex);
                // sortKey is the group index plus one, so group 0 sorts as 1.
                sonyGroup.metadata.sortKey = string.Format(PS5Trophy.TrophyNumberFormat, groupIndex + 1);

                // The base group gets the fixed BaseGameGroupObjectId and an empty name. Other
                // groups take their id from ObjectIdFormat and a localized name keyed by
                // trophyGroupId + "_name".
                if (group.Index == AchievementGroup.BASE_GROUP_INDEX)
                {
                    sonyGroup.objectId = PS5TrophyGroup.BaseGameGroupObjectId;
                    sonyGroup.metadata.isBaseGameGroup = true;
                    sonyGroup.metadata.name = new PS5LocString();
                }
                else
                {
                    sonyGroup.objectId = string.Format(PS5TrophyGroup.ObjectIdFormat, groupIndex);
                    sonyGroup.metadata.isBaseGameGroup = false;
                    sonyGroup.metadata.name = Obfuscation.GetLocString(group.Name, sonyGroup.metadata.trophyGroupId + "_name", project);
                }

                sonyGroups[groupIndex] = sonyGroup;
            }

            // Exactly one trophy set is written, and the importer reads back only this first
            // entry.
            root.entities.trophySet = new PS5TrophySet[1];
            root.entities.trophySet[0] = new PS5TrophySet();
            root.entities.trophySet[0].metadata.trophySetVersion = project.PS5.TrophySetVersion;
            root.entities.trophySet[0].metadata.name = Obfuscation.GetLocString(project.TrophySetName, "trophyset_name", project);
            // The set image is referenced only in the bucket, and only when a path is set.
            if (includeImages && !string.IsNullOrEmpty(project.PS5.TrophySetImagePath))
            {
                root.entities.trophySet[0].metadata.images = new PS5LocImage[1];
                string imageDestName = Obfuscation.GetDestFileName(project.PS5.TrophySetImagePath, TrophySetImageName, project);
                SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref root.entities.trophySet[0].metadata.images[0]);
            }
            // This copy is built before the set's links are attached. Each group entry links to
            // the copy rather than to the set entry that lists the groups.
            PS5TrophySet trophySetLinkCopy = new PS5TrophySet(root.entities.trophySet[0]);

            root.entities.trophySet[0].links = new PS5Links();
            // The set links every group in config order, including the base group, even in the
            // bucket where trophyGroups leaves the base group out. Positions are 1-based, so index
            // 0 gets position 1.
            root.entities.trophySet[0].links.trophyGroups = new PS5TrophyGroupLink[project.AchievementGroups.Count];

            // When numGroups is 0, trophyGroups is not allocated here.
            if (numGroups > 0)
            {
                root.entities.trophyGroups = new PS5TrophyGroup[numGroups];
            }

            // The second loop over groups builds the set links and group entries, now that every
            // sonyGroups slot is filled.
            foreach (AchievementGroup gin in project.AchievementGroups)
            {
                int configIndex = gin.Index;
                // The set link uses the config index while the entry goes to the mapped slot. In
                // the definition, the base group is therefore linked first but listed last.
                int binaryBucketIndex = MapGroupIndex(gin.Index, project.AchievementGroups.Count);
                root.entities.trophySet[0].links.trophyGroups[configIndex] = new PS5TrophyGroupLink();
                root.entities.trophySet[0].links.trophyGroups[configIndex].position = configIndex + 1;
                root.entities.trophySet[0].links.trophyGroups[configIndex].item = sonyGroups[configIndex];

                // In the definition every group gets an entry. In the bucket the base group is
                // skipped and is only linked from the set.
                if (!binaryBucket || configIndex != AchievementGroup.BASE_GROUP_INDEX)
                {
                    root.entities.trophyGroups[binaryBucketIndex] = new PS5TrophyGroup();

                    root.entities.trophyGroups[binaryBucketIndex].objectId = sonyGroups[configIndex].objectId;
                    root.entities.trophyGroups[binaryBucketIndex].metadata = sonyGroups[configIndex].metadata;

                    root.entities.trophyGroups[binaryBucketIndex].links = new PS5Links();
                    root.entities.trophyGroups[binaryBucketIndex].links.trophySet = new PS5TrophySetLink[1];
                    root.entities.trophyGroups[binaryBucketIndex].links.trophySet[0] = new PS5TrophySetLink();
                    root.entities.trophyGroups[binaryBucketIndex].links.trophySet[0].item = trophySetLinkCopy;

                    // Sized with the final per-group count from the first pass, so each trophy
                    // below has a free slot at its groupPos.
                    root.entities.trophyGroups[binaryBucketIndex].links.trophies = new PS5TrophiesLink[trophiesInGroup[configIndex]];

                    if (includeImages && !string.IsNullOrEmpty(gin.PS5ImagePath))
                    {
                        root.entities.trophyGroups[binaryBucketIndex].metadata.images = new PS5LocImage[1];

                        string imageDestName = Obfuscation.GetDestFileName(gin.PS5ImagePath, string.Format(PS5TrophyGroup.ObjectIdFormat, gin.Index), project);
                        SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref root.entities.trophyGroups[binaryBucketIndex].metadata.images[0]);
                    }
                }
            }

            // The object id of the trophy with index 0. CreatePS5TrophyMetadata links non-platinum
            // trophies in the base game group to it.
            string platinumObjectId = string.Format(PS5Trophy.TrophyObjectIdFormat, 0);

            root.entities.trophies = new PS5Trophy[numSonyTrophies];

            int trophyIndex = 0;

            // Trophies are written in project order. trophyIndex counts only trophies passing
            // IsForSony, so the array fills without gaps.
            foreach (Achievement ach in project.Achievements)
            {
                if (!ach.IsForSony()) continue;
                int configGroupIndex = ach.Group;
                int binaryBucketGroupIndex = MapGroupIndex(configGroupIndex, project.AchievementGroups.Count);
                // groupPos is the trophy's zero-based position in its group, read before the
                // counter is bumped. For example, the third trophy in group 2 has groupPos 2, a
                // sortKey formatted from 3 and a link position of 3.
                int groupPos = groupIndices[configGroupIndex];
                int trophyId = ach.Index;
                PS5TrophyGroup group = sonyGroups[configGroupIndex];
                groupIndices[configGroupIndex]++;

                PS5Trophy trophy = new PS5Trophy();
                trophy.objectId = string.Format(PS5Trophy.TrophyObjectIdFormat, trophyId);
                trophy.metadata = CreatePS5TrophyMetadata(ach, group, platinumObjectId, project);
                // Overrides the sortKey from CreatePS5TrophyMetadata (index + 1) with the trophy's
                // position within its group.
                trophy.metadata.sortKey = string.Format(PS5Trophy.TrophyNumberFormat, groupIndices[configGroupIndex]);
                if (includeImages && !string.IsNullOrEmpty(ach.PS5.IconPath))
                {
                    trophy.metadata.images = new PS5Image[1];

                    string imageDestName = Obfuscation.GetDestFileName(ach.PS5.IconPath, string.Format(PS5Trophy.TrophyObjectIdFormat, trophyId), project);
                    SetImage(imageRoot, imageDestName, PS5Image.TrophyType, ref trophy.metadata.images[0]);
                }

                if (includeImages && !string.IsNullOrEmpty(ach.PS5.RewardIconPath))
                {
                    trophy.metadata.reward.images = new PS5Image[1];

                    string imageDestName = Obfuscation.GetDestFileName(ach.PS5.RewardIconPath, string.Format(PS5Trophy.TrophyObjectIdFormat, trophyId) + RewardImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.RewardType, ref trophy.metadata.reward.images[0]);
                }

                // The copy is taken before trophy.links is assigned. The group's link to this
                // trophy uses the copy.
                PS5Trophy trophyLinkCopy = new PS5Trophy(trophy);

                trophy.links = new PS5Links();
                trophy.links.parentTrophyGroup = new PS5ParentTrophyGroupLink[1];
                trophy.links.parentTrophyGroup[0] = new PS5ParentTrophyGroupLink();
                trophy.links.parentTrophyGroup[0].item = group;

                root.entities.trophies[trophyIndex] = trophy;
                trophyIndex++;

                // The same rule as for groups applies. In the bucket, base group trophies get no
                // group link, because that group has no entry in trophyGroups.
                if (!binaryBucket || configGroupIndex != AchievementGroup.BASE_GROUP_INDEX)
                {
                    root.entities.trophyGroups[binaryBucketGroupIndex].links.trophies[groupPos] = new PS5TrophiesLink();
                    root.entities.trophyGroups[binaryBucketGroupIndex].links.trophies[groupPos].item = trophyLinkCopy;
                    root.entities.trophyGroups[binaryBucketGroupIndex].links.trophies[groupPos].position = groupPos + 1;
                }
            }

            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Builds activity_objects_assets_only.tar from the activity, actor, mechanic and zone
        /// images plus a metadata.json listing them. It follows the same temporary-folder, tar and
        /// add sequence as the trophy assets bucket.
        /// </summary>
        static View.eTaskResult WriteActivityObjectsAssetsUserBucket(string changeList, Project project, View.TaskControl c)
        {
            string srcFileName = UbpMetaFileName;
            string dstFileName = "activity_objects_assets_only.tar";

            c.AddMessage("Exporting " + dstFileName);

            string srcFolder = project.DataRoot + ExportRootFolder + "tempuds_assets\\";
            string srcFile = srcFolder + srcFileName;

            // Recreate the entire folder from scratch so we don't try and include images that no longer exist
            RecreateFolder(srcFolder);

            string dstFile = project.DataRoot + ExportRootFolder + dstFileName;
            Directory.CreateDirectory(Path.GetDirectoryName(dstFile));

            PS5UBPAssetRootDefinition root = new PS5UBPAssetRootDefinition();

            root.contextId = project.PS5.CommunicationId;

            // CopyActivityObjectsImages adds the per-kind subfolders itself, so only the images
            // root is passed here. CopyTrophyImages, by contrast, gets the full trophy folder.
            CopyActivityObjectsImages(Path.Combine(srcFolder, ImageRootFolder), project, c);

            View.eTaskResult result = FillActivityObjectsAssets(root, project, c);
            if (result != View.eTaskResult.Success) return result;

            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });
            System.IO.File.WriteAllText(srcFile, jsonString);

            P4.CheckoutFile(changeList, dstFile);

            result = CreateTar(srcFolder, dstFile, c);

            if (result == View.eTaskResult.Success)
            {
                P4.AddFile(changeList, dstFile);
            }

            return result;
        }

        /// <summary>
        /// Builds activity_objects.tar: the activity definition with image references, from
        /// FillActivityObjects with includeImages true, plus the images.
        /// </summary>
        static View.eTaskResult WriteActivityObjectsUserBucket(string changeList, Project project, View.TaskControl c)
        {
            string srcFileName = UbpMetaFileName;
            string dstFileName = "activity_objects.tar";

            c.AddMessage("Exporting " + dstFileName);

            string srcFolder = project.DataRoot + ExportRootFolder + "tempuds\\";
            string srcFile = srcFolder + srcFileName;

            // Recreate the entire folder from scratch so we don't try and include images that no longer exist
            RecreateFolder(srcFolder);

            string dstFile = project.DataRoot + ExportRootFolder + dstFileName;
            Directory.CreateDirectory(Path.GetDirectoryName(dstFile));

            PS5RootDefinition root = new PS5RootDefinition();

            root.contextId = project.PS5.CommunicationId;

            CopyActivityObjectsImages(Path.Combine(srcFolder, ImageRootFolder), project, c);

            View.eTaskResult result = FillActivityObjects(root, project, c, true);
            if (result != View.eTaskResult.Success) return result;

            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });
            System.IO.File.WriteAllText(srcFile, jsonString);

            P4.CheckoutFile(changeList, dstFile);

            result = CreateTar(srcFolder, dstFile, c);

            if (result == View.eTaskResult.Success)
            {
                P4.AddFile(changeList, dstFile);
            }

            return result;
        }

        /// <summary>
        /// Writes the plain activity_objects.json without image references. It uses the same
        /// mapping check and the same checkout, write and add order as WriteTrophies.
        /// </summary>
        static View.eTaskResult WriteActivityObjects(string changeList, Project project, View.TaskControl c)
        {
            c.AddMessage("Exporting activities definition");

            string destFileName = "activity_objects.json";
            string destFile = project.DataRoot + ExportRootFolder + destFileName;

            if (!P4.IsFileMapped(destFile))
            {
                c.AddError("File \"" + destFile + "\" is not mapped to workspace.");
                return View.eTaskResult.Failed;
            }

            string folder = Path.GetDirectoryName(destFile);
            Directory.CreateDirectory(folder);

            PS5RootDefinition root = new PS5RootDefinition();

            root.contextId = project.PS5.CommunicationId;
            root.schemaVersion = PS5RootDefinition.SiedevSchemaVersion;

            View.eTaskResult result = FillActivityObjects(root, project, c, false);
            if (result != View.eTaskResult.Success) return result;


            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings()
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
            });


            P4.CheckoutFile(changeList, destFile);
            File.WriteAllText(destFile, jsonString);
            P4.AddFile(changeList, destFile);

            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Lists image assets for activities, actors, mechanics and zones, adding an entry only
        /// when it has at least one image. The entity ids come from GetOutputObjectId and, with the
        /// same suffixes, must equal the base names CopyActivityObjectsImages used.
        /// </summary>
        static View.eTaskResult FillActivityObjectsAssets(PS5UBPAssetRootDefinition root, Project project, View.TaskControl c)
        {

            List<PS5UBPAsset> assets = new List<PS5UBPAsset>();
            string imageRoot = ImageRootFolder + ActivityImageFolder;

            foreach(Activity activity in project.ActivitySet.Activities)
            {
                PS5UBPAsset a = CreatePS5UBPAsset(activity, project);

                int numImages = 0;
                // The array is sized to the number of non-empty paths, 0 to 2, and filled in a
                // fixed order: the large image first, then the card. With only a card image, it
                // has one slot and the card goes in slot 0.
                int totalImages =
                    (string.IsNullOrEmpty(activity.PS5ImagePath) ? 0 : 1) +
                    (string.IsNullOrEmpty(activity.PS5LargeImagePath) ? 0 : 1);
                
                if(totalImages > 0)
                {
                    a.images = new PS5Image[totalImages];
                }

                if (!string.IsNullOrEmpty(activity.PS5LargeImagePath))
                {
                    string imageDestName = Obfuscation.GetDestFileName(activity.PS5LargeImagePath, a.entityId + ActivityLargeImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.ActivityLargeType, ref a.images[numImages]);
                    numImages++;
                }
                
                if (!string.IsNullOrEmpty(activity.PS5ImagePath))
                {
                    string imageDestName = Obfuscation.GetDestFileName(activity.PS5ImagePath, a.entityId + ActivityCardImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.ActivityCardType, ref a.images[numImages]);
                    numImages++;
                }

                // An activity with neither image is left out.
                if (a.images != null || a.rewardsImages != null)
                {
                    assets.Add(a);
                }
            }

            imageRoot = ImageRootFolder + ActorImageFolder;
            foreach (ActivityItem actor in project.ActivitySet.Actors)
            {
                PS5UBPAsset a = CreatePS5UBPAsset(actor, PS5UBPAssetBase.SubTypeActor, project);
                if (!string.IsNullOrEmpty(actor.PS5ImagePath))
                {
                    a.images = new PS5Image[1];
                    string imageDestName = Obfuscation.GetDestFileName(actor.PS5ImagePath, a.entityId, project);
                    SetImage(imageRoot, imageDestName, PS5Image.ActorType, ref a.images[0]);

                    assets.Add(a);
                }
            }

            imageRoot = ImageRootFolder + MechanicImageFolder;
            foreach (ActivityItem mechanic in project.ActivitySet.Mechanics)
            {
                PS5UBPAsset a = CreatePS5UBPAsset(mechanic, PS5UBPAssetBase.SubTypeMechanic, project);
                if (!string.IsNullOrEmpty(mechanic.PS5ImagePath))
                {
                    a.images = new PS5Image[1];
                    string imageDestName = Obfuscation.GetDestFileName(mechanic.PS5ImagePath, a.entityId, project);
                    SetImage(imageRoot, imageDestName, PS5Image.MechanicType, ref a.images[0]);

                    assets.Add(a);
                }
            }

            // A zone can carry a zone image, a map image in mapImages, or both. Either one keeps
            // the entry.
            imageRoot = ImageRootFolder + ZoneImageFolder;
            foreach (ActivityZone zone in project.ActivitySet.Zones)
            {
                PS5UBPAsset a = CreatePS5UBPAsset(zone, project);
                if (!string.IsNullOrEmpty(zone.PS5ImagePath))
                {
                    a.images = new PS5Image[1];
                    string imageDestName = Obfuscation.GetDestFileName(zone.PS5ImagePath, a.entityId + ActivityZoneImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.ZoneType, ref a.images[0]);
                }
                if(!string.IsNullOrEmpty(zone.PS5MapImagePath))
                {
                    a.mapImages = new PS5Image[1];
                    string imageDestName = Obfuscation.GetDestFileName(zone.PS5MapImagePath, a.entityId + ActivityZoneMapImageSuffix, project);
                    SetImage(imageRoot, imageDestName, PS5Image.ZoneMapType, ref a.mapImages[0]);
                }

                if (a.images != null || a.mapImages != null)
                {
                    assets.Add(a);
                }
            }

            root.entities = assets.ToArray();
            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Fills the activities array and the mechanics, zones and actors. Sub tasks, tasks and
        /// activities share one array, written in that order: all sub tasks, then all tasks with
        /// links to their sub tasks, then activities with links to their tasks. With includeImages,
        /// the entries carry image references whose names match CopyActivityObjectsImages.
        /// </summary>
        static View.eTaskResult FillActivityObjects(PS5RootDefinition root, Project project, View.TaskControl c, bool includeImages)
        {
            // The total number of slots is activities + tasks + sub tasks. For example, one
            // activity with two tasks, each with one sub task, gives 1 + 2 + 2 = 5: sub tasks fill
            // slots 0-1, tasks 2-3 and the activity 4.
            int totalActivities = project.ActivitySet.Activities.Count;
            int activityIndex = 0;
            foreach(Activity a in project.ActivitySet.Activities)
            {
                totalActivities += a.Tasks.Count;

                foreach(ActivityTask task in a.Tasks)
                {
                    totalActivities += task.SubTasks?.Count ?? 0;
                }
            }

            // activityIndex runs across all three loops below without a reset, so each loop
            // continues where the previous one stopped.
            root.entities.activities = new PS5UdsActivity[totalActivities];

            foreach (Activity act in project.ActivitySet.Activities)
            {
                foreach (ActivityTask task in act.Tasks)
                {
                    foreach (ActivitySubTask sub in task.SubTasks)
                    {
                        root.entities.activities[activityIndex] = CreatePS5ActivitySubTask(sub, project);
                        activityIndex++;
                    }
                }
            }
            
            // These task entries carry sub task links through FillLinks. The task copies that
            // CreatePS5UdsActivity embeds in an activity's links do not.
            foreach (Activity act in project.ActivitySet.Activities)
            {
                foreach (ActivityTask task in act.Tasks)
                {
                    root.entities.activities[activityIndex] = CreatePS5ActivityTask(task, project);
                    FillLinks(root.entities.activities[activityIndex], task, project);
                    activityIndex++;
                }
            }

            // The image folder is images\activity\ relative to the tar root, matching
            // CopyActivityObjectsImages.
            foreach (Activity act in project.ActivitySet.Activities)
            {
                string imageFolder = ImageRootFolder + ActivityImageFolder;
                PS5UdsActivity a = CreatePS5UdsActivity(act, project);
                root.entities.activities[activityIndex] = a;
                int imageIndex = 0;
                int numImages =
                    (string.IsNullOrEmpty(act.PS5ImagePath) ? 0 : 1) +
                    (string.IsNullOrEmpty(act.PS5LargeImagePath) ? 0 : 1);

                // Images use the same large-then-card order as FillActivityObjectsAssets. Without
                // includeImages, metadata.images stays unset.
                if (includeImages && numImages > 0)
                {
                    a.metadata.images = new PS5Image[numImages];
                    if (!string.IsNullOrEmpty(act.PS5LargeImagePath))
                    {
                        string imageDestName = Obfuscation.GetDestFileName(act.PS5LargeImagePath, a.objectId + ActivityLargeImageSuffix, project);
                        SetImage(imageFolder, imageDestName, PS5Image.ActivityLargeType, ref a.metadata.images[imageIndex]);
                        imageIndex++;
                    }

                    if (!string.IsNullOrEmpty(act.PS5ImagePath))
                    {
                        string imageDestName = Obfuscation.GetDestFileName(act.PS5ImagePath, a.objectId + ActivityCardImageSuffix, project);
                        SetImage(imageFolder, imageDestName, PS5Image.ActivityCardType, ref a.metadata.images[imageIndex]);
                        imageIndex++;
                    }
                }

                activityIndex++;
            }

            {
                string imageFolder = ImageRootFolder + MechanicImageFolder;
                // Mechanics, zones and actors each get their own array sized to their list. The
                // scoped blocks let each one reuse the names imageFolder and i.
                root.entities.mechanics = new PS5UdsItem[project.ActivitySet.Mechanics.Count];
                int i = 0;
                foreach (ActivityItem mechanic in project.ActivitySet.Mechanics)
                {
                    root.entities.mechanics[i] = CreatePS5UdsItem(mechanic, project);
                    if (includeImages && !string.IsNullOrEmpty(mechanic.PS5ImagePath))
                    {
                        root.entities.mechanics[i].metadata.images = new PS5Image[1];
                        string imageDestName = Obfuscation.GetDestFileName(mechanic.PS5ImagePath, root.entities.mechanics[i].objectId, project);
                        SetImage(imageFolder, imageDestName, PS5Image.MechanicType, ref root.entities.mechanics[i].metadata.images[0]);
                    }
                    i++;
                }
            }

            {
                string imageFolder = ImageRootFolder + ZoneImageFolder;
                root.entities.zones = new PS5UdsItem[project.ActivitySet.Zones.Count];
                int i = 0;
                foreach (ActivityZone zone in project.ActivitySet.Zones)
                {
                    root.entities.zones[i] = CreatePS5UdsItem(zone, project);
                    if (includeImages && !string.IsNullOrEmpty(zone.PS5ImagePath))
                    {
                        root.entities.zones[i].metadata.images = new PS5Image[1];
                        string imageDestName = Obfuscation.GetDestFileName(zone.PS5ImagePath, root.entities.zones[i].objectId + ActivityZoneImageSuffix, project);
                        SetImage(imageFolder, imageDestName, PS5Image.ZoneType, ref root.entities.zones[i].metadata.images[0]);
                    }

                    if (includeImages && !string.IsNullOrEmpty(zone.PS5MapImagePath))
                    {
                        // The map object is created only when a map image is written, so zones
                        // without one have no map in the output.
                        root.entities.zones[i].metadata.map = new PS5UdsMap();
                       
                        root.entities.zones[i].metadata.map.images = new PS5Image[1];
                        string imageDestName = Obfuscation.GetDestFileName(zone.PS5MapImagePath, root.entities.zones[i].objectId + ActivityZoneMapImageSuffix, project);
                        SetImage(imageFolder, imageDestName, PS5Image.ZoneMapType, ref root.entities.zones[i].metadata.map.images[0]);
                    }
                    i++;
                }
            }

            {
                string imageFolder = ImageRootFolder + ActorImageFolder;
                root.entities.actors = new PS5UdsItem[project.ActivitySet.Actors.Count];
                int i = 0;
                foreach (ActivityItem actor in project.ActivitySet.Actors)
                {
                    root.entities.actors[i] = CreatePS5UdsItem(actor, project);
                    if (includeImages && !string.IsNullOrEmpty(actor.PS5ImagePath))
                    {
                        root.entities.actors[i].metadata.images = new PS5Image[1];
                        string imageDestName = Obfuscation.GetDestFileName(actor.PS5ImagePath, root.entities.actors[i].objectId, project);
                        SetImage(imageFolder, imageDestName, PS5Image.ActorType, ref root.entities.actors[i].metadata.images[0]);
                    }
                    i++;
                }
            }
            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Gives a task entry one link per sub task, each embedding a freshly built sub task entry.
        /// Positions are 1-based in list order. An empty SubTasks list gives an empty array rather
        /// than no link array.
        /// </summary>
        private static void FillLinks(PS5UdsActivity dest, ActivityTask data, Project project)
        {
            // Tasks can only point to sub tasks
            dest.links = new PS5Links();
            int subTaskIndex = 0;


            dest.links.subTasks = new PS5ActivityTaskLink[data.SubTasks.Count];
            foreach (ActivitySubTask subTask in data.SubTasks)
            {   
                dest.links.subTasks[subTaskIndex] = new PS5ActivityTaskLink();
                dest.links.subTasks[subTaskIndex].item = CreatePS5ActivitySubTask(subTask, project);
                dest.links.subTasks[subTaskIndex].position = subTaskIndex + 1;
                subTaskIndex++;
            }
        }

        /// <summary>
        /// Copies the trophy set, group and trophy images into imageRoot under the names
        /// FillTrophies and FillTrophyAssets reference. imageRoot must end with a separator,
        /// because destination paths are formed by string concatenation.
        /// </summary>
        static void CopyTrophyImages(string imageRoot, Project project, View.TaskControl c)
        {
            Directory.CreateDirectory(imageRoot);

            if (!string.IsNullOrEmpty(project.PS5.TrophySetImagePath))
            {

                string asset = TrophySetImageName;
                string srcImageFileName = project.PS5.TrophySetImagePath;
                string destImageName = Obfuscation.GetDestFileName(srcImageFileName, asset, project);
                // The set image is copied only when a path is set. The group and trophy copies
                // below call CopyImage even with an empty path, passing a placeholder image and a
                // label.
                Obfuscation.CopyImage(srcImageFileName, imageRoot + destImageName, PlatformControllerPS5.PlaceholderTrophy, asset + " placeholder", project);
            }
            // A group's file base name is its ObjectIdFormat id, the same id used by the asset and
            // definition entries.
            foreach (AchievementGroup group in project.AchievementGroups)
            {

                string asset = string.Format(PS5TrophyGroup.ObjectIdFormat, group.Index);
                string srcImageFileName = group.PS5ImagePath;
                string destImageName = Obfuscation.GetDestFileName(srcImageFileName, string.Format(PS5TrophyGroup.ObjectIdFormat, group.Index), project);
                Obfuscation.CopyImage(srcImageFileName, imageRoot + destImageName, PlatformControllerPS5.PlaceholderTrophy, asset + " placeholder", project);
            }

            // Each trophy passing IsForSony gets two copies, the icon and the reward icon; the
            // reward one is named with the "_reward" suffix.
            foreach (Achievement a in project.Achievements)
            {
                if (a.IsForSony())
                {
                    string asset = string.Format(PS5Trophy.TrophyObjectIdFormat, a.Index);
                    string srcImageFileName = a.PS5.IconPath;
                    string srcRewardImageFileName = a.PS5.RewardIconPath;
                    string destImageName = Obfuscation.GetDestFileName(srcImageFileName, string.Format(PS5Trophy.TrophyObjectIdFormat, a.Index), project);
                    string destRewardImageName = Obfuscation.GetDestFileName(srcRewardImageFileName, string.Format(PS5Trophy.TrophyObjectIdFormat, a.Index) + RewardImageSuffix, project);
                    Obfuscation.CopyImage(srcImageFileName, imageRoot + destImageName, PlatformControllerPS5.PlaceholderTrophy, asset + " placeholder", project);
                    Obfuscation.CopyImage(srcRewardImageFileName, imageRoot + destRewardImageName, PlatformControllerPS5.PlaceholderReward, asset + " reward placeholder", project);
                }
            }
        }
        /// <summary>
        /// Copies activity, actor, mechanic and zone images into per-kind subfolders of imageRoot.
        /// Each file is named from GetOutputObjectId plus the suffix the Fill methods use.
        /// Activities get card and large images, zones get a zone and a map image, and actors and
        /// mechanics get one image each.
        /// </summary>
        static void CopyActivityObjectsImages(string imageRoot, Project project, View.TaskControl c)
        {
            // The folder constants end with a backslash, so these paths do too, and the file names
            // below are appended by plain concatenation.
            string activityImageRoot = System.IO.Path.Combine(imageRoot, ActivityImageFolder);
            string actorImageRoot = System.IO.Path.Combine(imageRoot, ActorImageFolder);
            string mechanicImageRoot = System.IO.Path.Combine(imageRoot, MechanicImageFolder);
            string zoneImageRoot = System.IO.Path.Combine(imageRoot, ZoneImageFolder);

            Directory.CreateDirectory(activityImageRoot);
            Directory.CreateDirectory(actorImageRoot);
            Directory.CreateDirectory(mechanicImageRoot);
            Directory.CreateDirectory(zoneImageRoot);

            // Activity base names come from GetOutputObjectId, the same value FillActivityObjects
            // uses as objectId, so "<id>_card" and "<id>_large" match the references.
            foreach (Activity a in project.ActivitySet.Activities)
            {

                string asset = Obfuscation.GetOutputObjectId(a.ObjectId, project);
                string srcCardImageFileName = a.PS5ImagePath;
                string srcLargeImageFileName = a.PS5LargeImagePath;

                string destCardImageName = Obfuscation.GetDestFileName(srcCardImageFileName, asset + ActivityCardImageSuffix, project);
                string destLargeImageName = Obfuscation.GetDestFileName(srcLargeImageFileName, asset + ActivityLargeImageSuffix, project);

                Obfuscation.CopyImage(srcCardImageFileName, activityImageRoot + destCardImageName, PlatformControllerPS5.PlaceholderActivityCard, asset + " card placeholder", project);
                Obfuscation.CopyImage(srcLargeImageFileName, activityImageRoot + destLargeImageName, PlatformControllerPS5.PlaceholderActivityLarge, asset + " large placeholder", project);

            }

            foreach (ActivityItem actor in project.ActivitySet.Actors)
            {
                string asset = Obfuscation.GetOutputObjectId(actor.ObjectId, project);
                string srcImageFileName = actor.PS5ImagePath;
                string destImageName = Obfuscation.GetDestFileName(srcImageFileName, asset, project);
                Obfuscation.CopyImage(srcImageFileName, actorImageRoot + destImageName, PlatformControllerPS5.PlaceholderActor, asset + " actor placeholder", project);
            }

            foreach (ActivityItem mechanic in project.ActivitySet.Mechanics)
            {
                string asset = Obfuscation.GetOutputObjectId(mechanic.ObjectId, project);
                string srcImageFileName = mechanic.PS5ImagePath;
                string destImageName = Obfuscation.GetDestFileName(srcImageFileName, asset, project);
                Obfuscation.CopyImage(srcImageFileName, mechanicImageRoot + destImageName, PlatformControllerPS5.PlaceholderMechanic, asset + " mechanic placeholder", project);
            }

            foreach (ActivityZone zone in project.ActivitySet.Zones)
            {
                string asset = Obfuscation.GetOutputObjectId(zone.ObjectId, project);
                string srcImageFileName = zone.PS5ImagePath;
                string srcMapImageFileName = zone.PS5MapImagePath;

                string destImageName = Obfuscation.GetDestFileName(srcImageFileName, asset + ActivityZoneImageSuffix, project);
                string destMapImageName = Obfuscation.GetDestFileName(srcMapImageFileName, asset + ActivityZoneMapImageSuffix, project);

                Obfuscation.CopyImage(srcImageFileName, zoneImageRoot + destImageName, PlatformControllerPS5.PlaceholderZone, asset + " zone placeholder", project);
                Obfuscation.CopyImage(srcMapImageFileName, zoneImageRoot + destMapImageName, PlatformControllerPS5.PlaceholderZoneMap, asset + " zone map placeholder", project);
            }
        }

        /// <summary>
        /// Sets image to a new PS5Image only when destName is non-empty; otherwise image keeps its
        /// current value. Backslashes become forward slashes, so folder "images\\trophy\\" and name
        /// "a.png" give "images/trophy/a.png".
        /// </summary>
        static void SetImage(string destFolder, string destName, string type, ref PS5Image image)
        {
            if(!string.IsNullOrEmpty(destName))
            {
                string destPath = Path.Combine(destFolder, destName);
                image = new PS5Image(type, destPath.Replace('\\', '/'));
            }
        }

        /// <summary>
        /// The same as the PS5Image overload, for localized image slots.
        /// </summary>
        static void SetImage(string destFolder, string destName, string type, ref PS5LocImage image)
        {
            if (!string.IsNullOrEmpty(destName))
            {
                string destPath = Path.Combine(destFolder, destName);
                image = new PS5LocImage(type, destPath.Replace('\\', '/'));
            }
        }

        /// <summary>
        /// Formats with the "s" pattern (yyyy-MM-ddTHH:mm:ss, with no fraction) and appends "Z"
        /// without converting the value. The result is therefore labelled UTC whatever the
        /// DateTime's Kind.
        /// </summary>
        public static string FormatIso8601(DateTime data)
        {
            return data.ToString("s") + "Z";
        }

        /// <summary>
        /// These fields are path parts and file-name suffixes shared by the writers, the Fill
        /// methods and the Copy methods. The folder parts end in a backslash because paths are
        /// joined by concatenation.
        /// </summary>
        static string UbpMetaFileName = "metadata.json";
        /// <summary>
        /// It starts with a backslash because it is appended straight to project.DataRoot.
        /// </summary>
        static string ExportRootFolder = "\\ps5\\";
        static string ImageRootFolder = "images\\";
        static string TrophyImageFolder = "trophy\\";
        static string ActivityImageFolder = "activity\\";
        static string ActorImageFolder = "actor\\";
        static string MechanicImageFolder = "mechanic\\";
        static string ZoneImageFolder = "zone\\";

        /// <summary>
        /// The base name for the trophy set image. Other image names derive from object ids plus
        /// the suffixes below.
        /// </summary>
        static string TrophySetImageName = "trophyset";
        static string RewardImageSuffix = "_reward";
        static string ActivityCardImageSuffix = "_card";
        static string ActivityLargeImageSuffix = "_large";
        static string ActivityZoneImageSuffix = "_zone";
        static string ActivityZoneMapImageSuffix = "_map";

        /// <summary>
        /// Packs every entry of folder into destFilePath by running tar.exe with "cf" and the
        /// wildcard "*", with folder as the working directory, so paths inside the archive are
        /// relative to folder. Failure is judged by text on standard error: any output there is
        /// reported through c and the method returns Failed.
        /// </summary>
        static View.eTaskResult CreateTar(string folder, string destFilePath, View.TaskControl c)
        {
            using (Process process = Process.Start(new ProcessStartInfo()
            {
                FileName = "tar.exe",
                // Mono cannot start a process in a folder whose name ends in a separator.
                WorkingDirectory = folder.TrimEnd('\\'),
                Arguments = string.Format("cf \"{0}\" *", destFilePath),
                RedirectStandardOutput = false,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            }))
            {
                // ReadToEnd waits until tar closes its error stream, so the method does not return
                // while tar still holds that stream open.
                using (StreamReader reader = process.StandardError)
                {
                    string errors = reader.ReadToEnd();
                    if (!string.IsNullOrEmpty(errors))
                    {
                        c.AddError("Failed to write tar " + errors);
                        return View.eTaskResult.Failed;
                    }
                }
            }

            return View.eTaskResult.Success;
        }

        /// <summary>
        /// Builds a trophy's metadata. The trophy id and sortKey derive from ach.Index: index 4
        /// gives an id formatted from 4 and a sortKey formatted from 5. FillTrophies then replaces
        /// sortKey with the position within the group. Localized strings are keyed by the trophy
        /// object id plus "_name", "_desc" and "_reward".
        /// </summary>
        static PS5TrophyMetadata CreatePS5TrophyMetadata(Achievement ach, PS5TrophyGroup group, string platinumObjectId, Project project)
        {
            PS5TrophyMetadata t = new PS5TrophyMetadata();
            t.trophyId = string.Format(PS5Trophy.TrophyNumberFormat, ach.Index);
            t.sortKey = string.Format(PS5Trophy.TrophyNumberFormat, ach.Index + 1);
            t.hidden = ach.Hidden;
            t.grade = PS5TrophyMetadata.GradeToString(ach.TrophyGrade);
            t.trophyGroupObjectId = group.objectId;

            // Platinum trophies get neither an unlock condition nor a platinum link. Other
            // trophies get an unlock condition, and only those in the base game group point to the
            // platinum trophy.
            if (ach.TrophyGrade != eTrophyGrade.Platinum)
            {
                if (group.metadata.isBaseGameGroup)
                {
                    t.platinumTrophyObjectId = platinumObjectId;
                }

                t.unlockCondition = new PS5TrophyUnlockCondition(ach.Index, ach.UnlockLimit());
            }

            string objectId = string.Format(PS5Trophy.TrophyObjectIdFormat, ach.Index);
            t.name = Obfuscation.GetLocString(ach.Title, objectId + "_name", project);
            t.description = Obfuscation.GetLocString(ach.LockedDescription, objectId+"_desc", project);

            t.reward = new PS5TrophyReward();

            // Whether a trophy has a reward depends on the reward icon path, not on the reward
            // name. Without an icon the reward still exists with an empty name, and hasReward
            // keeps its default.
            if (ach.PS5.RewardIconPath.Length > 0)
            {
                t.hasReward = true;
                t.reward.name = Obfuscation.GetLocString(ach.PS5.RewardName, objectId + "_reward", project);
            }
            else
            {
                t.reward.name = new PS5LocString();
            }

            return t;
        }

        /// <summary>
        /// Item entries for mechanics, zones and actors take their id from GetOutputObjectId, the
        /// same id used for their image names.
        /// </summary>
        static PS5UdsItem CreatePS5UdsItem(ActivityItem data, Project project)
        {
            return new PS5UdsItem()
            {
                objectId = Obfuscation.GetOutputObjectId(data.ObjectId, project),
                metadata = CreatePS5UdsItemMetadata(data, project)
            };
        }

        /// <summary>
        /// A new object is built on each call, so the top-level entry and each link to it are
        /// separate objects built from the same data.
        /// </summary>
        static PS5UdsActivity CreatePS5ActivitySubTask(ActivitySubTask data, Project project)
        {
            // UDS doesn't have sub tasks - they are just a task without metadata.
            return new PS5UdsActivity()
            {
                objectId = Obfuscation.GetOutputObjectId(data.ObjectId, project),
                metadata = new PS5UdsActivityMetadata(data)
            };
        }

        /// <summary>
        /// Also called from CreatePS5UdsActivity for task links, which gives objects separate from
        /// the top-level task entries. Only the top-level entries receive sub task links.
        /// </summary>
        static PS5UdsActivity CreatePS5ActivityTask(ActivityTask data, Project project)
        {
            return new PS5UdsActivity()
            {
                objectId = Obfuscation.GetOutputObjectId(data.ObjectId, project),
                metadata = CreatePS5ActivityTaskMeta(data, project)
            };
        }

        /// <summary>
        /// Builds an activity entry with its metadata and 1-based task links in list order. A sub
        /// category link is added only when SubCategory is set and differs from
        /// ActivitySubCategory.DEFAULT_ID. links is always created, even when it ends up with no
        /// tasks and no sub category.
        /// </summary>
        static PS5UdsActivity CreatePS5UdsActivity(Activity data, Project project)
        {
            PS5UdsActivity t = new PS5UdsActivity();
            t.objectId = Obfuscation.GetOutputObjectId(data.ObjectId, project);
            t.metadata = CreatePS5UdsActivityMetadata(data, project);
            t.links = new PS5Links();

            if (data.Tasks.Count > 0)
            {
                t.links.tasks = new PS5ActivityTaskLink[data.Tasks.Count];
                int taskIndex = 0;
                foreach (ActivityTask task in data.Tasks)
                {
                    t.links.tasks[taskIndex] = new PS5ActivityTaskLink();
                    t.links.tasks[taskIndex].position = taskIndex + 1;
                    t.links.tasks[taskIndex].item = CreatePS5ActivityTask(task, project);
                    taskIndex++;
                }
            }

            if(!string.IsNullOrEmpty(data.SubCategory) && data.SubCategory != ActivitySubCategory.DEFAULT_ID)
            {
                t.links.subCategory = new PS5ActivitySubCategoryLink[1];
                t.links.subCategory[0] = new PS5ActivitySubCategoryLink();
                t.links.subCategory[0].item = new PS5ActivitySubCategory();
                t.links.subCategory[0].item.objectId = data.SubCategory;
                
            }

            return t;
        }

        /// <summary>
        /// Item metadata holds only a localized name, keyed by object id and "_name", and the
        /// hidden flag.
        /// </summary>
        static PS5UdsItemMetadata CreatePS5UdsItemMetadata(ActivityItem data, Project project)
        {
            return new PS5UdsItemMetadata()
            {
                name = Obfuscation.GetLocString(data.Name, data.ObjectId, "_name", project),
                hidden = data.Hidden
            };
        }

        /// <summary>
        /// The name is keyed by the task's object id and "_name". The other fields come from the
        /// PS5UdsActivityMetadata constructor.
        /// </summary>
        static PS5UdsActivityMetadata CreatePS5ActivityTaskMeta(ActivityTask data, Project project)
        {
            return new PS5UdsActivityMetadata(data)
            {
                name = Obfuscation.GetLocString(data.Name, data.ObjectId, "_name", project)
            };
        }

        /// <summary>
        /// The name and description are keyed by the activity's object id with "_name" and
        /// "_description".
        /// </summary>
        static PS5UdsActivityMetadata CreatePS5UdsActivityMetadata(Activity data, Project project)
        {
            PS5UdsActivityMetadata m = new PS5UdsActivityMetadata(data);

            m.name = Obfuscation.GetLocString(data.Name, data.ObjectId, "_name", project);

            m.description = Obfuscation.GetLocString(data.Description, data.ObjectId, "_description", project);

            // A date whose year is below MinAvailableYear leaves availableFrom or availableUntil
            // null, which the serializer settings then omit.
            if (data.AvailableFrom.Year >= PS5UdsActivityMetadata.MinAvailableYear)
            {
                m.availableFrom = FormatIso8601(data.AvailableFrom);
            }

            if (data.AvailableUntil.Year >= PS5UdsActivityMetadata.MinAvailableYear)
            {
                m.availableUntil = FormatIso8601(data.AvailableUntil);
            }

            return m;
        }
        /// <summary>
        /// Asset entries use the same GetOutputObjectId value as the definition's objectId, so each
        /// asset matches its object.
        /// </summary>
        static PS5UBPAsset CreatePS5UBPAsset(ActivityItem data, string subType, Project project)
        {
            return new PS5UBPAsset()
            {
                entitySubtype = subType,
                entityId = Obfuscation.GetOutputObjectId(data.ObjectId, project),
            };
        }

        /// <summary>
        /// Zones use the generic overload with SubTypeZone.
        /// </summary>
        static PS5UBPAsset CreatePS5UBPAsset(ActivityZone data, Project project)
        {
            return CreatePS5UBPAsset(data, PS5UBPAssetBase.SubTypeZone, project);
        }

        /// <summary>
        /// Activities get SubTypeActivity, and their id comes from GetOutputObjectId like the other
        /// kinds.
        /// </summary>
        static PS5UBPAsset CreatePS5UBPAsset(Activity data, Project project)
        {
            return new PS5UBPAsset()
            {
                entitySubtype = PS5UBPAssetBase.SubTypeActivity,
                entityId = Obfuscation.GetOutputObjectId(data.ObjectId, project),
            };
        }
    }
}
