/*
 * Quartz job that repeatedly hands batches of 100 to TrackingSyncFacade.CleanTrackingData, with a
 * cutoff three days before today's UTC date, until the facade returns false or cancellation is
 * requested.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;
using System.Threading;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class CleanSyncTrackingJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            var doJob = true;
            // The loop continues while CleanTrackingData returns true. Cancellation is checked
            // only at the top of each pass, so a batch already started always runs to its end.
            while (doJob)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;
                var fac = StaticUtility.Kernel.Get<TrackingSyncFacade>();
                var batchCount = 100;
                // The cutoff is midnight UTC of the current day minus three days. A run at any
                // hour of day D passes 00:00 of day D-3.
                var endTime = DateUtils.UtcTime.Date;
                doJob = fac.CleanTrackingData(batchCount, endTime.AddDays(-3));
                // Pauses 200 ms between batches, including after the final batch that returned
                // false.
                Thread.Sleep(200);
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
