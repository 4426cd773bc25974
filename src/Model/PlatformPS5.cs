/*
 * IPlatform settings object stored in Project.PS5; its strings stay null and its flags false until
 * assigned, since the constructor sets nothing.
 */
using System;

namespace ServiceConfig.Model
{
	[Serializable]
	public class PlatformPS5 : IPlatform
	{
		public PlatformPS5()
		{
		}

		public string ServiceLabel { get; set; }
		public string CommunicationId { get; set; }

		public string TrophySetVersion { get; set; }
		public string TrophySetImagePath{ get; set; }

		public bool TrophyShortObjectIds { get; set; }
		public bool TrophyFillAllLanguages { get; set; }
	}
}
