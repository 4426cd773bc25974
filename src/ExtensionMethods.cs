using System.Reflection;
using System.Windows.Forms;

namespace ServiceConfig
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// DataGridView keeps DoubleBuffered protected; setting it stops large grids flickering
        /// while they scroll.
        /// </summary>
        public static void DoubleBuffered(this DataGridView grid, bool setting)
        {
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(grid, setting, null);
        }
    }
}

// Named by the views' usings; it holds no types of its own.
namespace ServiceConfig.Util
{
}
