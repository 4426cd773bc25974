/*
 * Generates a C# source file of activity identifiers from project.ActivitySet: actors, zones,
 * mechanics, activities, and then every activity's tasks and subtasks, in that order. When
 * project.HashIds is set, each group becomes an enum with the "Network" prefix, and its members
 * are assigned the hashed integer of their ObjectId. Otherwise every group becomes public static
 * string fields inside one class named after the output file, and each field holds its own
 * ObjectId. TabIndex is shared indentation state: each opening brace raises it and each closing
 * brace lowers it, so the writes must stay balanced.
 */
using System.Diagnostics;
using System.IO;

using ServiceConfig.Model;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
	/// <summary>
	/// Writes /common/data/script/activities_shared.cs file
	/// Updates Perforce
	/// </summary>
	public class Activity2cs : Project2c
	{
		//
		// Creates activities_shared.cs under /common/data/script
		//
		public static eTaskResult Create( Project project, TaskControl c )
		{
			string path = project.ActivityCSharpPath;
			// Used only as the wrapping class name in string-Id mode; a path ending
			// "activities_shared.cs" gives "activities_shared".
			string csname = Path.GetFileNameWithoutExtension( path );

			c.AddMessage( "Exporting Activity C# script - Finding ServiceConfig changelist in P4" );
			string changelist = P4.FindOrCreateChangelist( GetPendingChangelist( project ) );

			// activities_shared.cs file
			c.AddMessage( "Exporting Activity C# script - Adding/Checking out " + path + " in P4" );
			// Returns before the file is opened, so nothing is written for an unmapped path.
			if ( !P4.IsFileMapped( path ) )
			{
				c.AddError( "File \"" + path + "\" is not mapped to workspace." );
				return eTaskResult.Failed;
			}
			P4.CheckoutFile( changelist, path );

			c.AddMessage( "Exporting Activity C# script - Writing enums..." );

			// Clear readonly attribute, if set
			ClearReadonly( path );

			// Must come before any Write or Comment call; CloseFile below ends the output.
			OpenFile( path );

			Comment( "" );
			WriteDoNotEditWarning( "Activity2cs" );
			Comment( "" );

			Comment( "Activity enum values" );
			Write( "namespace " + project.CSharpScriptNamespace );
			Write( "{" );
			TabIndex++;

			//
			// Wrap everything inside a class for if we are using string Ids
			//
			if ( !project.HashIds )
			{
				// C# fields cannot sit directly in a namespace, so the string fields need this
				// class, while the enums of hash mode do not.
				Write( string.Format( "public class {0}", csname ) );
				Write( "{" );
				TabIndex++;
			}

			//
			// Actors
			//
			if ( project.ActivitySet.Actors.Count > 0 )
			{
				WriteActivityItemsStart( project, "ActivityActor" );
				var i = 0;
				foreach ( ActivityItem actor in project.ActivitySet.Actors )
				{
					// The last flag drops the trailing comma on the final enum member; with Count
					// 3 only i == 2 is last. String mode ignores the flag.
					WriteActivityItem( project, actor, i == ( project.ActivitySet.Actors.Count - 1 ) );
					i++;
				}
				WriteActivityItemsEnd( project );
			}

			//
			// Zones
			//
			if ( project.ActivitySet.Zones.Count > 0 )
			{
				AddWhitespace( 1 );

				WriteActivityItemsStart( project, "ActivityZone" );
				var i = 0;
				foreach ( ActivityZone zone in project.ActivitySet.Zones )
				{
					WriteActivityItem( project, zone, i == ( project.ActivitySet.Zones.Count - 1 ) );
					i++;
				}
				WriteActivityItemsEnd( project );
			}

			//
			// Mechanics
			//
			if ( project.ActivitySet.Mechanics.Count > 0 )
			{
				AddWhitespace( 1 );

				WriteActivityItemsStart( project, "ActivityMechanic" );
				var i = 0;
				foreach ( ActivityItem mechanic in project.ActivitySet.Mechanics )
				{
					WriteActivityItem( project, mechanic, i == ( project.ActivitySet.Mechanics.Count - 1 ) );

					++i;
				}
				WriteActivityItemsEnd( project );
			}

			//
			// Activities
			//
			int numTasks = 0;
			// Holds the final task of the last activity that has any tasks, because activities
			// without tasks leave it unchanged. It is used below to find the single final member
			// of the combined task enum.
			ActivityTask lastActivityTask = null;
			if ( project.ActivitySet.Activities.Count > 0 )
			{
				AddWhitespace( 1 );

				WriteActivityItemsStart( project, "Activity" );
				var i = 0;
				foreach ( Activity activity in project.ActivitySet.Activities )
				{
					WriteActivityItem( project, activity, i == ( project.ActivitySet.Activities.Count - 1 ) );

					numTasks += activity.Tasks.Count;
					if ( activity.Tasks.Count > 0 )
					{
						lastActivityTask = activity.Tasks[ activity.Tasks.Count - 1 ];
					}

					i++;
				}
				WriteActivityItemsEnd( project );
			}

			//
			// Activity Tasks
			//
			if ( numTasks > 0 )
			{
				AddWhitespace( 1 );

				WriteActivityItemsStart( project, "ActivityTask" );
				foreach ( Activity activity in project.ActivitySet.Activities )
				{
					if ( activity.Tasks.Count > 0 )
					{
						Comment( string.Format( "Tasks for {0} ({1})", activity.ObjectId, activity.Name[Global.ENGLISH] ) );

						foreach ( ActivityTask task in activity.Tasks )
						{
							// A task counts as last only when it has no subtasks; otherwise its
							// final subtask omits the comma instead. For a last task with 2
							// subtasks, the task gets "," and the subtask at j == 1 gets none.
							WriteActivityTask( project, task, lastActivityTask == task && task.SubTasks.Count == 0 );

							// Sub tasks?
							if ( task.SubTasks.Count > 0 )
							{
								Comment( "SubTasks" );
								// Indents the subtasks one level; this is balanced by the
								// decrement after the loop.
								TabIndex++;

								var j = 0;
								foreach ( ActivitySubTask subtask in task.SubTasks )
								{
									WriteActivitySubTask( project, subtask, ( lastActivityTask == task && j == ( task.SubTasks.Count - 1 ) ) );
									j++;
								}

								TabIndex--;
							}

							AddWhitespace( 1 );
						}
					}
				}

				WriteActivityItemsEnd( project );
			}

			//
			// Close class wrap for string Ids
			//
			if ( !project.HashIds )
			{
				// Closes the class opened under the same condition above.
				TabIndex--;
				Write( "}" );
			}

			// Undoes the increment made after the namespace brace.
			TabIndex--;
			Write( "} //namespace" );

			CloseFile();

			// Mark file for add
			P4.AddFile( changelist, path );

			c.AddMessage( "Success" );
			return eTaskResult.Success;
		}

		private static void WriteActivityItemsStart( Project project, string name )
		{
			// Hash mode opens one enum per group; string mode writes only a divider comment, since
			// its members are fields of the outer class.
			if ( project.HashIds )
			{
				// Example:  public enum NetworkActivityActor
				// {
				Write( string.Format( "public enum {0}{1}", Activity2cs.Prefix, name ) );
				Write( "{" );
				TabIndex++;
			}
			else
			{
				Comment( name );
			}
		}

		private static void WriteActivityItemsEnd( Project project )
		{
			// Mirrors WriteActivityItemsStart, so it closes only in hash mode.
			if ( project.HashIds )
			{
				TabIndex--;
				Write( "}" );
			}
		}

		private static void WriteActivityItem( Project project, ActivityItem item, bool last )
		{
			// Hash mode writes the ObjectId, its hashed integer, an optional comma and the English
			// name as a trailing comment. String mode repeats the ObjectId as both field name and
			// value, and does not use the hash or comma arguments.
			Write(
				string.Format(
					project.HashIds ? "{0} = {1}{2} // {3}" : "public static string {0} = \"{0}\"; // {3}",
					item.ObjectId,
				    Obfuscation.HashObjectIdToInt( item.ObjectId ),
					last ? "": ",",
					item.Name[Global.ENGLISH]
				)
			);
		}

		private static void WriteActivityTask( Project project, ActivityTask item, bool last )
		{
			Write(
				string.Format(
					project.HashIds ? "{0} = {1}{2} // {3}" : "public static string {0} = \"{0}\"; // {3}",
					item.ObjectId,
				    Obfuscation.HashObjectIdToInt( item.ObjectId ),
					last ? "": ",",
					item.Name[Global.ENGLISH]
				)
			);
		}

		/// <summary>
		/// Unlike actors, zones, mechanics, activities and tasks, subtasks get no trailing
		/// English-name comment.
		/// </summary>
		private static void WriteActivitySubTask( Project project, ActivitySubTask sub, bool last )
		{
			Write(
				string.Format(
					project.HashIds ? "{0} = {1}{2}" : "public static string {0} = \"{0}\";",
					sub.ObjectId,
				    Obfuscation.HashObjectIdToInt( sub.ObjectId ),
					last ? "": ","
				)
			);
		}

		/// <summary>
		/// Prepended only in hash mode, so "ActivityZone" becomes enum "NetworkActivityZone".
		/// </summary>
		static string Prefix = "Network";
	}
}
