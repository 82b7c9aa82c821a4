/*
 * Quartz job that works through the backlog of business sync logs. Once the configuration is
 * initialized, it sets the merchant and branch context, calls
 * SyncDataService.ProcessBusinessSyncLogs and logs the count it returns. A static non-blocking
 * lock, together with DisallowConcurrentExecution, keeps runs from overlapping; a run that finds
 * the lock taken returns without waiting.
 */
using Ninject;
using Ninject.Parameters;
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
    /// <summary>
    /// 同步日志积压的记录
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncBusinessDataJob : IJob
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
            // The lock is taken before the try, so a run that fails to get it never reaches the
            // Monitor.Exit in the finally.
            if (!Monitor.TryEnter(Lock))
                return;
            try
            {
                if (!KangarooConfig.Is_Initialized)
                {
                    return;
                }
                LogHelper.Info("job sync item");
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);
                var cnt = StaticUtility.Kernel.Get<SyncDataService>().ProcessBusinessSyncLogs();
                // An exception during processing skips this line, so an error entry with no
                // finished message marks a failed run.
                LogHelper.Info($"job sync finished,item count:{cnt}");
            }
            catch (Exception ex)
            {
                LogHelper.Error("SyncDataJob error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("SyncDataJob end.");
            }
        }
    }
}
