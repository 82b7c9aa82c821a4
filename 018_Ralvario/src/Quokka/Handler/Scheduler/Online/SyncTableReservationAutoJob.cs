/*
 * Scheduled job that runs TableReservationFacade.AutoReservationProcess once per execution. It
 * reports the reservation product code, the LocalFirst run model and a static lock.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// Quartz blocks overlapping runs through this attribute, separately from the lock object.
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncTableReservationAutoJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<TableReservationFacade>().AutoReservationProcess();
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
