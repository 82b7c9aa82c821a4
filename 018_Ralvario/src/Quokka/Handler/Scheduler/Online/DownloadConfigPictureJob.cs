/*
 * Scheduled job that asks SyncCloudConfigFacade to download config pictures. It gives AbstractJob
 * a static per-class lock, the LocalFirst run model and no related product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// This Quartz attribute stops a new run from starting while the previous one is still
    /// executing.
    /// </summary>
    [DisallowConcurrentExecution]
    public class DownloadConfigPictureJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<SyncCloudConfigFacade>().DownloadConfigPicture();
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
