/*
 * Holds one application's entry from the heartbeat version check: process name, setup type,
 * numeric and display versions, description and launch URL.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Platform.Remote
{
    public class ApplicationData
    {
        public string ProcessName { get; set; }

        public SetupAppTypeEnum AppType { get; set; }

        public int VersionValue { get; set; }

        public string VersionName { get; set; }

        public string VersionDesc { get; set; }

        public string ClientOpenUrl { get; set; }
    }
}
