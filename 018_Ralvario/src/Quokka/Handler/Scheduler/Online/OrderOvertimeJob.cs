/*
 * Each scheduled run gets OCFacade and calls OvertimeOrderTodo. The overrides report LocalFirst, a
 * class-wide lock and the ralvario-oc product code.
 */
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.OCConfig;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// Quartz will not start this job again until the current execution has returned.
    /// </summary>
    [DisallowConcurrentExecution]
    public class OrderOvertimeJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            StaticUtility.Kernel.Get<OCFacade>().OvertimeOrderTodo();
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
            return "ralvario-oc";
        }
    }
}
