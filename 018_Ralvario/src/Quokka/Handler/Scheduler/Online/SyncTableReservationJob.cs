/*
 * Each run performs two TableReservationFacade steps in order, SyncBalanced and then CheckOutSync.
 * The job reports the reservation product code, LocalFirst and a class-wide lock.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 桌位预定
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncTableReservationJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            // The facade is fetched separately for each call. If SyncBalanced throws, CheckOutSync
            // is not reached in this run.
            StaticUtility.Kernel.Get<TableReservationFacade>().SyncBalanced();
            StaticUtility.Kernel.Get<TableReservationFacade>().CheckOutSync();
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
            return "reservation";
        }
    }
}
