using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.LocalConfig
{
    /// <summary>
    /// The apps installed on this machine, kept in SetupConfig.json of the config directory.
    /// </summary>
    public class SetupConfig
    {
        public List<SetupItemConfig> SetupItems { get; set; } = new List<SetupItemConfig>();

        /// <summary>
        /// One installed app. VersionValue is the installed version (0 when unknown); the Download
        /// fields name the version whose zip was downloaded for the next upgrade.
        /// </summary>
        public class SetupItemConfig
        {
            public string ProcessName { get; set; }

            public SetupAppTypeEnum AppType { get; set; }

            public string AppStartFilePath { get; set; }

            public int VersionValue { get; set; }

            public string VersionName { get; set; }

            public int DownloadVersionValue { get; set; }

            public string DownloadVersionName { get; set; }

            public DateTime LastUpgradeTime { get; set; }
        }
    }
}
