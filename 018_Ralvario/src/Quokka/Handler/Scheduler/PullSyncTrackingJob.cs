/*
 * Pulls sync tracking data by calling TrackingSyncFacade.PullSyncData in a loop until it returns
 * false or cancellation is requested. The job uses the OnlyLocal run model and has no related
 * product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class PullSyncTrackingJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.OnlyLocal;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            var loopEnd = true;
            while (loopEnd)
            {
                // Cancellation is checked only before each pull, so a pull already running
                // finishes.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                loopEnd = StaticUtility.Kernel.Get<TrackingSyncFacade>().PullSyncData();
                // The 500 ms pause also follows the final false result, so every run ends with
                // that delay.
                Thread.Sleep(500);
            }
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
