/*
 * Scheduled job that calls OnlineOrderFacade.OnlineRefundReceive on each run. It gives AbstractJob
 * the LocalFirst run model, a per-class static lock and the online-order product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.OnlineOrder;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 在线订单
    /// </summary>
    [DisallowConcurrentExecution]
    public class OnlineRefundReceiveJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        /// <summary>
        /// Because it is static, every instance of this job returns the same lock object from
        /// GetLockObject.
        /// </summary>
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<OnlineOrderFacade>().OnlineRefundReceive();
        }

        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        public override object GetLockObject()
        {
            return _lockObj;
        }

        public override string GetRelateProductCode()
        {
            return "online-order";
        }
    }
}
