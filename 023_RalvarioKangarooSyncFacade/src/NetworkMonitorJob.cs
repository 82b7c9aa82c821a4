/*
 * Quartz job that, once the configuration is initialized, sets the merchant and branch in the
 * request context and runs one IResourceMonitorService.Monitor pass. A non-blocking TryEnter on a
 * static lock makes an overlapping run simply return. The finally releases the lock and logs the
 * end on every path past the lock, including the early return when the configuration is not
 * initialized.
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
    public class NetworkMonitorJob : IJob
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
                // RequestContext is set before the service is resolved, so the monitor pass runs
                // with these merchant and branch values already in place.
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);

                LogHelper.Info("Execute NetworkMonitorJob");

               StaticUtility.Kernel.Get<IResourceMonitorService>().Monitor();

                LogHelper.Info("NetworkMonitorJob finished");
            }
            catch (Exception ex)
            {
                LogHelper.Error("NetworkMonitorJob error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("NetworkMonitorJob end.");
            }
        }
    }
}
