/*
 * Quartz job, kept from overlapping runs by DisallowConcurrentExecution, that resolves
 * MenuSyncDealFacade from the Ninject kernel on every run and calls downloadMenusPictures. Its run
 * model and lock object are static fields shared by all instances.
 */
using System.Threading;
using Ninject;
using Quartz;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.MenuSync;

namespace Ralvario.Quokka.Handler.Scheduler;

[DisallowConcurrentExecution]
public class CloudMenuPictureDownloadJob : AbstractJob
{
    public static JobRunModelEnum JobRunModel = JobRunModelEnum.LocalFirst;
    public static object _lockObj = new object();

    public override void DoExecute(CancellationToken cancellationToken)
    {
        var fac = StaticUtility.Kernel.Get<MenuSyncDealFacade>();
        fac.downloadMenusPictures();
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
