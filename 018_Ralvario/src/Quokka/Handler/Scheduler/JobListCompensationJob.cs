/*
 * Quartz job that resolves PrintJobListFacade from the Ninject kernel on every run and calls
 * JobListCompensation. DisallowConcurrentExecution keeps Quartz from starting a second run of this
 * job while one is still in progress.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class JobListCompensationJob : AbstractJob
    {
        /// <summary>
        /// Public, static and mutable, so reassigning it changes the run model that every instance
        /// of this job reports.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        public static object _lockObj = new object();

        public override void DoExecute(System.Threading.CancellationToken cancellationToken)
        {
           var printJobListFacade = StaticUtility.Kernel.Get<PrintJobListFacade>();
 
           printJobListFacade.JobListCompensation();
        }

        #region GetLock & GetJobRunModel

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

        #endregion
    }
}
