/*
 * Quartz job that runs one upgrade-and-start pass on a thread-pool task, logging errors instead of
 * throwing so the task completes normally.
 */
using System;
using System.Threading.Tasks;
using Quartz;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Platform.Config;

namespace Ralvario.Infrastructure.Platform.Service
{
    public class MonitorInstallerJob: IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            return Task.Run(() =>
            {
                Monitor();
            });
        }


        /// <summary>
        /// Public, so a pass can also be run synchronously without the scheduler.
        /// </summary>
        public void Monitor()
        {
            try
            {
                LogHelper.Info("MonitorInstallerJob excute");

                UpgradeFileController.UpgradeFileAndStartApps();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

    }
}
