/*
 * Scheduled job that, on every run, gets MenuSyncDealFacade and calls notifyEagle. It reports
 * online-order as its product code, LocalFirst as its run model and a class-wide static lock.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.MenuSync;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// Quartz blocks overlapping executions of this job, apart from the lock object returned below.
    /// </summary>
    [DisallowConcurrentExecution]
    public class OnlineOrderNotifyCloudMenuJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<MenuSyncDealFacade>().notifyEagle();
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
    }
}
