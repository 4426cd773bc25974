/*
 * Persists a UserConfig as XML through XmlSerializer and keeps its recent project paths free of
 * repeats.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    internal class UserConfigController
    {
        public static void Save(UserConfig config, string fileName)
        {
            XmlSerializer xsSubmit = new XmlSerializer(typeof(UserConfig));
            // StreamWriter replaces any existing file at fileName.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                xsSubmit.Serialize(writer, config);
            }
        }

        /// <summary>
        /// A missing file yields a fresh UserConfig rather than an error, while a file that does
        /// not deserialize throws.
        /// </summary>
        public static UserConfig Load(string fileName)
        {
            if (!File.Exists(fileName))
                return new UserConfig();

            UserConfig config = null;
            XmlSerializer xsSubmit = new XmlSerializer(typeof(UserConfig));
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                config = ((UserConfig)xsSubmit.Deserialize(fs));
            }
            return config;
        }

        /// <summary>
        /// Adds the project's path only if it is absent; nothing is written until Save is called.
        /// </summary>
        public static void AddRecentProject(UserConfig config, Project p)
        {
            if (!config.RecentProjects.Contains(p.Path))
            {
                config.RecentProjects.Add(p.Path);
            }
        }
    }
}
