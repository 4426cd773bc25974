/*
 * Implements IPlatform with no settings of its own; Project creates one.
 */
using System;

namespace ServiceConfig.Model
{
	[Serializable]
	public class PlatformPC : IPlatform
	{
		public PlatformPC()
		{
			
		}
	}
}
