/*
 * Each run calls SyncPriceTableConfigFacade.SyncOnlinePriceTableConfig through the Ninject kernel.
 * The job gives AbstractJob LocalFirst, a class-wide lock and the ralvario-pos product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 在线订单
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncPriceTableConfigJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        /// <summary>
        /// The facade call has no exception handling here, so any exception it throws leaves
        /// DoExecute.
        /// </summary>
        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<SyncPriceTableConfigFacade>().SyncOnlinePriceTableConfig();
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
            return "ralvario-pos";
        }
    }
}
