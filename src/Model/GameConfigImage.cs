/*
 * Pairs a file path with an Image; both start empty or null.
 */
using System;
using System.Drawing;

namespace ServiceConfig.Model
{
	public class GameConfigImage
	{
		public string FilePath;
		public Image Image;
		public GameConfigImage()
		{
			FilePath = String.Empty;
			Image = null;
		}
	}
}
