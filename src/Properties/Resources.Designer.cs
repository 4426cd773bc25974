using System.Drawing;
using System.Resources;

namespace ServiceConfig.Properties
{
	/// <summary>
	/// The program's icons, read from Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("ServiceConfig.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static Bitmap icon_add
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_add"); }
		}

		internal static Bitmap icon_check
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_check"); }
		}

		internal static Bitmap icon_circle_question_mark
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_circle_question_mark"); }
		}

		internal static Bitmap icon_database
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_database"); }
		}

		internal static Bitmap icon_down_arrow
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_down_arrow"); }
		}

		internal static Bitmap icon_duplicate
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_duplicate"); }
		}

		internal static Bitmap icon_exit
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_exit"); }
		}

		internal static Bitmap icon_pencil
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_pencil"); }
		}

		internal static Bitmap icon_remove
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_remove"); }
		}

		internal static Bitmap icon_remove_red
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_remove_red"); }
		}

		internal static Bitmap icon_save
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_save"); }
		}

		internal static Bitmap icon_up_arrow
		{
			get { return (Bitmap)ResourceManager.GetObject("icon_up_arrow"); }
		}
	}
}
