/*
 * Scheduled job whose run calls OnlineOrderFacade.SyncOnlineOrderStock. It reports ralvario-oc as
 * its product code, the LocalFirst run mode and a static lock shared across instances.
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
    public class SyncOnlineOrderStockJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<OnlineOrderFacade>().SyncOnlineOrderStock();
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
            return "ralvario-oc";
        }
    }
}
