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
    }
}
