/*
 * Starts and stops the host's background services. StartTasks verifies and upgrades the database
 * once, then starts the print-queue polling loop unless clients print themselves. For merchant
 * deployments it also starts the broadcast responder and the MQTT listener, and it picks the proxy
 * address from the branch's country code. StopTasks clears the flags those loops watch and stops
 * broadcast and MQTT. Static boolean flags shared with the background tasks keep each service from
 * starting twice, and progress goes to RunContainer when one is set, otherwise to Trace and the
 * log.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;
using Ninject;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Quokka.Api.IoT;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Settings;

namespace Ralvario.Quokka.Api;

public class RalvarioStartupTask
{
    /// <summary>
    /// Optional host hook for status text and service status; while it is null, messages go to
    /// Trace and the log instead.
    /// </summary>
    public static IRunContainer RunContainer;

    /// <summary>
    /// Each access asks the Ninject kernel again; the result is not stored here.
    /// </summary>
    public static PrintFacade PrintFacade => StaticUtility.Kernel.Get<PrintFacade>();

    public static UpgradeFacade UpgradeFacade => StaticUtility.Kernel.Get<UpgradeFacade>();

    private static IOrganizationSettingService OrganizationSettingService =>
        StaticUtility.Kernel.Get<IOrganizationSettingService>();

    /// <summary>
    /// _printRunningFlag keeps the print loop running and blocks a second loop from starting;
    /// StopProcessPrintQueue and the loop itself clear it.
    /// </summary>
    private static bool _printRunningFlag;
    private static bool _printQueueProcessFlag;
    /// <summary>
    /// Set once database verification has begun; it is never cleared, so verification runs at most
    /// once per process.
    /// </summary>
    private static bool _upgradeRunningFlag;

    private static bool _mqttRunningFlag;

    public static void StartTasks()
    {
        try
        {
            // Set before any work starts; the catch below clears it if start-up throws.
            QuokkaStaticConfig.HttpIsListening = true;

            // While configuration is not ready, UpgradeDBInfo returns false and no service is
            // started, but HttpIsListening stays true.
            if (UpgradeDBInfo())
            {
                if (!QuokkaStaticConfig.Settings.ClientPrint)
                {
                    StartProcessServerPrintQueue();
                }

                if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant)
                {
                    ShowProcessMessage("Broadcast service started");

                    BroadcastUtils.ReciveBroadcastEvent += BroadcastUtils_ReciveBroadcastEvent;
                    BroadcastUtils.ReceiveBroadcast();
                }

                // 启动MQTT IoT监听（_mqttRunningFlag防止重复启动）
                StartMqttIotListener();

                ShowProcessMessage("Initialization ready");

                // Lets the host refresh its status display once the services are up.
                if (RunContainer != null)
                {
                    RunContainer.SeviceStatusChanged();
                }

                if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant)
                {
                    var profileSetting = QuokkaProfileSetting.Load();

                    if (profileSetting is not null)
                    {
                        OrgSettingManager.AddOrgSetting(profileSetting.ProfileSetting.MerchantId,
                            profileSetting.ProfileSetting.BranchId,
                            profileSetting.ProfileSetting.SystemToken,
                            Ralvario.Infrastructure.Common.Enums.SysDeployModelEnum.LocalServerNormal);
                    }

                    SyncInitFacade.initKangarooConfig();

                    var os = OrganizationSettingService.GetById(profileSetting.ProfileSetting.BranchId,
                        profileSetting.ProfileSetting.MerchantId);
                    // Only a branch whose Iso3 equals "HKG" gets the regional proxy; a missing
                    // setting, a null code or any other code gets the default proxy.
                    if (os is not null && os.Iso3 is not null && os.Iso3 == "HKG")
                    {
                        QuokkaConstants.PROXY_WEB_URL = "https://regional-proxy.example";
                    }
                    else
                    {
                        QuokkaConstants.PROXY_WEB_URL = "https://proxy.example";
                    }
                }
            }
        }
        catch (Exception exx)
        {
            // Services launched before the exception keep running; only the listening flag is
            // cleared.
            LogHelper.Error("init fail", exx);
            ShowProcessMessage("Init fail:" + exx.Message);
            QuokkaStaticConfig.HttpIsListening = false;
        }
    }

    public static void StopTasks()
    {
        // The print loop sees its cleared flag at its next check, after its current 2- or 5-second
        // sleep.
        QuokkaStaticConfig.HttpIsListening = false;

        StopProcessPrintQueue();

        // 停止MQTT IoT监听
        StopMqttIotListener();

        // Broadcast is stopped only for merchant deployments, matching StartTasks; this reads
        // QuokkaStaticConfig.DeployType while StartTasks reads StaticConfig.Settings, and
        // InitGlobal sets both to the same value.
        if (QuokkaStaticConfig.Settings != null)
        {
            if (QuokkaStaticConfig.DeployType == DeployTypeEnum.Merchant)
                BroadcastUtils.StopReceiveBroadcast();
        }

        // Shown on every stop, even when broadcast was never started.
        ShowProcessMessage("Broadcast service stopped");

        if (RunContainer != null)
        {
            RunContainer.SeviceStatusChanged();
        }
    }

    private static void StartProcessServerPrintQueue()
    {
        // The check and the set are two separate steps on a static bool; the guard stops a second
        // loop from starting on repeated calls.
        if (!_printRunningFlag)
        {
            _printQueueProcessFlag = true;
            _printRunningFlag = true;
            ShowProcessMessage("Print service started");

            // ProcessTokenSource is dereferenced here when the task is created, so it must be set
            // before StartTasks runs; a token that is already cancelled keeps the task from
            // starting.
            Task.Run(() =>
            {
                while (_printRunningFlag)
                {
                    // Until configuration is ready the loop idles in 5-second steps without
                    // touching the queue.
                    if (!QuokkaStaticConfig.ConfigIsInitialized())
                    {
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }

                    // Cancellation ends the loop; the flag is cleared, so a later StartTasks can
                    // start a new loop.
                    if ((QuokkaStaticConfig.ProcessTokenSource != null) &&
                        QuokkaStaticConfig.ProcessTokenSource.IsCancellationRequested)
                    {
                        _printRunningFlag = false;
                        break;
                    }

                    if ((QuokkaStaticConfig.ProcessTokenSource != null) &&
                        QuokkaStaticConfig.ProcessTokenSource.IsCancellationRequested)
                    {
                        _printRunningFlag = false;
                        break;
                    }

                    // A missing merchant or branch id ends the loop instead of waiting; only a new
                    // StartTasks call restarts printing.
                    if (string.IsNullOrWhiteSpace(QuokkaStaticConfig.MerchantId) ||
                        string.IsNullOrWhiteSpace(QuokkaStaticConfig.BranchId))
                        break;

                    // The merchant and branch are placed in RequestContext before each
                    // PrintQueueProcess call.
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                    PrintFacade.PrintQueueProcess();

                    // Two seconds pass between queue passes.
                    System.Threading.Thread.Sleep(2000);
                }

                // Reached on every normal exit, so the guard lets a later start create a fresh
                // loop.
                _printRunningFlag = false;
            }, QuokkaStaticConfig.ProcessTokenSource.Token);
        }
    }

    private static void StopProcessPrintQueue()
    {
        // Only clears the flag; the running task is not awaited, so the loop may finish one more
        // pass.
        _printRunningFlag = false;
        ShowProcessMessage("Print service stopped");
    }

    #region upgrade DB Information

    /// <summary>
    /// Returns false only when configuration is not initialized, leaving the running flag unset, so
    /// a later call verifies the database; once it has, later calls skip verification and return true.
    /// </summary>
    private static bool UpgradeDBInfo()
    {
        // These messages repeat on every call until configuration is ready and verification
        // starts.
        if (!_upgradeRunningFlag)
        {
            ShowProcessMessage("Start verifying database.");
            ShowProcessMessage("database type: " + StaticConfig.Settings.DatabaseType.ToDescription());

            if (StaticConfig.Settings.DatabaseType == Ralvario.Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                ShowProcessMessage("sqlite connection : " + StaticConfig.Settings.ConnectionString);
            }

            if (!QuokkaStaticConfig.ConfigIsInitialized())
                return false;
            // The flag is set before the upgrade runs, so if UpgradeStructure or CheckInitialData
            // throws, later calls skip verification and return true.
            _upgradeRunningFlag = true;


            if (StaticConfig.Settings != null)
            {
                // In multi-merchant mode only a SQLite database is upgraded (UpgradeRepository).
                UpgradeFacade.UpgradeStructure();
            }

            // Branch contexts are set up after the structure upgrade and before initial data is
            // checked.
            OrgSettingManager.InitBranchContexts();

            if (StaticConfig.Settings != null)
            {
                // Initial data is checked only for a single-merchant merchant deployment with both
                // ids set; the request context is set for that call and cleared afterwards.
                if (StaticConfig.Settings.DeployType == DeployTypeEnum.Merchant &&
                    !StaticConfig.Settings.SupportMultiMerchant &&
                    !string.IsNullOrWhiteSpace(QuokkaStaticConfig.MerchantId) &&
                    !string.IsNullOrWhiteSpace(QuokkaStaticConfig.BranchId))
                {
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                    UpgradeFacade.CheckInitialData();
                    RequestContext.ClearValue();
                }
            }

            ShowProcessMessage("Complete database verification");
        }

        return true;
    }

    #endregion upgrade DB Information

    #region Broadcast

    private static void BroadcastUtils_ReciveBroadcastEvent(object sender,
        RespMessage<string> e)
    {
        if (e.Code == "100" && !string.IsNullOrWhiteSpace(QuokkaStaticConfig.HttplistenPrefixes))
        {
            BroadcastUtils.SendBroadcast(QuokkaStaticConfig.HttplistenPrefixes);
        }
    }

    #endregion Broadcast

    /// <summary>
    /// Never throws: any failure while reporting is swallowed, so status messages cannot break
    /// start or stop.
    /// </summary>
    private static void ShowProcessMessage(string text)
    {
        try
        {
            if (RunContainer != null)
            {
                RunContainer.ShowMessage(text);
            }
            else
            {
                // Without a host, each line is prefixed with the local time in yyyy-MM-dd HH:mm:ss
                // form.
                var msg = DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm:ss") + " : " + text;
                System.Diagnostics.Trace.WriteLine(msg);
                LogHelper.Info(msg);
            }
        }
        catch (Exception)
        {
        }
    }

    #region MQTT IoT监听

    /// <summary>
    /// 启动 MQTT IoT 监听（使用防重复标志）
    /// </summary>
    private static void StartMqttIotListener()
    {
        // 防止重复启动
        if (_mqttRunningFlag)
        {
            return;
        }

        // 只有服务器模式才启动MQTT监听
        if (StaticConfig.Settings.DeployType != DeployTypeEnum.Merchant)
        {
            return;
        }

        // 标记 MQTT 服务正在启动（无论 async 是否完成），防止重复调用
        _mqttRunningFlag = true;

        LogHelper.Info("Starting MQTT IoT service...");

        // 在后台异步启动MQTT监听
        Task.Run(async () =>
        {
            try
            {
                // 等待配置初始化完成（最多等待60秒）
                int retryCount = 0;
                // Twelve waits of five seconds each; configuration is checked once more after the
                // loop, so readiness reached during the last wait still counts.
                while (!QuokkaStaticConfig.ConfigIsInitialized() && retryCount < 12)
                {
                    await Task.Delay(5000);
                    retryCount++;
                }

                // Every failure path clears the flag, so a later StartTasks call can try again;
                // after a successful start it stays set until StopMqttIotListener runs.
                if (!QuokkaStaticConfig.ConfigIsInitialized())
                {
                    LogHelper.Info("MQTT IoT service: Configuration not initialized, skipping MQTT startup");
                    _mqttRunningFlag = false;
                    return;
                }

                var result = await MqttIotManager.StartMqttListenerAsync();
                if (result)
                {
                    LogHelper.Info("MQTT IoT service started successfully");
                }
                else
                {
                    LogHelper.Info("MQTT IoT service: Device not registered or failed to connect");
                    _mqttRunningFlag = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to start MQTT IoT service", ex);
                LogHelper.Info("MQTT IoT service failed: " + ex.Message);
                _mqttRunningFlag = false;
            }
        });
    }

    /// <summary>
    /// 停止 MQTT IoT 监听
    /// </summary>
    private static void StopMqttIotListener()
    {
        // Also returns after a failed start attempt has cleared the flag; while a start attempt is
        // still waiting for configuration, the flag is already set and the stop goes ahead.
        if (!_mqttRunningFlag)
        {
            return;
        }

        ShowProcessMessage("Stopping MQTT IoT service...");

        // Stopping runs in the background and is not awaited, so StopTasks returns before the
        // listener has stopped; finally clears the flag whether or not stopping succeeded.
        Task.Run(async () =>
        {
            try
            {
                await MqttIotManager.StopMqttListenerAsync();
                ShowProcessMessage("MQTT IoT service stopped");
            }
            catch (Exception ex)
            {
                LogHelper.Error("Error stopping MQTT IoT service", ex);
            }
            finally
            {
                _mqttRunningFlag = false;
            }
        });
    }

    #endregion
}
