using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// The server's "AppSetting" section of appsettings.json: the base settings plus the
    /// addresses of the cloud servers the Quokka services call.
    /// </summary>
    public class QuokkaAppSetting : AppSetting
    {
        /// <summary>
        /// Base address of the EFTPOS callback server.
        /// </summary>
        public string KiwiServiceUrl { get; set; }

        /// <summary>
        /// Base address of the cloud config, menu and backup server.
        /// </summary>
        public string NumbatServiceUrl { get; set; }

        /// <summary>
        /// Base address of the online order server.
        /// </summary>
        public string EagleServiceUrl { get; set; }

        /// <summary>
        /// Base address of the gateway (merchant login, branch list, reservation token) server.
        /// </summary>
        public string GatewayServerUrl { get; set; }

        /// <summary>
        /// Base address of the RoyalPay QR payment gateway.
        /// </summary>
        public string RoyalPayServiceUrl { get; set; }

        /// <summary>
        /// Base address of the tracking (data sync) center the local server pushes its changes to.
        /// </summary>
        public string TrackingServerUrl { get; set; }

        /// <summary>
        /// When true, print jobs are only stored for the POS clients to fetch and print; the
        /// server prints nothing itself.
        /// </summary>
        public bool ClientPrint { get; set; }

        /// <summary>
        /// Base address of the member web server whose card-guide page the receipts link to by QR
        /// code; empty prints no code.
        /// </summary>
        public string WombatWebServerUrl { get; set; }

        /// <summary>
        /// Address of the Windcave terminal web service every Windcave XML request is posted to.
        /// </summary>
        public string WindcaveAPIUrl { get; set; }

        /// <summary>
        /// Base address of the Linkly cloud auth server (pairing and POS tokens).
        /// </summary>
        public string LinklyAuthUrl { get; set; }

        /// <summary>
        /// Base address of the Linkly cloud POS server (sessions: transactions, status, keys).
        /// </summary>
        public string LinklyPosUrl { get; set; }

        /// <summary>
        /// Base address of the web portal that requests no local endpoint matches are forwarded
        /// to; empty, the portal of the environment is used.
        /// </summary>
        public string WebPortalUrl { get; set; }

        /// <summary>
        /// Host name of the IoT (MQTT) broker the registered device listens to; empty, the
        /// broker of the cloud.
        /// </summary>
        public string IotEndpoint { get; set; }

        /// <summary>
        /// When true, the server runs the scheduled jobs.
        /// </summary>
        public bool EnableScheduler { get; set; }

        /// <summary>
        /// When true, a stuck online order receive job is interrupted and, if still stuck, set up
        /// again; with RequireConsecutive only after two unhealthy checks in a row.
        /// </summary>
        public bool EnableOnlineOrderReceiveJobSelfHeal { get; set; }

        public bool OnlineOrderReceiveJobSelfHealRequireConsecutive { get; set; }

        /// <summary>
        /// When true, uploaded pictures are also sent to the S3 bucket.
        /// </summary>
        public bool Image2AmazonS3Enabled { get; set; }

        /// <summary>
        /// Address of the S3 storage that pictures are uploaded to, addressed path-style.
        /// </summary>
        public string S3ServiceUrl { get; set; }

        /// <summary>
        /// Process name of this server in the setup config, whose installed version the upgrade
        /// job checks; unset, no upgrade check runs.
        /// </summary>
        public string AppProcessName { get; set; }

        public string GetAppProcessName()
        {
            return AppProcessName;
        }

        private string _environment;

        /// <summary>
        /// Environment folder that downloaded pictures and videos are kept under
        /// (base/kind/env/merchant/branch); unset, the lower-cased StaticConfig.Environment.
        /// </summary>
        public string Environment
        {
            get => string.IsNullOrWhiteSpace(_environment) ? StaticConfig.Environment.ToString().ToLower() : _environment;
            set => _environment = value;
        }
    }
}
