using System;
using System.IO;
using System.Xml.Serialization;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
	/// <summary>
	/// Reads and writes project files (the Project class as XML) and looks up a project's
	/// achievement groups.
	/// </summary>
	public class ProjectController
	{
		/// <summary>
		/// Returns null when the file is missing or is not a project.
		/// </summary>
		public static Project LoadProject(string path)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Project));
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					Project project = (Project)serializer.Deserialize(fs);
					project.Path = path;
					return project;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static void SaveProject(Project project, string path)
		{
			project.Path = path;
			XmlSerializer serializer = new XmlSerializer(typeof(Project));
			using (StreamWriter writer = new StreamWriter(path))
			{
				serializer.Serialize(writer, project);
			}
		}

		/// <summary>
		/// The group with this Index; without a project, from AchievementGroup.DefaultGroups.
		/// </summary>
		public static AchievementGroup GetAchievementGroup(Project project, int index)
		{
			return (project?.AchievementGroups ?? AchievementGroup.DefaultGroups).Find(g => g.Index == index);
		}

		/// <summary>
		/// The Index of the group, or -1 when the project does not hold it.
		/// </summary>
		public static int GetAchievementGroupIdx(Project project, AchievementGroup group)
		{
			AchievementGroup found = (project?.AchievementGroups ?? AchievementGroup.DefaultGroups).Find(g => g == group);
			return found == null ? -1 : found.Index;
		}
	}
}
