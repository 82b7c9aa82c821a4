using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Common.LocalConfig
{
    /// <summary>
    /// Reads and writes the config files shared by the apps on this machine. Each call reads the file
    /// again, so changes made by another app are seen.
    /// </summary>
    public class ConfigManager
    {
        const string CommonConfigFileName = "CommonConfig.json";
        const string SetupConfigFileName = "SetupConfig.json";

        /// <summary>
        /// StaticConfig.ConfigDirectory when set, else "Ralvario" under the common application data folder.
        /// </summary>
        public static string GetConfigDirectory()
        {
            if (!String.IsNullOrWhiteSpace(StaticConfig.ConfigDirectory))
                return StaticConfig.ConfigDirectory;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ralvario");
        }

        /// <summary>
        /// A missing file gives an empty config when createIfNotExist is true, else null.
        /// </summary>
        public static CommonConfig CommonConfig(bool createIfNotExist = true)
        {
            var config = JsonFileHelper.ReadSetting<CommonConfig>(Path.Combine(GetConfigDirectory(), CommonConfigFileName));
            if (config == null && createIfNotExist)
                config = new CommonConfig();
            return config;
        }

        /// <summary>
        /// A missing file gives an empty config when createIfNotExist is true, else null.
        /// </summary>
        public static SetupConfig SetupConfig(bool createIfNotExist = true)
        {
            var config = JsonFileHelper.ReadSetting<SetupConfig>(Path.Combine(GetConfigDirectory(), SetupConfigFileName));
            if (config == null && createIfNotExist)
                config = new SetupConfig();
            return config;
        }

        public static void UpdateSetupConfig(SetupConfig setupConfig)
        {
            Directory.CreateDirectory(GetConfigDirectory());
            JsonFileHelper.WriteSetting(Path.Combine(GetConfigDirectory(), SetupConfigFileName), setupConfig);
        }

        /// <summary>
        /// Adds the app to the setup config, or updates its type and start file when it is already
        /// there; its version fields are left as they are.
        /// </summary>
        public static void RegisterNewApp(string processName, SetupAppTypeEnum setupAppType, string exePath)
        {
            var setupConfig = SetupConfig(true);
            setupConfig.SetupItems ??= new List<SetupConfig.SetupItemConfig>();
            var setupItem = setupConfig.SetupItems.FirstOrDefault(x => x.ProcessName == processName);
            if (setupItem == null)
            {
                setupItem = new SetupConfig.SetupItemConfig { ProcessName = processName };
                setupConfig.SetupItems.Add(setupItem);
            }
            setupItem.AppType = setupAppType;
            setupItem.AppStartFilePath = exePath;
            UpdateSetupConfig(setupConfig);
        }
    }
}
