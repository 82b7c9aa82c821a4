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
        /// Merchant and branch of this server, from the profile, set by the host at start.
        /// </summary>
        public static string MerchantId { get; set; }

        public static string BranchId { get; set; }

        /// <summary>
        /// Database (schema) name of this server, the profile's InitialCatalog, set by the host at start.
        /// </summary>
        public static string TableSchema { get; set; }

        /// <summary>
        /// Id and serial number of this device in the IoT registry; 0 and null until registered.
        /// </summary>
        public static long iotDeviceId { get; set; }

        public static string iotDeviceSerialNumber { get; set; }

        /// <summary>
        /// Unique id of this server host, the target its licence is issued for; set by the host at
        /// start.
        /// </summary>
        public static string SysDeviceId { get; set; }

        /// <summary>
        /// Addresses of the profile the server listens on (HTTP and websocket), set by the host at
        /// start.
        /// </summary>
        public static string HttplistenPrefixes { get; set; }

        public static string SocketPrefixes { get; set; }

        /// <summary>
        /// System token of the profile, set by the host at start.
        /// </summary>
        public static string SystemToken { get; set; }

        /// <summary>
        /// True while the web host runs and its start tasks have not failed.
        /// </summary>
        public static bool HttpIsListening { get; set; }

        /// <summary>
        /// Cancelled to stop (and restart) the web host, and the scheduled jobs.
        /// </summary>
        public static System.Threading.CancellationTokenSource ProcessTokenSource { get; set; }

        public static System.Threading.CancellationTokenSource QuartzProcessTokenSource { get; set; }

        /// <summary>
        /// Which language column each culture reads, rebuilt from the system parameters.
        /// </summary>
        public static LanguageCondSetting LanguageCondSettings { get; set; }

        /// <summary>
        /// True once the host has set the deploy type and loaded the settings and the database
        /// connection of its profile; background jobs wait for this before they start.
        /// </summary>
        public static bool ConfigIsInitialized()
        {
            return DeployType != DeployTypeEnum.None && Settings != null
                && !string.IsNullOrWhiteSpace(StaticConfig.Settings?.ConnectionString);
        }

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
