/*
 * Google Games export hands the project to GgpWriter.Execute and returns its result, without
 * passing on the achievement and presence flags.
 */
namespace ServiceConfig.Controller
{
    using ServiceConfig.Model;
    using ServiceConfig.View;
    using System.Xml.Serialization;

    public class PlatformControllerGoogleGames : PlatformController
    {
        public override eTaskResult Export(Project project, TaskControl c, bool exportAchievements, bool exportPresence)
        {
			return GgpWriter.Execute(project, c);
        }
    }
}
