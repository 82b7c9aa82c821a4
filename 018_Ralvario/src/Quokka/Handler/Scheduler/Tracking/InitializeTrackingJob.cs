/*
 * Each run gets InitializeSyncFacade and calls InitExcute. The job reports OnlyLocal as its run
 * model, a class-wide static lock and a null related product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler.Tracking
{
    [DisallowConcurrentExecution]
    public class InitializeTrackingJob : AbstractJob
    {
        /// <summary>
        /// This field is public and static, so assigning it elsewhere changes the run model every
        /// instance returns.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.OnlyLocal;
        private static readonly object _lockObj = new object();
        public static bool IsRunning = false;

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<InitializeSyncFacade>().InitExcute();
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
