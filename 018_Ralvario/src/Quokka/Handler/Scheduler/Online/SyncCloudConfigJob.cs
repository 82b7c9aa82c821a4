/*
 * Scheduled job that triggers SyncCloudConfigFacade.SyncCloudData once per run. It reports
 * LocalFirst, a static lock shared by all instances and ralvario-pos as its product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Sync;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    [DisallowConcurrentExecution]
    public class SyncCloudConfigJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        /// <summary>
        /// The facade is fetched from the Ninject kernel on every run rather than kept in a field.
        /// </summary>
        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<SyncCloudConfigFacade>().SyncCloudData();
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
