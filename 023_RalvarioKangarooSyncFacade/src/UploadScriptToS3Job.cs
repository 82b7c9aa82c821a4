/*
 * Quartz job that uploads database scripts through the DBScriptFacade resolved from the shared
 * kernel. It does nothing until KangarooConfig.Is_Initialized is true, which
 * SyncInitFacade.initKangarooConfig sets. A static lock lets only one run proceed at a time.
 */
using Ninject;
using Quartz;
using System;
using System.Threading;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.sync.Facade.core.DBScript;
using Ralvario.Kangaroo.Sync.Common.Config;
using System.Threading.Tasks;

namespace Ralvario.Kangaroo.Sync.Facade
{
    /// <summary>
    /// Quartz will not start this job detail again while a run is still going.
    /// </summary>
    [DisallowConcurrentExecution]
    /// <summary>
    /// 上传数据库脚本的后台任务.
    /// </summary>
    public class UploadScriptToS3Job : IJob
    {
        /// <summary>
        /// 上传任务锁.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// 执行任务.
        /// </summary>
        /// <param name="context">任务执行参数.</param>
        public Task Execute(IJobExecutionContext context)
        {
            // The synchronous work runs on a thread-pool thread, and the returned task finishes
            // when that work ends.
            return Task.Run(() => { DoExecute(context); });
        }

        /// <summary>
        /// 执行任务.
        /// </summary>
        /// <param name="context">任务执行参数.</param>
        public void DoExecute(IJobExecutionContext context)
        {
            // TryEnter without a timeout gives up at once, so a firing that overlaps a running
            // upload is skipped instead of queued.
            if (!Monitor.TryEnter(Lock))
            {
                return;
            }
            try
            {

                if (KangarooConfig.Is_Initialized == false)
                {
                    // This return still passes through the finally block, which releases the lock.
                    return;
                }
                LogHelper.Info("UploadScriptToS3Job start");
                // The merchant and branch go into the request context before the upload starts.
                RequestContext.SetValue(KangarooConfig.MerchantId, KangarooConfig.BranchId);

                StaticUtility.Kernel.Get<DBScriptFacade>().UploadScript();
                LogHelper.Info("UploadScriptToS3Job finished");


            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown.
                LogHelper.Error("UploadScriptToS3Job error", ex);
            }
            finally
            {
                // Reached only after a successful TryEnter, because the early return above sits
                // outside the try.
                Monitor.Exit(Lock);
                LogHelper.Info("UploadScriptToS3Job end.");
            }


        }
    }
}
