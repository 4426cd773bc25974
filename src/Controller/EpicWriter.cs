using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using ServiceConfig.Model;
using ServiceConfig.View;

namespace ServiceConfig.Controller
{
	/// <summary>
	/// Handles export file generation for Epic platform
	/// </summary>
	internal class EpicWriter : Project2c
	{
		public static eTaskResult Execute( Project project, TaskControl c, bool exportAchievements )
		{
			try
			{
				if ( !exportAchievements )
				{
					return eTaskResult.Success;
				}

				c.AddMessage( "Exporting Epic achievements" );

				string changelist = P4.FindOrCreateChangelist( GetPendingChangelist( project ) );

				string zip = project.EpicZip;
				// The temp folder and the zip sit beside each other in the zip's own directory.
				string outdir = new FileInfo( zip ).Directory.FullName;

				if ( !Directory.Exists( outdir ) )
				{
					c.AddMessage( "Creating directory " + outdir );
					Directory.CreateDirectory( outdir );
				}

				//
				// Clear temp dir
				//
				string tempdir = Path.Combine( outdir, "temp\\" );
				// The temp folder is recreated each run, so files left over from an earlier export
				// never reach the zip.
				RecreateFolder( tempdir );

				//
				// Write CSV data
				//
				WriteAchievementStats( tempdir, project );
				WriteAchievementDefinitions( tempdir, project );
				WriteAchievementLocalization( tempdir, project );
				CopyAchievementImages( tempdir, project );

				// The zip is checked out before it is deleted and rebuilt, because a read-only
				// depot file could not be replaced otherwise.
				P4.CheckoutFile( changelist, zip );

				//
				// Create zip
				//
				if ( File.Exists( zip ) )
					File.Delete( zip );

				ZipFile.CreateFromDirectory( tempdir, zip );

				P4.AddFile( changelist, zip );

				return eTaskResult.Success;
			}
			catch ( Exception e )
			{
				// Any failure, including an unmapped locale, is reported through the task control
				// rather than thrown to the caller.
				c.AddException( e );
				return eTaskResult.Failed;
			}
		}

		public static string AchievementName( Achievement ach )
		{
			// The index is padded to two digits, for example index 7 gives ACH07 and index 123
			// gives ACH123.
			return string.Format( AchievementNameFormat, ach.Index );
		}

		public static string AchievementImageName( Achievement ach )
		{
			return AchievementName( ach ).ToLower() + ".png";
		}

		public static string AchievementImageLockedName( Achievement ach )
		{
			return AchievementName( ach ).ToLower() + "_locked.png";
		}

		/// <summary>
		/// Maps locale code to Epic's native format
		/// </summary>
		public static string EpicLocale(Language l)
		{
			//	en-US -   [English - United States]
			//	fr-FR -   [French Canadian]
			//	de-DE -   [German]
			//	it-IT -   [Italian]
			//	ja-JP -   [Japanese]
			//	ko-KR -   [Korean]
			//	es-MX -   [Latin American Spanish]
			//	ru-RU -   [Russian]
			//	pl-PL -   [Polish]
			//	pt-BR -   [Brazilian Portuguese]
			//	zh-CN -   [Chinese (Simplified)]
			//	es-ES -   [Spanish (Spain)]
			//	zh-CHT -  [Chinese (Traditional)]

			if ( l.Code == "en-US" ) return l.Code;
			// The mapping follows the list above. Some locales use the short code, some the full
			// code, and the two Chinese locales use script tags.
			if ( l.Code == "fr-FR" ) return l.ShortCode;// Epic expects "fr" here			
			if ( l.Code == "de-DE" ) return l.ShortCode;// Epic expects "de" here	
			if ( l.Code == "it-IT" ) return l.ShortCode;// Epic expects "it" here	
			if ( l.Code == "ja-JP" ) return l.ShortCode;// Epic expects "ja" here	
			if ( l.Code == "ko-KR" ) return l.ShortCode;// Epic expects "ko" here	
			if ( l.Code == "es-MX" ) return l.Code;
			if ( l.Code == "ru-RU" ) return l.ShortCode;// Epic expects "ru" here	
			if ( l.Code == "pl-PL" ) return l.ShortCode;// Epic expects "pl" here	
			if ( l.Code == "pt-BR" ) return l.Code;
			if ( l.Code == "zh-CN" ) return "zh-Hans";
			if ( l.Code == "es-ES" ) return l.Code;
			if ( l.Code == "zh-CHT" ) return "zh-Hant";

			// Any supported language not listed here aborts the whole export.
			throw new Exception( "Locale code not mapped for Epic" + l.Code );
		}

		private static readonly string StatsFileName = "stats.csv";
		private static readonly string DefFileName = "achievementDefinitions.csv";
		private static readonly string LocFileName = "achievementLocalizations.csv";
		private static readonly string AchievementNameFormat = "ACH{0:D2}";

		public static void WriteAchievementStats( string directory, Project project )
		{
			string path = Path.Combine( directory, StatsFileName );

			// Only the header row is written, so the file declares no stats.
			System.IO.File.WriteAllText( path, "name,aggregationType\r\n", Encoding.UTF8 );
		}

		public static void WriteAchievementDefinitions( string directory, Project project )
		{
			StringBuilder sb = new StringBuilder( 1024 * 1024 );
			sb.AppendLine( "name,hidden,statThresholds" );

			// Some default
			string threshold = "";

			// Write all achievements
			foreach ( Achievement ach in project.Achievements )
			{
				if ( !ach.IsForEpic() )
					continue;

				string achName = EpicWriter.AchievementName( ach );

				sb.AppendFormat( "{0},{1},{2}\r\n",
					achName,
					ach.Hidden ? "TRUE" : "FALSE",
					threshold
					);
			}

			string path = Path.Combine( directory, DefFileName );

			System.IO.File.WriteAllText( path, sb.ToString(), Encoding.UTF8 );
		}

