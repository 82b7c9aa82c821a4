/*
 * Checks the installed sync client against the version service and, when an upgrade is due, hands
 * off to a separate updater process. KangarooCheckVersion reads the local version and calls
 * CheckVersion, which maps the service response to a ClientVersionDTO. If an upgrade URL comes
 * back, it records the target version and launches the updater with the process name, version
 * value, version name and download URL as arguments. A static lock serializes the whole check, so
 * two callers cannot launch the updater at once.
 */
using Ninject;
using System;
using System.Diagnostics;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Service.core.Application;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.UpgradeManager.Models;
using Ralvario.UpgradeManager.Utils;


namespace Ralvario.Kangaroo.Sync.Facade
{
    public class ClientVersionFacade
    {
        /// <summary>
        /// Static, so the lock is shared by every instance the container creates, not just one.
        /// </summary>
        static Object lockobj = new Object();
        [Inject]
        public IClientVersionService ClientVersionService { get; set; }

        public ClientVersionDTO CheckVersion(string clientName, int versionValue, bool depend = false, bool forceUpgrade = false)
        {
            var result = ClientVersionService.CheckVersion(clientName, versionValue, null, 0, forceUpgrade);
            // A failed check is only logged. result.Data is still mapped and returned, so callers
            // get whatever the mapper yields from it.
            if (!result.isSuccess())
            {
                LogHelper.Info($"Check version fail:{result.Message}");
            }
            return EntityUtils.Mapper<ClientVersionResp, ClientVersionDTO>(result.Data);
        }

        public bool KangarooCheckVersion(bool forceUpdate = false)
        {
            lock (lockobj)
            {
                try
                {
                    var appProcessName = "Ralvario.Sync";
                    var appCurVersion = VersionChecker.GetCurrentVersion(appProcessName);
                    // A version value of "0" from VersionChecker ends the check with false before
                    // any service call is made.
                    if (appCurVersion.VersionValue == "0")
                        return false;
                    // A non-numeric version leaves appVersionVal at 0, and that is the value sent
                    // to the service.
                    int.TryParse(appCurVersion.VersionValue, out int appVersionVal);
                    var resp = CheckVersion(appProcessName, appVersionVal, false, forceUpdate);
                    // forceUpdate overrides the service's UpgradeFlag, but a blank UpgradeUrl
                    // still stops the upgrade, and the method then falls through to return false.
                    if (resp != null && (forceUpdate || resp.UpgradeFlag))
                    {
                        if (!string.IsNullOrWhiteSpace(resp.UpgradeUrl))
                        {
                            var appTargetVer = new AppTargetVersion()
                            {
                                AppProcessName = appProcessName,
                                NewVersionValue = resp.VersionValue.ToString(),
                                NewVersionName = resp.VersionName,
                                ZipDownloadUrl = resp.UpgradeUrl

                            };
                            // PreUpdateVersion runs before the updater is launched, using the same
                            // AppTargetVersion whose four fields become the updater's arguments,
                            // in this order.
                            VersionChecker.PreUpdateVersion(appTargetVer);
                            var args = new ArgsBuilder();
                            args.Add(appTargetVer.AppProcessName);
                            args.Add(appTargetVer.NewVersionValue);
                            args.Add(appTargetVer.NewVersionName);
                            args.Add(appTargetVer.ZipDownloadUrl);
                            LogHelper.Info("run upgrade exe");
                            ProcessStartInfo psi = new ProcessStartInfo()
                            {
                                FileName = "Ralvario.UpgradeManager.exe",
                                Arguments = args.ToString(),
                                Verb = "runas"
                            };
                            Process.Start(psi);
                            // True means only that the updater process was started; the method
                            // does not wait for it to finish.
                            return true;
                        }                        
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex);
                }
                return false;

            }
        }
    }
}
