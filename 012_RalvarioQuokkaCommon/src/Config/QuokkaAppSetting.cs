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
    }
}
