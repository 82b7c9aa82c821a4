using Ninject;
using Quartz;
using Quartz.Spi;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.SimpleTask.Utility
{
    /// <summary>
    /// Makes each job from the server's container, so the jobs get their services injected.
    /// </summary>
    public class IOCJobFactory : IJobFactory
    {
        public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
        {
            return (IJob)StaticUtility.Kernel.Resolve(bundle.JobDetail.JobType, null);
        }

        public void ReturnJob(IJob job)
        {
            (job as System.IDisposable)?.Dispose();
        }
    }
}
