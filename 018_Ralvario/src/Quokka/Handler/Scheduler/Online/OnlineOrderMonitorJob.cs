/*
 * Each run calls the order-change monitor on OnlineOrderFacade once. Unlike most jobs here, it
 * overrides IsBranchRelated to return false. It reports online-order as its related product and
 * uses the LocalFirst run model.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.OnlineOrder;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 单个订单汇报任务
    /// </summary>
    [DisallowConcurrentExecution]
    public class OnlineOrderMonitorJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<OnlineOrderFacade>().OnlineOrderChangeMonitor();
        }

        public override object GetLockObject()
        {
            return _lockObj;
        }

        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        public override string GetRelateProductCode()
        {
            return "online-order";
        }

        /// <summary>
        /// Tells AbstractJob that this job is not branch-related; the base class decides what that
        /// changes.
        /// </summary>
        public override bool IsBranchRelated()
        {
            return false;
        }
    }
}
