/*
 * Plain data classes shaped like a Confluence REST page update. HubUpdate holds a version, a body
 * whose storage carries value and representation, and a title and type. The constructors fill
 * every member, so no reference starts out null.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
	#region Supporting classes for Confluence REST Update
	class HubStorage
	{
		public string value;
		public string representation;
	}

	class HubBody
	{
		public HubStorage storage;

		public HubBody()
		{
			storage = new HubStorage();
		}
	}

	class HubUpdate
	{
		public HubVersion version;
		public HubBody body;

		// Just passthroughs
		public string title;
		public string type;

		public HubUpdate()
		{
			// Default
			version = new HubVersion();
			body = new HubBody();
			title = String.Empty;
			type = String.Empty;
		}
	}
	#endregion
}
