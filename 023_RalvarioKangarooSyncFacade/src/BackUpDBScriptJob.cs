/*
 * Quartz job that, once the sync configuration is initialized, sets the merchant and branch in the
 * request context and has DBScriptFacade write the backup insert script to disk. Execute moves the
 * work onto a thread-pool task, and DoExecute guards it with a static lock so that an overlapping
 * run returns at once instead of queuing.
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
using Ralvario.Kangaroo.Sync.Service.core.Application;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.sync.Facade.core.DBScript;

namespace Ralvario.Kangaroo.Sync.Facade
{
    [DisallowConcurrentExecution]
    public class BackUpDBScriptJob : IJob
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
            // TryEnter does not wait. If another run holds the lock, this one exits, and because
            // the return comes before the try, the finally never calls Monitor.Exit on a lock this
            // run does not own.
            if (!Monitor.TryEnter(Lock))
                return;
            try
            {
                // Returning here still passes through the finally, so the lock is released and the
                // end message is logged even when no script was generated.
                if (!KangarooConfig.Is_Initialized)
                {
                    return;
                }
                LogHelper.Info($"{nameof(BackUpDBScriptJob)} start");
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);

                var DBScriptFacade = StaticUtility.Kernel.Get<DBScriptFacade>();
                DBScriptFacade.GenerateDBScript();

                LogHelper.Info($"{nameof(BackUpDBScriptJob)} finished");
            }
            catch (Exception ex)
            {
                LogHelper.Error("BackUpDBScriptJob error", ex);
            }
            finally
            {
                Monitor.Exit(Lock);
                LogHelper.Info($"{nameof(BackUpDBScriptJob)} end.");
            }
        }
    }
}
