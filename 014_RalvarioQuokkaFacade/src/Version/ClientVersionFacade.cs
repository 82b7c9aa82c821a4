using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Remote.AppVersion;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.UpgradeManager.Models;
using Ralvario.UpgradeManager.Utils;

namespace Ralvario.Quokka.Facade.Version
{
    /// <summary>
    /// Asks the service server for the newest version of a client, and for this server's own
    /// upgrade records the target version that the console upgrader installs.
    /// </summary>
    public class ClientVersionFacade
    {
        private static readonly object lockObj = new object();

        [Inject]
        public IClientVersionService ClientVersionService { get; set; }

        /// <summary>
        /// With depend, the answer also weighs the installed version of this server, which the
        /// client depends on. Null when the service server does not answer.
        /// </summary>
        public ClientVersionDTO CheckVersion(string clientName, int versionValue, bool depend = false, bool forceUpgrade = false)
        {
            string dependClient = null;
            int dependVersion = 0;
            if (depend)
            {
                dependClient = QuokkaStaticConfig.Settings?.GetAppProcessName();
                if (!string.IsNullOrWhiteSpace(dependClient))
                {
                    int.TryParse(VersionChecker.GetCurrentVersion(dependClient).VersionValue, out dependVersion);
                }
            }
            var result = ClientVersionService.CheckVersion(clientName, versionValue, dependClient, dependVersion, forceUpgrade);
            if (result == null || !result.isSuccess())
            {
                LogHelper.Info($"Check version fail:{result?.Message}");
                return null;
            }
            var dto = EntityUtils.Mapper<ClientVersionResp, ClientVersionDTO>(result.Data);
            if (dto != null)
            {
                dto.CompatlibeVersuib = result.Data.CompatlibeVersion;
            }
            return dto;
        }

        /// <summary>
        /// Checks the installed version of this server's app and, when the service server offers an
        /// upgrade (or forceUpdate), records it for the upgrader. True when an upgrade was recorded.
        /// </summary>
        public bool LocalServerCheckVersion(string appProcessName, bool forceUpdate)
        {
            lock (lockObj)
            {
                var current = VersionChecker.GetCurrentVersion(appProcessName);
                if (!int.TryParse(current.VersionValue, out int versionValue) || versionValue == 0)
                {
                    return false;
                }
                var resp = CheckVersion(appProcessName, versionValue, false, forceUpdate);
                if (resp == null || !(forceUpdate || resp.UpgradeFlag) || string.IsNullOrWhiteSpace(resp.UpgradeUrl))
                {
                    return false;
                }
                var target = new AppTargetVersion
                {
                    AppProcessName = appProcessName,
                    NewVersionValue = resp.VersionValue.ToString(),
                    NewVersionName = resp.VersionName,
                    ZipDownloadUrl = resp.UpgradeUrl
                };
                VersionChecker.PreUpdateVersion(target);
                LogHelper.Info($"{appProcessName} upgrade to {target.NewVersionValue} recorded");
                return true;
            }
        }
    }
}
