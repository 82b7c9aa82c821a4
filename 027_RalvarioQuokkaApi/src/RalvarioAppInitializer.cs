/*
 * Sets up process-wide configuration in two steps. InitGlobal records the deploy type and the
 * operating system's device id, loads the log4net file for the platform, fixes the run environment
 * and fills in the service and monitor addresses. InitProfileSettings then loads the stored
 * profile, committing a default one when none exists. It moves an SQLite database from the sdcard
 * path into the application folder and copies database, listener and merchant values into
 * StaticConfig and QuokkaStaticConfig. InitGlobal must run first, because InitProfileSettings
 * writes into StaticConfig.Settings without a null check and InitGlobal creates that object when
 * it is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Repository;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Api
{
    public class RalvarioAppInitializer
    {
        public static bool InitGlobal(DeployTypeEnum deployType, RunEnvironmentTypeEnum runEnvironmentType)
        {
            // Acts as a run-once guard: after a call with a deploy type other than None, every
            // later call returns false and changes nothing.
            if (QuokkaStaticConfig.DeployType != DeployTypeEnum.None)
            {
                return false;
            }

            QuokkaStaticConfig.DeployType = deployType;
            QuokkaStaticConfig.SysDeviceId = GetSysDeviceId();

            ILoggerRepository repository = LogManager.GetRepository();
            string configPath = "log4net.config";
            // The alternate log4net file is used on Linux; both names are relative, so FileInfo
            // resolves them against the current working directory.
            if (QuokkaStaticConfig.IsLinuxPlatform())
            {
                configPath = "log4net-android.config";
            }

            XmlConfigurator.Configure(repository, new FileInfo(configPath));

            //只能由调用层决定具体是使用那个运行环境
            if (runEnvironmentType != RunEnvironmentTypeEnum.None)
            {
                StaticConfig.Environment = runEnvironmentType;
            }
            else
            {
                // None is rejected here, which also keeps GetServerUrl and GetMonitorUrl away from
                // their throwing default case. DeployType is already set at this point, so a later
                // call after this throw returns false at the guard.
                throw new NotSupportedException();
            }

            // Created only when absent, so values already loaded into the settings object survive.
            if (StaticConfig.Settings == null)
            {
                StaticConfig.Settings = new AppSetting();
            }

            // The system code and key are written on every successful call, replacing any loaded
            // value.
            StaticConfig.Settings.SystemCode = "1009";
            StaticConfig.Settings.SystemKey = "<system-key>";
            // Must run after Environment is assigned above, since both URL helpers read it.
            // An address given in the "BaseSetting" section is kept.
            if (string.IsNullOrWhiteSpace(StaticConfig.Settings.ServiceUrl))
                StaticConfig.Settings.ServiceUrl = GetServerUrl();
            if (string.IsNullOrWhiteSpace(StaticConfig.Settings.MonitorUrl))
                StaticConfig.Settings.MonitorUrl = GetMonitorUrl();
            // StartTasks reads the deploy type from this settings object to decide whether the
            // merchant-only services start.
            StaticConfig.Settings.DeployType = QuokkaStaticConfig.DeployType;

            return true;
        }

        /// <summary>
        /// Call after InitGlobal; the final lines dereference StaticConfig.Settings and
        /// QuokkaStaticConfig.Settings directly.
        /// </summary>
        public static void InitProfileSettings()
        {
            var profSetting = QuokkaProfileSetting.Load();

            // On first run a default SQLite profile on the sdcard path is committed, so the
            // migration block below moves that database straight away.
            if (profSetting is null)
            {
                profSetting = new QuokkaProfileSetting();
                profSetting.ProfileSetting = new ProfileSetting();
                profSetting.ProfileSetting.DBType = ((int) DatabaseTypeEnum.Sqlite).ToString();
                profSetting.ProfileSetting.DataSource = "/sdcard/ziifiles/db/";
                profSetting.ProfileSetting.InitialCatalog = "quokka.db";
                profSetting.ProfileSetting.HttplistenPrefixes = "http://127.0.0.1:8080/";
                QuokkaProfileSetting.Commit(profSetting);
            }

            if (profSetting is not null)
            {
                if (profSetting.ProfileSetting is not null)
                {
                    var profileSetting = profSetting.ProfileSetting;

                    // Migration runs only for SQLite and only when DataSource exactly equals this
                    // string; the same folder without the trailing slash does not match.
                    if (profileSetting.DatabaseType == DatabaseTypeEnum.Sqlite &&
                        profileSetting.DataSource == "/sdcard/ziifiles/db/")
                    {
                        try
                        {
                            string logMsg = "profile config db file is in sdcard, begin move to internal path";
                            LogHelper.Info(logMsg);
                            Trace.WriteLine(logMsg);
                            // With the default profile the source is
                            // /sdcard/ziifiles/db/quokka.db.
                            var sourceFilePath = System.IO.Path.Combine("/sdcard/ziifiles/db/",
                                profileSetting.InitialCatalog);
                            logMsg = "source file path:" + sourceFilePath;
                            Trace.WriteLine(logMsg);

                            // The target is a "db" folder under the application base directory,
                            // for example <base>/db/quokka.db for the default catalog.
                            var targetPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "db");
                            logMsg = "targetPath:" + targetPath;
                            Trace.WriteLine(logMsg);

                            var targetFilePath = System.IO.Path.Combine(targetPath, profileSetting.InitialCatalog);
                            logMsg = "targetFilePath:" + targetFilePath;
                            Trace.WriteLine(logMsg);

                            if (!System.IO.Directory.Exists(targetPath))
                            {
                                System.IO.Directory.CreateDirectory(targetPath);
                                Trace.WriteLine("create dir:" + targetPath);
                            }

                            // An existing target is renamed first because File.Copy without
                            // overwrite throws when the target exists. If a .bak file is already
                            // present, Move throws and the catch below abandons the migration.
                            if (System.IO.File.Exists(targetFilePath))
                            {
                                System.IO.File.Move(targetFilePath, targetFilePath + ".bak");
                                logMsg = "targe file exist, move to " + targetFilePath + ".bak";
                                LogHelper.Info(logMsg);
                                Trace.WriteLine(logMsg);
                            }

                            // The source is copied, not moved, so the sdcard file stays where it
                            // was.
                            System.IO.File.Copy(sourceFilePath, targetFilePath);
                            logMsg = "copy db to internal path";
                            LogHelper.Info(logMsg);
                            Trace.WriteLine(logMsg);

                            // DataSource changes and the profile is committed only after the copy
                            // succeeded, so any earlier failure leaves the trigger condition in
                            // place for the next start.
                            profileSetting.DataSource = "/storage/internal/quokka/db/";

                            QuokkaProfileSetting.Commit(profSetting);

                            logMsg = "profile config db file set to internal path";
                            LogHelper.Info(logMsg);
                            Trace.WriteLine(logMsg);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(ex);
                            Trace.WriteLine("move db to internal error," + ex.Message);
                        }
                    }

                    profileSetting.DescryptFields();
                    profileSetting.EncryptFields();

                    StaticConfig.Settings.DatabaseType = profileSetting.DatabaseType;
                    // Built after the migration, so the connection string follows the new
                    // DataSource when the move succeeded.
                    StaticConfig.Settings.ConnectionString = profileSetting.BuildConnectionString();
                    QuokkaStaticConfig.HttplistenPrefixes = profileSetting.HttplistenPrefixes;
                    QuokkaStaticConfig.SocketPrefixes = profileSetting.SocketPrefixes;
                    QuokkaStaticConfig.MerchantId = profileSetting.MerchantId;
                    QuokkaStaticConfig.BranchId = profileSetting.BranchId;
                    QuokkaStaticConfig.SystemToken = profileSetting.SystemToken;
                    // TableSchema receives the database file name, quokka.db for the default
                    // profile.
                    QuokkaStaticConfig.TableSchema = profileSetting.InitialCatalog;
                }
            }

            StaticConfig.Settings.EncryptFields();
            StaticConfig.Settings.DescryptFields();

            QuokkaStaticConfig.Settings.DescryptFields();
            QuokkaStaticConfig.Settings.EncryptFields();
        }

        /// <summary>
        /// The id the operating system keeps for this machine, the target the licence is issued
        /// for: the machine-id on Linux, the MachineGuid on Windows.
        /// </summary>
        private static string GetSysDeviceId()
        {
            // On Windows the registry value is returned as found, or null when the key or the
            // value is missing.
            if (OperatingSystem.IsWindows())
            {
                using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
                return key?.GetValue("MachineGuid")?.ToString();
            }
            // Other platforms try the systemd path first and then the D-Bus path, trimming the
            // trailing newline; null when neither file exists.
            foreach (var file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                    return File.ReadAllText(file).Trim();
            }
            return null;
        }

        /// <summary>
        /// Maps the run environment to the service address; any value other than QA, Production or
        /// Gray throws.
        /// </summary>
        private static string GetServerUrl()
        {
            switch (StaticConfig.Environment)
            {
                case RunEnvironmentTypeEnum.QA:
                    return "https://test-server.example";
                case RunEnvironmentTypeEnum.Production:
                    return "https://server.example";
                case RunEnvironmentTypeEnum.Gray:
                    return "https://preview-server.example";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gray shares the Production monitor address; other values throw, as in GetServerUrl.
        /// </summary>
        private static string GetMonitorUrl()
        {
            switch (StaticConfig.Environment)
            {
                case RunEnvironmentTypeEnum.QA:
                    return "https://test-monitor.example";
                case RunEnvironmentTypeEnum.Production:
                    return "https://monitor.example";
                case RunEnvironmentTypeEnum.Gray:
                    return "https://monitor.example";
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
