/*
 * Holds the page version number for HubUpdate; it defaults to 0.
 */
namespace ServiceConfig.Controller
{
	class HubVersion
	{
		public int number;
	}

}
