/*
 * Deletes old sync bus table data through ISyncBusDataTableService, passing it a cutoff one week
 * back. The job reports the LocalFirst run mode and a lock object shared by all instances.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Application;

namespace Ralvario.Quokka.Handler.Scheduler.Online
{
    /// <summary>
    /// 清理与云端物理表历史数据
    /// </summary>
    [DisallowConcurrentExecution]
    public class CleanSyncBusDataTableJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
        private static readonly object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            // The cutoff is local midnight. A run at 15:30 passes the start of the day seven days
            // earlier, not 15:30 on that day.
            var clearDate = DateTime.Now.AddDays(-7).Date;
            StaticUtility.Kernel.Get<ISyncBusDataTableService>().ClearData(clearDate);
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
