/*
 * Serializable activity data model: an ActivitySet holds actors, mechanics, zones, activities and
 * subcategories, each activity owns tasks and each task owns subtasks. Each type has a copy
 * constructor that copies nested GameConfigString values and lists into new objects, so editing a
 * copy leaves the source unchanged. ApplyNameKey derives localization keys from ObjectId, so
 * ObjectId must be set before it is called and it must be called again after ObjectId changes.
 * ActivityItem also supplies random ID generation and regex validation of IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceConfig.Model
{
	[Serializable]
	public class ActivitySubCategory
	{
		public static int DEFAULT_INDEX = 0;
		public static string DEFAULT_ID = "none";
		/// <summary>
		/// One shared instance built at type load: ObjectId "none", name key "none_NAME", English
		/// text "None". Default returns this same object each time, so a caller that changes it
		/// changes it for every caller.
		/// </summary>
		static ActivitySubCategory _default = new ActivitySubCategory() { ObjectId = DEFAULT_ID, Name = new GameConfigString() { Key = $"{DEFAULT_ID}_NAME", Localizations= new List<LocalizationString>() { new LocalizationString() { Locale = Global.ENGLISH, Text = "None" } } } };
		public static ActivitySubCategory Default { get { return _default;} }

		public string ObjectId { get; set; }
		public GameConfigString Name { get; set; }
		/// <summary>
		/// Reads the English text through the GameConfigString indexer, so it gives "" both when
		/// Name is null and when no English entry exists.
		/// </summary>
		public string FriendlyName => Name?[Global.ENGLISH] ?? "";

		public ActivitySubCategory()
		{
			
			// Name starts as an empty GameConfigString, so FriendlyName and ApplyNameKey work
			// right away; ObjectId stays null until set.
			Name = new GameConfigString();
		}

		public ActivitySubCategory(ActivitySubCategory other)
		{
			ObjectId = other.ObjectId;
			// other.Name must not be null, because the GameConfigString copy constructor reads
			// other.Key.
			Name = new GameConfigString(other.Name);
		}

		public virtual void ApplyNameKey()
		{
			// For example ObjectId "quest01" gives "quest01_NAME"; a null ObjectId gives "_NAME".
			Name.Key = ObjectId + "_NAME";
		}
	}


	[Serializable]
	public class ActivityItem
	{
		public string ObjectId { get; set; }
		public GameConfigString Name { get; set; }
		public bool Hidden { get; set; }

		public string FriendlyName => Name?[Global.ENGLISH] ?? "";

		public string PS5ImagePath { get; set; }

		public ActivityItem()
		{
			Name = new GameConfigString();
		}

		public ActivityItem(ActivityItem other)
		{
			ObjectId = other.ObjectId;
			Name = new GameConfigString(other.Name);
			Hidden = other.Hidden;
			PS5ImagePath = other.PS5ImagePath;
		}

		/// <summary>
		/// Allows 0 to 32 letters, digits, '-' or '_', with no leading '_'. Because a length of 0
		/// is allowed, an empty string also passes.
		/// </summary>
		public static string ObjectIdPattern = "^(?!_)[0-9a-zA-Z-_]{0,32}$";

		/// <summary>
		/// Shared by every RandomObjectId call instead of being created per call.
		/// </summary>
		static Random _random = new Random();
		public static string RandomObjectId(string prefix)
		{
			// Adds 8 characters, each picked from 26 uppercase letters and 10 digits. With prefix
			// "ACT_" the result is 12 characters long, and any prefix of up to 24 valid characters
			// keeps the result within the 32-character pattern.
			return prefix + new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 8)
			  .Select(s => s[_random.Next(s.Length)]).ToArray());
		}

		public static bool IsValidObjectId(string objectId)
		{ 
			// The Regex is rebuilt on every call from the static pattern, so a change to
			// ObjectIdPattern takes effect on the next call. A null objectId makes Match throw.
			var regex = new System.Text.RegularExpressions.Regex(ObjectIdPattern);
			return regex.Match(objectId).Success;
		}

		public virtual void ApplyNameKey()
		{
			// Virtual so Activity can also set its description key.
			Name.Key = ObjectId + "_NAME";
		}
	}

	[Serializable]
	public class ActivityZone : ActivityItem
	{
		public ActivityZone() : base()
		{ }

		public ActivityZone(ActivityZone other) : base(other)
		{
			// The base constructor copies the ActivityItem fields; only the map image path is
			// added here.
			PS5MapImagePath = other.PS5MapImagePath;
		}

		public string PS5MapImagePath { get; set; }
	}

	[Serializable]
	public class Activity : ActivityItem
	{
		public eActivityCategory Category { get; set; } = eActivityCategory.Progressive;
		public List<ActivityTask> Tasks { get; set; }

		public string SubCategory { get; set; }

		public GameConfigString Description { get; set; }
		public string PS5LargeImagePath { get; set; }

		public bool AvailableByDefault { get; set; }

		public bool IsOnlineMultiplayer { get; set; }
		public bool IsRequiredForCompletion { get; set; }
		public bool IsTeamActivity { get; set; }

		/// <summary>
		/// The constructor does not set these, so they stay DateTime.MinValue until assigned.
		/// </summary>
		public DateTime AvailableFrom { get; set; }
		public DateTime AvailableUntil { get; set; }
		public int NumberOfPlayers { get; set; }
		public int NumberOfTotalPlayers { get; set; }

		public Activity()
		{
			Tasks = new List<ActivityTask>();
			Description = new GameConfigString();
			SubCategory = string.Empty;
		}

		public Activity(Activity other) : base(other)
		{
			Category = other.Category;
			SubCategory = other.SubCategory;
			Description = new GameConfigString(other.Description);
			PS5LargeImagePath = other.PS5LargeImagePath;
			AvailableByDefault = other.AvailableByDefault;
			IsOnlineMultiplayer = other.IsOnlineMultiplayer;
			IsRequiredForCompletion = other.IsRequiredForCompletion;
			IsTeamActivity = other.IsTeamActivity;
			AvailableFrom = other.AvailableFrom;
			AvailableUntil = other.AvailableUntil;
			NumberOfPlayers = other.NumberOfPlayers;
			NumberOfTotalPlayers = other.NumberOfTotalPlayers;
			// other.Tasks and other.Description must not be null; each task is copied with
			// ActivityTask's copy constructor.
			Tasks = new List<ActivityTask>();
			foreach (var task in other.Tasks)
			{
				Tasks.Add(new ActivityTask(task));
			}
		}

		public override void ApplyNameKey()
		{
			base.ApplyNameKey();
			// For example "quest01" gives "quest01_DESC" next to "quest01_NAME".
			Description.Key = ObjectId + "_DESC";
		}
	}

	[Serializable]
	public class ActivitySubTask
	{
		public string ObjectId { get; set; }
		public bool Hidden { get; set; }

		public ActivitySubTask()
		{ }

		public ActivitySubTask(ActivitySubTask other)
		{
			ObjectId = other.ObjectId;
			Hidden = other.Hidden;
		}
	}
	[Serializable]
	public class ActivityTask : ActivitySubTask
	{
		public GameConfigString Name { get; set; }
		public string FriendlyName => Name?[Global.ENGLISH] ?? "";
		public bool Required { get; set; }

		public List<ActivitySubTask> SubTasks { get; set; }

		public ActivityTask()
		{
			SubTasks = new List<ActivitySubTask>();
			Name = new GameConfigString();
		}

		public ActivityTask(ActivityTask other) : base(other) {
			// Unlike the other copy constructors, this one accepts a null Name and keeps it null.
			Name = other.Name != null ? new GameConfigString(other.Name) : null;
			Required = other.Required;

			SubTasks = new List<ActivitySubTask>();
			// other.SubTasks must not be null. Each entry is copied as a plain ActivitySubTask, so
			// any ActivityTask stored in the list loses its Name, Required and SubTasks in the
			// copy.
			foreach (var subTask in other.SubTasks)
			{
				SubTasks.Add(new ActivitySubTask(subTask));
			}
		}

		/// <summary>
		/// Throws if Name is null, which the copy constructor can produce.
		/// </summary>
		public void ApplyNameKey()
		{
			Name.Key = ObjectId + "_NAME";
		}
	}

	[Serializable]
	public class ActivitySet
	{
		public List<ActivityItem> Actors { get; set; }
		public List<ActivityItem> Mechanics { get; set; }
		public List<ActivityZone> Zones { get; set; }
		public List<Activity> Activities { get; set; }
		public List<ActivitySubCategory> SubCategories { get; set; }

		public ActivitySet()
		{
			// Every list starts empty rather than null.
			Actors = new List<ActivityItem>();
			Mechanics = new List<ActivityItem>();
			Zones = new List<ActivityZone>();
			Activities = new List<Activity>();
			SubCategories = new List<ActivitySubCategory>();
		}
	}
}
