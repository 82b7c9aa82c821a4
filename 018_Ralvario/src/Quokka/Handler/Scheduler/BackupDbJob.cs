/*
 * Quartz job that backs up the SQLite file quokka.db through FileHandler, but only when
 * QuokkaStaticConfig reports a Linux platform. On any other platform each run returns at once
 * without touching the database. It reports no branch relation and no related product code, and
 * its run model and lock object are static fields shared by all instances.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Handler.Scheduler
{
    [DisallowConcurrentExecution]
    public class BackupDbJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        public static object _lockObj = new object();

        public override void DoExecute(CancellationToken cancellationToken)
        {
            if (!QuokkaStaticConfig.IsLinuxPlatform())
            {
                return;
            }

            FileHandler fileHandler = StaticUtility.Kernel.Get<FileHandler>();

            fileHandler.backupSqliteDb("quokka.db");
        }


        public override object GetLockObject()
        {
            return _lockObj;
        }

        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        public override bool IsBranchRelated()
        {
            return false;
        }

        public override string GetRelateProductCode()
        {
            return null;
        }
    }
}
