/*
 * Quartz job, run every minute, that processes pending base data sync logs. Once the configuration
 * is initialized, it sets the merchant and branch context, calls SyncDataService and logs how many
 * items were handled. Its static lock is separate from SyncBusinessDataJob's, so a normal sync and
 * a business sync can run at the same time; only overlapping runs of this job are turned away.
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
using Ralvario.Kangaroo.Sync.Service.Application.impl;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Facade
{
    [DisallowConcurrentExecution]
    public class SyncNormalBaseDataJob : IJob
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
            // A run that finds the lock held returns straight away, skipping that minute's work
            // instead of waiting for it.
            if (!Monitor.TryEnter(Lock))
                return;
            try
            {
                if (!KangarooConfig.Is_Initialized)
                {
                    return;
                }
                LogHelper.Info("job normal sync item");
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);
                //普通基础数据同步
                var cnt = StaticUtility.Kernel.Get<SyncDataService>().ProcessToBaseDataSyncLogs();
                LogHelper.Info($"job normal sync finished,item count:{cnt}");
            }
            catch (Exception ex)
            {
                LogHelper.Error("job normal sync error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("job normal sync end.");
            }
        }
    }
}
