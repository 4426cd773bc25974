using System;
using System.Xml;
using System.IO;

using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
	/// <summary>
	/// Handles loading of goals from XML goal files
	/// </summary>
	public class GoalController
	{
		public static bool
		LoadGoals( Project project )
		{
			// The global list is rebuilt from nothing on every load, so goals from an earlier
			// project never remain.
			Global.Goals.Clear();

			// Add NA goal that everyone can have - allows 'none' mapping for goals
			Global.Goals.Add( ServiceConfig.Model.Goal.NA );

			// Without a branch only the NA goal is loaded, and the load still counts as a success.
			if ( string.IsNullOrEmpty( project.Branch ) )
			{
				return true;
			}

			string path = project.SinglePlayerGoalsPath;
			if ( !string.IsNullOrEmpty( path ) )
			{
				// If user doesn't provide single player goals, ignore failed result
				if ( !LoadGoalFile( path ) )
				{
					System.Windows.Forms.MessageBox.Show( "Failed to load single player goals: " + path );
					return false;
				}
			}

			path = project.MultiplayerGoalsPath;
			if ( !string.IsNullOrEmpty( path ) )
			{
				// If user doesn't provide mp goals, ignore failed result
				if ( !LoadGoalFile( path ) )
				{
					System.Windows.Forms.MessageBox.Show( "Failed to load multi player goals: " + path );
					return false;
				}
			}

			return true;
		}

		private static bool LoadGoalFile( string path )
		{
			if ( !File.Exists( path ) )
			{
				return false;
			}

			try
			{
				// Open file and validate XML
				XmlDocument xml = new XmlDocument();
				// Turning off the resolver stops external DTDs and entities from being fetched
				// while the file loads.
				xml.XmlResolver = null;
				xml.Load( path );

				// A document root with a "goals" child uses the typed format. Otherwise a
				// "Challenges" child uses the challenge format.
				XmlElement goalsElement = xml.DocumentElement[ "goals" ];
				if ( goalsElement == null )
				{
					//
					// Try to load as typical challenge file
					//
					XmlElement challengesElement = xml.DocumentElement[ "Challenges" ];
					if ( challengesElement != null )
					{
						return LoadChallenges( challengesElement );
					}

					return false;
				}

				return LoadGoals( goalsElement );
			}
			catch ( Exception )
			{
				// Failed to parse XML
			}
			return false;
		}

		#region Typed goals (deprecated)
		private static bool LoadGoals( XmlElement goalArray )
		{
			for ( XmlNode goal = goalArray.FirstChild; goal != null; goal = goal.NextSibling )
			{
				if ( (goal is XmlElement) == false )
					continue;

				XmlElement goalElement = goal as XmlElement;
				// A goal element without a type attribute gives "" and is skipped.
				string goalType = goalElement.GetAttribute( "type" );

				// Only allow stats goals
				if ( goalType != "StatsGoal" )
					continue;

				Goal g = new Goal();

				for ( XmlNode node = goalElement.FirstChild; node != null; node = node.NextSibling )
				{
					if ( (node is XmlElement) == false )
						continue;

					// Goal name
					if ( node.Name == "name" )
					{
						g.Name = node.InnerText;
					}
					// Goal target stats
					else if ( node.Name == "params" )
					{
						for ( XmlNode param = node.FirstChild; param != null; param = param.NextSibling )
						{
							// Only Int goals; comments and untyped children are skipped
							if ( !(param is XmlElement) || (param as XmlElement).GetAttribute( "type" ) != "IntGoalParam" )
								continue;
							// Only Score params
							if ( param[ "flags" ].InnerText != "IS_SCORE_PARAM" )
								continue;

							// Grab data
							for ( XmlNode desired = param.FirstChild; desired != null; desired = desired.NextSibling )
							{
								if ( (desired is XmlElement) == false )
									continue;

								if ( desired.Name == "desiredGoal" )
								{
									// If a goal has several score params, the last desiredGoal
									// found wins.
									g.MaxProgress = Convert.ToInt64( desired.Attributes[ "value" ].Value );
								}
							}
						}
					}
				}
				Global.Goals.Add( g );
			}
			return true;
		}
		#endregion

		#region Loads Challenges format
		private static bool LoadChallenges( XmlElement root )
		{
			for ( XmlNode item = root.FirstChild; item != null; item = item.NextSibling )
			{
				if ( (item is XmlElement) == false )
					continue;
				if ( item.Name != "Item" )
					continue;

				Goal g = new Goal();

				// Name is ID
				g.Name = item[ "id" ].InnerText;

				Int32 maxProgress = 0;

				// If no whole-number target is found, MaxProgress keeps the default from Goal.
				if ( FindTarget( true, item as XmlElement, ref maxProgress ) )
				{
					g.MaxProgress = maxProgress;
				}

				Global.Goals.Add( g );

 			}

			return true;
		}

		/// <summary>
		/// Locates the target score XML element which is typically stored in
		/// scoreParam[type=ChallengeParamAchievementData]
		/// </summary>
		/// <returns>true, if it found a target</returns>
		private static bool FindTarget( bool first, XmlElement element, ref Int32 maxProgress )
		{
			for ( XmlNode node = element.FirstChild; node != null; node = node.NextSibling )
			{
				if ( (node is XmlElement) == false )
					continue;

				if ( node.Name != "scoreParam" )
					continue;

				// Only checked on the first call
				if ( first )
				{
					// Only the top level needs the achievement-data type. Nested scoreParams are
					// accepted whatever their type.
					if ( (node as XmlElement).GetAttribute( "type" ) != "ChallengeParamAchievementData" )
						continue;
				}

				XmlElement target = node[ "targetScore" ];

				if ( target != null )
				{
					// Possibly an integer
					double value = Double.Parse( target.GetAttribute( "value" ), System.Globalization.CultureInfo.InvariantCulture );
					double intPart = Math.Floor( value );
					if ( value == intPart )
					{
						maxProgress = (Int32) ( value );
						return true;
					}
				}

				// Go deeper; without a target there, the next scoreParam is tried
				if ( FindTarget( false, node as XmlElement, ref maxProgress ) )
					return true;
			}

			return false;
		}
		#endregion
	}
}
