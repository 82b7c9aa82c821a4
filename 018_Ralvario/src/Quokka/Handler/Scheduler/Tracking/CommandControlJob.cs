/*
 * Scheduled job that calls InitializeSyncFacade.InitTable once per run. It reports the OnlyLocal
 * run model, no related product and a static lock shared by all instances.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler.Tracking
{
    [DisallowConcurrentExecution]
    public class CommandControlJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.OnlyLocal;
        private static readonly object _lockObj = new object();
        public static bool IsRunning = false;

        public override void DoExecute(CancellationToken cancellationToken)
        {
            // The facade is fetched from the Ninject kernel on each run. Any exception it throws
            // is not caught in DoExecute.
            StaticUtility.Kernel.Get<InitializeSyncFacade>().InitTable();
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
            return null;
        }
    }
}
