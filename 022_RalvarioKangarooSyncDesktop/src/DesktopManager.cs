/*
 * Sets up process-wide static configuration for a desktop sync tool before it runs. The
 * constructor records the run environment and loads log4net settings. Initialize then runs
 * platform setup and fills system identity, deploy type and service addresses, taking each address
 * from appSettings and falling back to a per-environment default. It then applies the loaded
 * profile through InitSettingFromXmlConfig, which fills database settings, tenant values and the
 * request context. The constructor must run before any address helper, because every helper
 * switches on StaticConfig.Environment.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Infrastructure.Platform;

namespace Ralvario.Kangaroo.Sync.Desktop
{
    public class DesktopManager
    {
        /// <summary>
        /// The environment is stored before anything else, because each address helper reads it and
        /// throws NotSupportedException for any value other than QA or Production.
        /// </summary>
        public DesktopManager(RunEnvironmentTypeEnum runEnvironmentType)
        {
            StaticConfig.Environment = runEnvironmentType;
            UseLog4net();
        }

        /// <summary>
        /// Returns false instead of throwing when any step fails, after logging the exception.
        /// </summary>
        public bool Initialize(string exePath)
        {
            var isSuccess = true;
            try
            {
                // The current process name becomes the application name passed to platform setup.
                var appName = Process.GetCurrentProcess().ProcessName;

                var platform = new PlatformManager(StaticConfig.Environment);
                platform.Initialize(appName, SetupAppTypeEnum.Core, exePath);

                // A settings object is created only when none exists yet, so the assignments below
                // never hit a null.
                if (StaticConfig.Settings == null)
                {
                    StaticConfig.Settings = new AppSetting();
                }

                StaticConfig.Settings.SystemCode = "<SYSTEM_CODE>";
                StaticConfig.Settings.SystemKey = "<SYSTEM_KEY>";
                // The tool works on one merchant's own database, whose tables carry no tenant columns.
                StaticConfig.Settings.DeployType = DeployTypeEnum.Merchant;
                // The exe.config's appSettings (App.config) name the addresses; the environment's
                // own addresses apply only where a key is missing.
                StaticConfig.Settings.ServiceUrl = ConfigurationManager.AppSettings["ServiceUrl"] ?? GetServerUrl();
                StaticConfig.Settings.MonitorUrl = ConfigurationManager.AppSettings["MonitorUrl"] ?? GetMonitorUrl();
                // The profile's merchant, branch and database values are applied last, after the
                // service addresses are set.
                InitSettingFromXmlConfig(QuokkaProfileSetting.Load()?.ProfileSetting);

            }
            catch (Exception ex)
            {
                LogHelper.Error("初始化配置失败", ex);
                isSuccess = false;
            }

            return isSuccess;
        }


        /// <summary>
        /// Static, so it can be called without a DesktopManager instance; it creates settings
        /// itself if none exist.
        /// </summary>
        public static void InitSettingFromXmlConfig(ProfileSetting ProfileSetting)
        {
            if (StaticConfig.Settings == null)
            {
                StaticConfig.Settings = new AppSetting();
            }

            if (ProfileSetting != null)
            {
                // The branch is registered with the profile's merchant, branch and system token.
                BranchContext.AddOrUpdateBranch(new BranchContext { MerId = ProfileSetting.MerchantId, BranId = ProfileSetting.BranchId, SystemToken = ProfileSetting.SystemToken });
                StaticConfig.Settings.DatabaseType = ProfileSetting.DatabaseType;
                StaticConfig.Settings.ConnectionString = ProfileSetting.BuildConnectionString();
                // EncryptFields runs only after the database type and connection string are
                // assigned, so it sees the values just set.
                StaticConfig.Settings.EncryptFields();
            }

            //租户信息
            KangarooConfig.MerchantId = ProfileSetting.MerchantId;
            KangarooConfig.BranchId = ProfileSetting.BranchId;
            KangarooConfig.WombatUrl = ConfigurationManager.AppSettings["WombatUrl"] ?? GetWombatUrl();
            // Zero counts as unset and falls back to 30, so a profile value of 0 gives 30 seconds
            // and 45 gives 45.
            KangarooConfig.ViewRefreshSeconds = ProfileSetting.ViewRefreshSeconds == 0 ? 30 : ProfileSetting.ViewRefreshSeconds;

            // The request context gets the same merchant and branch that were written to
            // KangarooConfig.
            RequestContext.SetValue(ProfileSetting.MerchantId, ProfileSetting.BranchId);
        }

        /// <summary>
        /// Initialize calls this without a merchant id, so in Production it returns the general
        /// address; a merchant id of "Okami" lowercases to a match and gets the tenant address.
        /// </summary>
        public static string GetServerUrl(string merchantId = "")
        {
            switch (StaticConfig.Environment)
            {
                case RunEnvironmentTypeEnum.QA:
                    return "https://api-qa.example";
                case RunEnvironmentTypeEnum.Production:
                    if (!string.IsNullOrEmpty(merchantId) && merchantId.ToLower().Equals("okami"))
                    {
                        return "https://tenant-api.example";
                    }
                    else
                    {
                        return "https://api.example";
                    }
                case RunEnvironmentTypeEnum.None:
                default:
                    // None, like any value not listed above, reaches this throw.
                    throw new NotSupportedException();
            }
        }

        private static string GetMonitorUrl()
        {
            switch (StaticConfig.Environment)
            {
                case RunEnvironmentTypeEnum.QA:
                    return "https://monitor-qa.example";
                case RunEnvironmentTypeEnum.Production:
                    // In Production the monitor address is the same host as the service address.
                    return "https://api.example";
                default:
                    throw new NotSupportedException();
            }
        }

        private static string GetWombatUrl()
        {
            switch (StaticConfig.Environment)
            {
                case RunEnvironmentTypeEnum.QA:
                    return "https://wombat-api-qa.example";
                case RunEnvironmentTypeEnum.Production:
                    return "https://wombat-api.example";
                case RunEnvironmentTypeEnum.None:
                default:
                    throw new NotSupportedException();
            }
        }

        private void UseLog4net()
        {
            // FileMode.Open requires log4net.config to exist in the base directory; if it is
            // missing, the constructor throws.
            log4net.Config.XmlConfigurator.Configure(new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"), FileMode.Open));
        }
    }
}
