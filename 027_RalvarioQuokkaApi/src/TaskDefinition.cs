/*
 * Lists every scheduled job of the server as TaskOptions for QuartzNETExtension.UseQuartz to
 * register. Each entry comes from the Task<T> helper, which takes its task name from the job class
 * name. It pairs that name with a group ("default", "menu", "onlineOrder", "tracking" or "xero")
 * and a firing interval in seconds. The name and group together form the Quartz job key. Intervals
 * run from 10 seconds, for order receiving and sync tracking, up to 86400 seconds, a day, for
 * BackupDbJob. Listing a job here only schedules it; whether a firing does work is left to the
 * job.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Handler.Scheduler;
using Ralvario.Quokka.Handler.Scheduler.Menu;
using Ralvario.Quokka.Handler.Scheduler.Online;
using Ralvario.Quokka.Handler.Scheduler.Tracking;
using Ralvario.Quokka.Handler.Scheduler.Xero;
using Ralvario.Quokka.SimpleTask.Models;

namespace Ralvario.Quokka.Api
{
    /// <summary>
    /// The scheduled jobs of the server and how often each fires, in seconds; each job itself
    /// decides whether this deployment runs it (AbstractJob).
    /// </summary>
    public class TaskDefinition
    {
        /// <summary>
        /// A new list is built on each call. A name and group pair must appear once, because AddJob
        /// with replace false keeps the first job of a key and skips the rest.
        /// </summary>
        public IEnumerable<TaskOptions> InitTaskDefinitions()
        {
            return new List<TaskOptions>
            {
                Task<QuartzActiveRecordJob>("default", 60),
                Task<AccountSalesEmailSendJob>("default", 3600),
                Task<BackupDbJob>("default", 86400),
                Task<CleanSyncTrackingJob>("default", 3600),
                Task<CloudMenuPictureDownloadJob>("default", 300),
                Task<CloudMenuUpdateJob>("default", 60),
                Task<CommitTrackingSyncJob>("default", 10),
                Task<CrmDataRepairJob>("default", 600),
                Task<IotDeviceRegistrationJob>("default", 600),
                Task<IotDeviceHeartbeatJob>("default", 300),
                Task<JobListCompensationJob>("default", 30),
                Task<LicenseRefreshJob>("default", 3600),
                Task<MemberCacheJob>("default", 600),
                Task<PullSyncTrackingJob>("default", 10),
                Task<PushSyncTrackingJob>("default", 10),
                Task<RoyalPayRepairJob>("default", 300),
                Task<SyncBranchInfoJob>("default", 3600),
                Task<UpgradeJob>("default", 600),
                Task<MenuItemSoldOutCheckJob>("menu", 60),
                Task<MenuItemSoldOutJob>("menu", 60),
                Task<SyncMenuItemStockJob>("menu", 60),
                Task<OnlineOrderReceiveJob>("onlineOrder", 10),
                Task<OnlineRefundReceiveJob>("onlineOrder", 30),
                Task<OnlineOrderMonitorJob>("onlineOrder", 60),
                Task<OnlineOrderNotifyCloudMenuJob>("onlineOrder", 60),
                Task<OrderOvertimeJob>("onlineOrder", 60),
                Task<SyncOnlineOrderStockJob>("onlineOrder", 60),
                Task<SyncOnlineOrderSourceTypeJob>("onlineOrder", 3600),
                Task<SyncCloudConfigJob>("onlineOrder", 300),
                Task<SyncPriceTableConfigJob>("onlineOrder", 600),
                Task<DownloadConfigPictureJob>("onlineOrder", 600),
                Task<CleanSyncBusDataTableJob>("onlineOrder", 3600),
                Task<SyncTableReservationJob>("onlineOrder", 30),
                Task<SyncTableReservationAutoJob>("onlineOrder", 60),
                Task<SyncTableReservationCancelJob>("onlineOrder", 60),
                Task<SyncTableUsedJob>("onlineOrder", 30),
                Task<CommandControlJob>("tracking", 30),
                Task<InitializeTrackingJob>("tracking", 300),
                Task<XeroPushDataJob>("xero", 3600),
            };
        }

        /// <summary>
        /// The IJob constraint makes sure at compile time that JobBuilder.Create gets a job type.
        /// </summary>
        private static TaskOptions Task<T>(string groupName, int intervalSeconds) where T : Quartz.IJob
        {
            // For example, Task<BackupDbJob>("default", 86400) gives the key default.BackupDbJob,
            // firing once right away and then daily.
            return new TaskOptions { taskName = typeof(T).Name, groupName = groupName, jobType = typeof(T), intervalSeconds = intervalSeconds };
        }
    }
}
