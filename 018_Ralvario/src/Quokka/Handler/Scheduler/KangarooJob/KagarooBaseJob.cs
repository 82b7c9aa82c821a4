/*
 * Base class for Quartz jobs that runs each subclass's DoExecute inside a config-lock check and
 * error logging.
 */
using Quartz;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Facade.General;

namespace Ralvario.Quokka.Handler.Scheduler.KangarooJob
{
    /// <summary>
    /// 进销存交互基类任务
    /// </summary>
    public abstract class KagarooBaseJob : IJob
    {
        protected KagarooBaseJob()
        {
        }
        private static string LOGGER_NAME = "logjob";
        public Task Execute(IJobExecutionContext context)
        {
            try
            {
                // While the sync-config lock named here is held, the run is skipped and logged
                // rather than waiting for the lock.
                if (SimpleSyncLocker.isInLock("Config_In_Updating"))
                {
                    LogHelper.CustomInfo(LOGGER_NAME, GetType().Name + " find sync config lock, skip");
                    return Task.CompletedTask;
                }
                DoExecute(context);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so Quartz always sees a completed task.
                LogHelper.Error($"{GetType().Name} Job run error:", ex);
            }
            return Task.CompletedTask;
        }


        public abstract void DoExecute(IJobExecutionContext context);
    }
}
