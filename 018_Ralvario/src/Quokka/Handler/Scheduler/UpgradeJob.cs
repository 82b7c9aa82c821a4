/*
 * Quartz job that runs only on the local server and checks for a newer client version of the
 * configured application process. It reads the process name from the static Quokka settings and
 * returns quietly when the settings are absent or the name is blank. Otherwise it calls
 * ClientVersionFacade.LocalServerCheckVersion with that name and false.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.Version;
using Ralvario.Quokka.Handler.Scheduler;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// 有数据库连接池，相对其他有数据交互的Client Scheduler而言，无阻塞风险
    /// </summary>
    [DisallowConcurrentExecution]
    public class UpgradeJob:AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.OnlyLocal;
        public static object _lockObj = new object();
        public override object GetLockObject()
        {
            return _lockObj;
        }
        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        /// <summary>
        /// This is the only job in this group whose IsBranchRelated returns true.
        /// </summary>
        public override bool IsBranchRelated()
        {
            return true;
        }

        public override void DoExecute(CancellationToken cancellationToken)
        {
            //查询最新状态
            var setting = QuokkaStaticConfig.Settings;

            // The null-conditional yields null when Settings is null, and the blank check below
            // then treats that as nothing to do.
            var processName = setting?.GetAppProcessName();
            if (string.IsNullOrWhiteSpace(processName))
                return;
            
            var _clientVersionFacade = StaticUtility.Kernel.Get<ClientVersionFacade>();
            _clientVersionFacade.LocalServerCheckVersion(processName, false);
        }

        public override string GetRelateProductCode()
        {
            return null;
       
        }
    }
}
