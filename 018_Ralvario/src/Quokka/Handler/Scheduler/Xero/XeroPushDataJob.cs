/*
 * Schedules the push center's processing: each trigger resolves IPushCenterService and calls
 * Process once. DisallowConcurrentExecution makes Quartz skip overlapping runs, and the static
 * lock object is one monitor shared by every instance.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataSync.Service;

namespace Ralvario.Quokka.Handler.Scheduler.Xero
{
    /// <summary>
    /// Xero数据推送
    /// </summary>
    [DisallowConcurrentExecution]
    public class XeroPushDataJob : AbstractJob
    {
        /// <summary>
        /// Public static and mutable, so assigning it changes the run model for every instance of
        /// this job.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        /// <summary>
        /// Resolved from the kernel on each run. All push logic sits in IPushCenterService.
        /// </summary>
        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<IPushCenterService>().Process();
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
            // Tags this job with the xero product code rather than ralvario-pos.
            return "xero";
        }
    }
}
