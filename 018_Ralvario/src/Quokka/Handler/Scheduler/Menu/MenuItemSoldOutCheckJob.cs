/*
 * Scheduled job that, on each run, gets MenuSyncDealFacade from the Ninject kernel and calls its
 * sold-out check. The other overrides give AbstractJob a per-class static lock, the LocalFirst run
 * model and the ralvario-pos product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.MenuSync;

namespace Ralvario.Quokka.Handler.Scheduler.Menu
{
    /// <summary>
    /// Quartz won't let two runs of this job overlap.
    /// </summary>
    [DisallowConcurrentExecution]
    public class MenuItemSoldOutCheckJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<MenuSyncDealFacade>().MenuItemSoldOutCheck();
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
