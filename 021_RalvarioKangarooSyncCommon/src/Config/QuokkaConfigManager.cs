/*
 * Loads typed settings from an XML file in a Ralvario folder under the ALLUSERSPROFILE directory,
 * creating that folder if it is absent; AppConfig resolves the path, then hands the file to
 * XmlConfigFileHelper.Deserializer.
 */
using Ralvario.Kangaroo.Sync.Common.Utils;
using System.IO;

namespace Ralvario.Kangaroo.Sync.Common.Config
{
    public class QuokkaConfigManager
    {
        private static string GetConfigFilePath(string fileName)
        {
            var configdir = Path.Combine(System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE"), "Ralvario");
            if (!Directory.Exists(configdir))
            {
                Directory.CreateDirectory(configdir);
            }
            return Path.Combine(configdir, fileName);
        }

        public static T AppConfig<T>(string xmlFileConfigName)
        {
            string path = GetConfigFilePath(xmlFileConfigName);
            if (File.Exists(path))
            {
                return XmlConfigFileHelper.Deserializer<T>(path);
            }
            else
            {
                // A missing file yields default(T), which is null for reference types, so callers
                // must check the result before use.
                return default(T);
            }
        }
    }
}
