/*
 * Quartz job that purges old data in two steps: sync table logs older than a two-day cutoff
 * through SyncDataService, then tracking data older than a seven-day cutoff through
 * IResourceMonitorService. It runs only after the configuration is initialized, and only under a
 * static lock that makes an overlapping run return immediately.
 */
using Ninject;
using Quartz;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Application.impl;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Facade
{
    [DisallowConcurrentExecution]
    public class ClearLogDataJob : IJob
    {
        private static readonly object Lock = new object();

        public Task Execute(IJobExecutionContext context)
        {
            return Task.Run(() =>
            {
                this.DoExecute(context);
            });
        }

        public void DoExecute(IJobExecutionContext context)
        {
            if (!Monitor.TryEnter(Lock))
                return;
            try
            {
                if (!KangarooConfig.Is_Initialized)
                {
                    return;
                }
                LogHelper.Info("清除数据启动");
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);
                // Date drops the time of day, so runs at 00:00, 08:00 and 16:00 on the same day
                // all pass the same cutoff: midnight two days earlier.
                var date = DateTime.Now.AddDays(-2).Date;
                StaticUtility.Kernel.Get<SyncDataService>().ClearSyncTableLog(date);

                // If the first clear throws, the catch skips this step too, so tracking data is
                // cleared only in runs where the sync log clear succeeded.
                var date2 = DateTime.Now.AddDays(-7).Date;
                StaticUtility.Kernel.Get<IResourceMonitorService>().ClearTrackingData(date2);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ClearLogDataJob error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("ClearLogDataJob end.");
            }
        }
    }
}