		public static void WriteAchievementLocalization( string directory, Project project )
		{
			StringBuilder sb = new StringBuilder( 1024 * 1024 );
			sb.AppendLine(
				"name,locale,lockedTitle,lockedDescription,unlockedTitle,unlockedDescription,flavorText,lockedIcon,unlockedIcon"
			);

			// Write all achievements
			foreach ( Achievement ach in project.Achievements )
			{
				if ( !ach.IsForEpic() )
					continue;

				string achName = EpicWriter.AchievementName( ach );
				string icon = EpicWriter.AchievementImageName( ach );
				string iconLocked = EpicWriter.AchievementImageLockedName( ach );
				string flavorText = "";

				// First write default data, using English
				string code = Global.ENGLISH;
				string defaultLocale = "default";
				// A quote is escaped for CSV by doubling it, and each text field is wrapped in
				// quotes.
				string defaultTitle = ach.Title[ code ].Replace( "\"", "\"\"" );
				string defaultLocked = ach.LockedDescription[ code ].Replace( "\"", "\"\"" );
				string defaultUnlocked = ach.UnlockedDescription[ code ].Replace( "\"", "\"\"" );

				// The title fills both the locked and unlocked title columns. The "default" row
				// repeats the English text as the fallback.
				sb.AppendFormat( "{0},{1},\"{2}\",\"{3}\",\"{4}\",\"{5}\",{6},{7},{8}\r\n",
						achName,
						defaultLocale,
						defaultTitle,
						defaultLocked,
						defaultTitle,
						defaultUnlocked,
						flavorText,
						iconLocked,
						icon
						);

				// Now all the other languages
				foreach ( Language l in project.SupportedLanguages )
				{
					string locale = EpicWriter.EpicLocale( l );
					// Every supported language must have text in these dictionaries for each
					// exported achievement.
					string title = ach.Title[ l.Code ].Replace( "\"", "\"\"" );
					string locked = ach.LockedDescription[ l.Code ].Replace( "\"", "\"\"" );
					string unlocked = ach.UnlockedDescription[ l.Code ].Replace( "\"", "\"\"" );

					sb.AppendFormat( "{0},{1},\"{2}\",\"{3}\",\"{4}\",\"{5}\",{6},{7},{8}\r\n",
						achName,
						locale,
						title,
						locked,
						title,
						unlocked,
						flavorText,
						iconLocked,
						icon
						);
				}
			}

			string path = Path.Combine( directory, LocFileName );

			System.IO.File.WriteAllText( path, sb.ToString(), Encoding.UTF8 );
		}

		private static void CopyAchievementImages( string imageRoot, Project project )
		{
			Directory.CreateDirectory( imageRoot );

			foreach ( Achievement ach in project.Achievements )
			{
				if ( !ach.IsForEpic() )
					continue;

				string achievementName = EpicWriter.AchievementName( ach );
				string unlockedFilename = EpicWriter.AchievementImageName( ach );
				string lockedFilename = EpicWriter.AchievementImageLockedName( ach );

				// imageRoot is joined by simple concatenation, so it must end in a separator. The
				// temp path passed here ends in a backslash.
				Obfuscation.CopyImage(
					ach.SCIconPath,
					imageRoot + unlockedFilename,
					PlatformControllerSocialClub.PlaceholderAchievement,
					achievementName + " placeholder",
					project
					);

				// Copy the locked one only if we have one
				if ( !String.IsNullOrEmpty( lockedFilename ) && lockedFilename != unlockedFilename )
				{
					string file = imageRoot + lockedFilename;

					// Placeholder before submission, grayscale otherwise
					if ( project.PreSubmission )
					{
						Obfuscation.CopyImage(
							ach.SCIconPath,
							file,
							PlatformControllerSocialClub.PlaceholderAchievement,
							achievementName + " locked placeholder",
							project
						);
					}
					else
					{
						CopyGrayscale(
							ach.SCIconPath,
							file
							);
					}
				}
			}
		}

		/// <summary>
		/// Makes a copy of the image with grayscale filter applies
		/// </summary>
		public static void CopyGrayscale( string source, string dest )
		{
			// Read and written through streams, as Mono maps a path's \ only for file access.
			using ( Stream file = File.OpenRead( source ) )
			using ( Image image = Image.FromStream( file ) )
			using ( Image newImage = new Bitmap( image.Width, image.Height ) )
			{
				using ( Graphics g = Graphics.FromImage( newImage ) )
				{
					//the grayscale ColorMatrix
					ColorMatrix colorMatrix = new ColorMatrix(
						new float[][]
						{
							new float[] { .3f, .3f, .3f, 0, 0 },
							new float[] { .59f, .59f, .59f, 0, 0 },
							new float[] { .11f, .11f, .11f, 0, 0 },
							new float[] { 0, 0, 0, 1, 0 },
							new float[] { 0, 0, 0, 0, 1 }
						} );

					using ( ImageAttributes attributes = new ImageAttributes() )
					{
						//set the color matrix attribute
						attributes.SetColorMatrix( colorMatrix );

						//draw the original image on the new image using the grayscale color matrix
						g.DrawImage( image, new Rectangle( 0, 0, image.Width, image.Height ),
							   0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes );
					}
				}

				using ( Stream destFile = File.Create( dest ) )
				{
					newImage.Save( destFile, ImageFormat.Png );
				}
			}
		}
	}
}
