/*
 * Quartz job that asks ClientVersionFacade to compare the installed client with the server version
 * and to launch the updater if an upgrade is due, without forcing one. Unlike the sync jobs, it
 * neither waits for the configuration to be initialized nor sets the merchant and branch, and it
 * clears the request context after the check.
 */
using Ninject;
using Quartz;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;


namespace Ralvario.Kangaroo.Sync.Facade
{
    //处理Kangaroo程序升级的Job
    [DisallowConcurrentExecution]
    public class UpgradeJob : IJob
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
                LogHelper.Info("UpgradeJob excute");
                StaticUtility.Kernel.Get<ClientVersionFacade>().KangarooCheckVersion();
                RequestContext.ClearValue();
            }
            catch (Exception ex)
            {
                LogHelper.Error("UpgradeJob fail", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info("UpgradeJob end.");
            }
        }
    }
}
