/*
 * Keeps one cached profile loaded from profilesettings.json in the application base directory.
 * Load decrypts the stored password and token after reading; Commit encrypts them before writing
 * and then replaces the cache, so the file holds encrypted values while callers see plain ones.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Kangaroo.Sync.Common.core.Config
{
    public class KangarooProfileSetting
    {
        private static KangarooProfileSetting _settings;

        private static object _lockObj = new object();

        public ProfileSetting ProfileSetting { get; set; }

        public static KangarooProfileSetting Load()
        {
            // A non-null cached profile is returned without reading the file; if the read produced
            // null, the next call tries the file again.
            if (_settings != null)
            {
                return _settings;
            }
            lock (_lockObj)
            {
                _settings = JsonFileHelper.ReadSetting<KangarooProfileSetting>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profilesettings.json"));
                _settings?.ProfileSetting?.DescryptFields();
            }
            return _settings;
        }

        public static void Commit(KangarooProfileSetting kangarooProfileSetting)
        {
            lock (_lockObj)
            {
                kangarooProfileSetting?.ProfileSetting?.EncryptFields();
                // commit setting to file
                JsonFileHelper.WriteSetting(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profilesettings.json"), kangarooProfileSetting);
                // The committed instance itself becomes the cache, so later changes to it are seen
                // by Load without another commit.
                _settings = kangarooProfileSetting;
            }
        }
    }
}
