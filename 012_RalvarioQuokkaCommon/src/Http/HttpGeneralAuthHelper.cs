using System;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Common.Http
{
    /// <summary>
    /// Which request paths the server checks, and the token check itself. Only paths under an
    /// "api/" segment are checked; the sign-in, version and terminal callback paths need no token,
    /// and a few paths need no licensed machine.
    /// </summary>
    public static class HttpGeneralAuthHelper
    {
        /// <summary>
        /// Called before a terminal has a token: sign-in, the version check, the callbacks of
        /// the card terminal clouds and the pictures (ImageController allows anonymous calls).
        /// </summary>
        private static readonly string[] AllValidateWhitePaths =
        {
            "/api/auth/login", "/api/auth/bind", "/api/auth/usernames", "/api/version/",
            "/api/tyro/", "/api/windcave/", "/api/linkly/", "/api/image/"
        };

        /// <summary>
        /// Called with a token but by no licensed machine: the admin portal and the licence
        /// payment notice.
        /// </summary>
        private static readonly string[] LicenseWhitePaths =
        {
            "/admin/api/", "/api/auth/", "/api/data/license-pay-fail-notify"
        };

        /// <summary>
        /// Called with a token but by no licensed machine only at the tracking centre (DeployType
        /// Cloud): the branch servers' rows and commands.
        /// </summary>
        private static readonly string[] CentreLicenseWhitePaths =
        {
            "/api/tracking/", "/api/data/commands"
        };

        /// <summary>
        /// What a known machine without a licence seat may still read: its own terminal record.
        /// </summary>
        private static readonly string[] MachineNoLicensePaths =
        {
            "/api/data/terminal"
        };

        public static bool IsNotApi(string url)
        {
            return url == null || url.IndexOf("api/", StringComparison.OrdinalIgnoreCase) < 0;
        }

        public static bool IsInAllValidateWhite(string url)
        {
            return StartsWithAny(url, AllValidateWhitePaths);
        }

        public static bool IsInLicenseWhite(string url, string method)
        {
            return StartsWithAny(url, LicenseWhitePaths)
                || StaticConfig.Settings.DeployType == DeployTypeEnum.Cloud && StartsWithAny(url, CentreLicenseWhitePaths);
        }

        public static bool MachinePathLicenseAlow(string url, MachineTypeEnum machineType)
        {
            return machineType != MachineTypeEnum.Unknown && StartsWithAny(url, MachineNoLicensePaths);
        }

        /// <summary>
        /// The token must be one the server signed (JwtHelper with the token key) and not expired.
        /// </summary>
        public static bool ValidateToken(string url, string token, out string message, MachineTypeEnum machineType)
        {
            return JwtHelper.ValidateJWT(token, ConstantManager.GetTokenKey(), out _, out message);
        }

        private static bool StartsWithAny(string url, string[] paths)
        {
            return url != null && paths.Any(p => url.StartsWith(p, StringComparison.OrdinalIgnoreCase));
        }
    }
}
