using System;
using System.IO;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// The server's profile, kept in profilesettings.json beside the program with the password and
    /// system token encrypted; Load reads it once and keeps it.
    /// </summary>
    public class QuokkaProfileSetting
    {
        private static QuokkaProfileSetting _settings;

        private static object _lockObj = new object();

        public ProfileSetting ProfileSetting { get; set; }

        /// <summary>
        /// Null when the file is missing.
        /// </summary>
        public static QuokkaProfileSetting Load()
        {
            if (_settings != null)
            {
                return _settings;
            }
            lock (_lockObj)
            {
                _settings = JsonFileHelper.ReadSetting<QuokkaProfileSetting>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profilesettings.json"));
                _settings?.ProfileSetting?.DescryptFields();
            }
            return _settings;
        }

        public static void Commit(QuokkaProfileSetting quokkaProfileSetting)
        {
            lock (_lockObj)
            {
                quokkaProfileSetting?.ProfileSetting?.EncryptFields();
                JsonFileHelper.WriteSetting(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profilesettings.json"), quokkaProfileSetting);
                _settings = quokkaProfileSetting;
            }
        }
    }
}
