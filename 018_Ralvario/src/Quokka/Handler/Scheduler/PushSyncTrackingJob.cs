/*
 * Pushes tracking sync data by calling TrackingSyncFacade.PushTrackSync repeatedly until it
 * returns false or the token is cancelled. The job reports OnlyLocal and no related product.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// 推送同步数据
    /// </summary>
    [DisallowConcurrentExecution]
    public class PushSyncTrackingJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.OnlyLocal;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {

            var loopEnd = true;
            while (loopEnd)
            {
                // The token is read only at the top of each pass, so cancellation never interrupts
                // a push already running.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                loopEnd = StaticUtility.Kernel.Get<TrackingSyncFacade>().PushTrackSync();
                // Each pass sleeps 400 ms, including the last one after PushTrackSync returns
                // false.
                Thread.Sleep(400);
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
