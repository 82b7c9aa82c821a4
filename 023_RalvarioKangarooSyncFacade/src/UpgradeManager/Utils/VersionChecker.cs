using System.IO;
using System.Linq;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;
using Ralvario.UpgradeManager.Models;

namespace Ralvario.UpgradeManager.Utils
{
    /// <summary>
    /// Reads the installed version of an app from the setup config and records the version an
    /// upgrade is started for.
    /// </summary>
    public class VersionChecker
    {
        const string UpgradeVersionFileName = "UpgradeVersion.json";

        /// <summary>
        /// An app missing from the setup config gives VersionValue "0".
        /// </summary>
        public static AppCurrentVersion GetCurrentVersion(string appProcessName)
        {
            var setupItem = ConfigManager.SetupConfig().SetupItems?.FirstOrDefault(x => x.ProcessName == appProcessName);
            return new AppCurrentVersion()
            {
                AppProcessName = appProcessName,
                VersionValue = (setupItem?.VersionValue ?? 0).ToString(),
                VersionName = setupItem?.VersionName
            };
        }

        /// <summary>
        /// The target last written by PreUpdateVersion, with the installed version of its app; null
        /// when none is recorded, or when appProcessName is given and the target names another app.
        /// </summary>
        public static AppFullVersion GetCurrentFullVersion(string appProcessName)
        {
            var version = JsonFileHelper.ReadSetting<AppFullVersion>(Path.Combine(ConfigManager.GetConfigDirectory(), UpgradeVersionFileName));
            if (version == null || (!string.IsNullOrEmpty(appProcessName) && version.AppProcessName != appProcessName))
                return null;
            version.CurrentVersion = GetCurrentVersion(version.AppProcessName);
            return version;
        }

        /// <summary>
        /// Writes the target to UpgradeVersion.json in the config directory before the upgrader is
        /// started, replacing any earlier one.
        /// </summary>
        public static void PreUpdateVersion(AppTargetVersion appTargetVersion)
        {
            Directory.CreateDirectory(ConfigManager.GetConfigDirectory());
            JsonFileHelper.WriteSetting(Path.Combine(ConfigManager.GetConfigDirectory(), UpgradeVersionFileName), appTargetVersion);
        }
    }
}
