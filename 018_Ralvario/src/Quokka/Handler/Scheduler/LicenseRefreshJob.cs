/*
 * Quartz job that refreshes licence information and then branch basic information on each run,
 * resolving both facades from the static Ninject kernel. It runs in Both mode and, unlike its
 * sibling jobs, leaves IsBranchRelated to the base class.
 */
using Ninject;
using Quartz;
using System.Threading;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.General;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Handler.Scheduler;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// 刷新许可信息和分店基本信息
    /// </summary>
    [DisallowConcurrentExecution]
    public class LicenseRefreshJob:AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        public static object _lockObj = new object();
        public override void DoExecute(CancellationToken cancellationToken)
        {   
            // Licence info is refreshed first; an exception here skips the branch refresh below.
            StaticUtility.Kernel.Get<LicenseFacade>().RefreshLicenseInfo();
            StaticUtility.Kernel.Get<MerchantFacade>().RefreshBranchBasicInfo(false);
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
