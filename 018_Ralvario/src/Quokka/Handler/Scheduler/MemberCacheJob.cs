/*
 * Quartz job that resolves KitchenScreenFacade from the Ninject kernel on every run and calls its
 * MemberCache method. DisallowConcurrentExecution stops overlapping runs, and the run model and
 * lock object are static fields shared by every instance.
 */
using System.Threading;
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler;

[DisallowConcurrentExecution]
public class MemberCacheJob : AbstractJob
{
    public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
    public static object _lockObj = new object();

    public override void DoExecute(CancellationToken cancellationToken)
    {
        var fac = StaticUtility.Kernel.Get<KitchenScreenFacade>();
        fac.MemberCache();
    }

    public override JobRunModelEnum GetJobRunModel()
    {
        return JobRunModel;
    }

    public override object GetLockObject()
    {
        return _lockObj;
    }


    public override string GetRelateProductCode()
    {
        return null;
    }
}
