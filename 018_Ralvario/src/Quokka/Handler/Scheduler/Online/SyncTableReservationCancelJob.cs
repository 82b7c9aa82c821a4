/*
 * Each run gets TableReservationFacade and calls ProcessH5CancelList. It reports LocalFirst, a
 * lock shared by all instances of this class and the reservation product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 桌位预定取消
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncTableReservationCancelJob : AbstractJob
    {
        /// <summary>
        /// This field is public and static, so assignments elsewhere change the run model every
        /// instance returns from GetJobRunModel.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<TableReservationFacade>().ProcessH5CancelList();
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
