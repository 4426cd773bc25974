using System.Xml.Serialization;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Xml.Schema;
using ServiceConfig.Model;
namespace ServiceConfig.Model
{
	/// <summary>
	/// Pairs a file path with its loaded image; a new instance has an empty path and no image until
	/// one is loaded.
	/// </summary>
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
