/*
 * Quartz job whose DoExecute resolves AccountSalesFacade from the Ninject kernel on every run and
 * calls its sendAllStatement. The DisallowConcurrentExecution attribute stops Quartz from
 * overlapping runs of this job. Its run model and lock object come from static fields shared by
 * every instance.
 */
using System.Threading;
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler.Scheduler;

[DisallowConcurrentExecution]
public class AccountSalesEmailSendJob : AbstractJob
{
    /// <summary>
    /// Public, static and mutable, so reassigning it changes what GetJobRunModel returns for every
    /// instance.
    /// </summary>
    public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
    public static object _lockObj = new object();

    public override void DoExecute(CancellationToken cancellationToken)
    {
        var fac = StaticUtility.Kernel.Get<AccountSalesFacade>();
       fac.sendAllStatement();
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
