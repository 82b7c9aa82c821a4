/*
 * Sets the run environment, then checks that the common config holds every required identity and
 * connection value. Only then does it register the calling app and start the half-hourly installer
 * monitor. Dispose stops that monitor if Initialize got far enough to create it.
 */
using System;
using System.Net.Cache;
using System.Security.Cryptography.X509Certificates;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;
using Ralvario.Infrastructure.Platform.Service;

namespace Ralvario.Infrastructure.Platform
{
    public class PlatformManager : IDisposable
    {
        MonitorInstallerScheduler _scheduler;
        public PlatformManager(RunEnvironmentTypeEnum runEnvironmentType)
        {
            // Stored in a static shared by the whole process, not in this instance.
            StaticConfig.Environment = runEnvironmentType;
        }

        public bool Initialize(string processName, SetupAppTypeEnum setupAppType, string exePath)
        {
            try
            {
                var commonConfig = ConfigManager.CommonConfig(false);
                if (commonConfig == null)
                    return false;

                // A blank value among these five fails before the app is registered or the
                // scheduler is created, so Dispose then has nothing to stop.
                if (String.IsNullOrWhiteSpace(commonConfig.MerchantId)
                    || String.IsNullOrWhiteSpace(commonConfig.BranchId)
                    || String.IsNullOrWhiteSpace(commonConfig.DataSource)
                    || String.IsNullOrWhiteSpace(commonConfig.InitialCatalog)
                    || String.IsNullOrWhiteSpace(commonConfig.SystemToken))
                {
                    return false;
                }

                ConfigManager.RegisterNewApp(processName, setupAppType, exePath);

                _scheduler = new MonitorInstallerScheduler();
                _scheduler.Start();

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);

                return false;
            }
        }

        public void Dispose()
        {
            if (_scheduler != null)
            {
                _scheduler.Shutdown();
            }
        }
    }
}
