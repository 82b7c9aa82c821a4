/*
 * Commits tracking-sync data in batches. Each run keeps calling
 * TrackingSyncFacade.CommitTrackingSync with a batch size of 2000, pausing between calls, until
 * the facade returns false or cancellation is requested. With multi-merchant support on, the job
 * narrows its branches to those the facade lists as tracking branches. It also returns a shared
 * static lock, the Both run model and a maximum-thread value of 5.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class CommitTrackingSyncJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {

            #region 循环执行任务
            //开启执行任务开关
            var blExecuteTask = true;

            //执行任务条数
            var affectTrackingCount = 0;

            //最大影响行数
            const int maxAffectCount = 10000;

            //一批次数据
            const int oneLoop = 2000;

            // Cancellation is checked only between batches, so a commit already running always
            // finishes. A false result ends the loop before the 300 ms pause.
            while (blExecuteTask)
            {
                //检查是否中断
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                //持续执行
                blExecuteTask = StaticUtility.Kernel.Get<TrackingSyncFacade>().CommitTrackingSync(oneLoop);

                //超过影响行数
                if (!blExecuteTask || affectTrackingCount >= maxAffectCount)
                {
                    break;
                }

                //执行之间等待300毫秒
                Thread.Sleep(300);
            }
            #endregion
        }

        public override IEnumerable<BranchContext> ListBranchContexts()
        {
            //支持多商户方式
            if (StaticConfig.Settings.SupportMultiMerchant)
            {
                //查询所有跟门店
                var list = StaticUtility.Kernel.Get<TrackingSyncFacade>().ListTrackingBranchs();
                // Keeps a branch context only if some tracking branch matches both its merchant id
                // and its branch id, so an empty list yields no branches.
                return BranchContext.BranchDictionary.Values.Where(x => list.Any(y => y.MerchantId == x.MerId && y.BranchId == x.BranId)).ToList();
            }

            return base.ListBranchContexts();
        }

        public override object GetLockObject()
        {
            return _lockObj;
        }
        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }
        public override int GetMaxThreads()
        {
            return 5;
        }
        public override string GetRelateProductCode()
        {
            return null;
        }
    }
}
