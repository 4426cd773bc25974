using System.IO;
using System.Xml.Serialization;
using ServiceConfig.Controller;
using ServiceConfig.Model;
using ServiceConfig.View;
using Xunit;

namespace ServiceConfig.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void OpeningAProjectPutsItOnTheRecentListKeptInTheSettings()
		{
			string folder = TestProjects.NewFolder();
			string path = Path.Combine(folder, "project.xml");
			ProjectController.SaveProject(TestProjects.WithContent(), path);
			ServiceConfigForm.UserConfigPath = Path.Combine(folder, "settings", "UserConfig.xml");

			using (ServiceConfigForm form = new ServiceConfigForm())
			{
				form.OpenProject(path);

				Assert.Equal("Test Title", form.Project.TitleName);
				Assert.Contains(path, form.Text);
			}
			using (FileStream file = File.OpenRead(ServiceConfigForm.UserConfigPath))
			{
				UserConfig settings = (UserConfig)new XmlSerializer(typeof(UserConfig)).Deserialize(file);
				Assert.Equal(new[] { path }, settings.RecentProjects.ToArray());
			}
		}
	}
}
