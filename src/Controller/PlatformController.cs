/*
 * Base for per-platform export and validation, with a static array holding one controller per
 * platform. GetController picks from Controllers by the numeric value of ePlatform, so the array
 * order must follow that enum. Subclasses must supply Export. By default the validation methods
 * accept everything, except achievement text, which runs the default validators.
 */
namespace ServiceConfig.Controller
{
	using ServiceConfig.Model;
	using ServiceConfig.View;
	using System;

	public abstract class PlatformController
	{
		public static TextValidation DefaultAchievementTitleValidator = new TextValidation(44, false);
		public static TextValidation DefaultAchievementDescriptionValidator = new TextValidation(100, false);

		/// <summary>
		/// Static Controller for each platform
		/// </summary>
		public static PlatformController[] Controllers = new PlatformController[] {	new PlatformControllerGoogleGames(),			// Google Games Platform
																					new PlatformControllerPS4(),					// Sony Playstation 4
																					new PlatformControllerPS5(),					// Sony Playstation 5
																					new PlatformControllerPC(),						// PC
																					new PlatformControllerSocialClub(),				// Social Club
																					new PlatformControllerSteam(),					// Steam																					
																					new PlatformControllerXboxOne(),				// Microsoft Xbox One
																					new PlatformControllerXboxSeriesX(),            // Microsoft Xboxseries
																					new PlatformControllerEpic()					// Epic
																					};

		public abstract eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence);

		public virtual Boolean ValidateAchievementArt(Achievement ach)
		{
			return true;
		}

		public virtual Boolean ValidateAchievementArt(string filepath, ref string err)
		{
			return true;
		}

		public virtual Boolean ValidateAchievementMeta(Project project, ref string err)
		{
			return true;
		}

		public virtual Boolean ValidateAchievementText(Achievement ach)
		{
			// Many platforms need validation here for achievement text
			bool result = true;

			// Each validator runs before the &&, so all three texts are checked and logged even
			// after one fails.
			result = DefaultAchievementTitleValidator.ValidateAndLog(ach.Title) && result;
			result = DefaultAchievementDescriptionValidator.ValidateAndLog(ach.LockedDescription) && result;
			result = DefaultAchievementDescriptionValidator.ValidateAndLog(ach.UnlockedDescription) && result;
			return result;
		}

		public virtual Boolean ValidateRichPresence(Project project)
		{
			return true;
		}

		/// <summary>
		/// A platform value outside the array makes this throw IndexOutOfRangeException.
		/// </summary>
		public static PlatformController GetController(ePlatform platform)
		{
			return Controllers[(int)platform];
		}
	}
}
