/*
 * Quartz job whose every run makes one call to OrgSettingManager.SyncAllRelateBranchInfo and takes
 * no input of its own. It runs in Both mode, is not branch-related and has no related product
 * code.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Handler.Scheduler;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// 同步所有相关分店信息
    /// </summary>
    [DisallowConcurrentExecution]
    public class SyncBranchInfoJob:AbstractJob
    {
        /// <summary>
        /// Static and public, so changing it changes the run model for every instance at once.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        public static object _lockObj = new object();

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

        public override void DoExecute(CancellationToken cancellationToken)
        {
            OrgSettingManager.SyncAllRelateBranchInfo();
        }

        public override string GetRelateProductCode()
        {
            return null;
           
        }
    }
}
