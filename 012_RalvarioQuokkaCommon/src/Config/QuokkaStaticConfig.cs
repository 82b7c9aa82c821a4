using System.IO;
using System.Runtime.InteropServices;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// Process-wide settings of the Quokka server, beside StaticConfig.
    /// </summary>
    public class QuokkaStaticConfig
    {
        /// <summary>
        /// Set once by the host at start; None until then.
        /// </summary>
        public static DeployTypeEnum DeployType { get; set; }

        /// <summary>
        /// The "AppSetting" section, bound by the host at start.
        /// </summary>
        public static QuokkaAppSetting Settings { get; set; }

        /// <summary>
        /// True on Linux, which includes the Android devices the server runs on.
        /// </summary>
        public static bool IsLinuxPlatform()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
        }

        public static bool IsWindowsPlatform()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        /// <summary>
        /// The directory separator of this platform, as a string.
        /// </summary>
        public static string pathConnector()
        {
            return Path.DirectorySeparatorChar.ToString();
        }
    }
}
