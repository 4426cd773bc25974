/*
 * Plain descriptor with an ePlatform value, two names and an IfDef string.
 */
namespace ServiceConfig.Model
{
	public class Platform
	{
		public ePlatform PlatformType;
		public string Name;
		public string ShortName;
		public string IfDef;
	}
}
