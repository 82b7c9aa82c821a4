using System.IO;
using System.Linq;

namespace Ralvario.Infrastructure.Common.LocalConfig
{
    /// <summary>
    /// Settings shared by all apps of the branch on this machine, kept in CommonConfig.json of the
    /// config directory.
    /// </summary>
    public class CommonConfig
    {
        public string MerchantId { get; set; }

        public string BranchId { get; set; }

        public string DataSource { get; set; }

        public string InitialCatalog { get; set; }

        public string SystemToken { get; set; }

        /// <summary>
        /// Downloaded setup zip of one version of an app: Download/{processName}_{versionName}.zip under
        /// the config directory.
        /// </summary>
        public static string GetZipFilePath(string processName, string versionName)
        {
            return Path.Combine(ConfigManager.GetConfigDirectory(), "Download", processName + "_" + versionName + ".zip");
        }

        /// <summary>
        /// Folder the app runs from: that of its registered start file, else Apps/{processName} under
        /// the config directory.
        /// </summary>
        public static string GetSetupDefaultDirectory(string processName)
        {
            var setupItem = ConfigManager.SetupConfig().SetupItems?.FirstOrDefault(x => x.ProcessName == processName);
            if (setupItem != null && !string.IsNullOrWhiteSpace(setupItem.AppStartFilePath))
                return Path.GetDirectoryName(setupItem.AppStartFilePath);
            return Path.Combine(ConfigManager.GetConfigDirectory(), "Apps", processName);
        }
    }
}
