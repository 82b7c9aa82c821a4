/*
 * Background service that checks whether Quartz jobs have stopped recording activity and restarts
 * them when they have. ExecuteAsync starts a loop on a separate task and returns at once. The loop
 * waits delayTimes minutes, then calls DoWork, until StopAsync cancels the private token source.
 * DoWork reads the QUARTZ_ACTIVE_RECORD parameter as a time and shuts down and restarts the
 * scheduler tasks when that time is more than 30 minutes old.
 */
using Microsoft.Extensions.Hosting;
using Ninject;
using Quartz;
using Quartz.Spi;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.SimpleTask.Extensions;

namespace Ralvario.Quokka.Api
{
    /// <summary>
    /// 定时服务监控
    /// </summary>
    public class QuartzStateMonitoryService : BackgroundService
    {
        private readonly ISchedulerFactory _schedulerFactory; //计划者实例
        private readonly IJobFactory _jobFactory; //jobFactory实例
        private ISysParameterService sysParameterService;
        /// <summary>
        /// Cancelled by StopAsync; the loop watches this source and not ExecuteAsync's
        /// stoppingToken.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        public QuartzStateMonitoryService(ISchedulerFactory schedulerFactory, IJobFactory jobFactory)
        {
            _schedulerFactory = schedulerFactory;
            _jobFactory = jobFactory;
        }

        private int delayTimes = 8;  //每次等待8分钟
        Action<object> action;
        protected void Init()
        {
            // The delay does not take the token, so a stop is seen only after the current wait
            // ends.
            action = async e =>
            {
                while (!cancellationTokenSource.IsCancellationRequested)
                {
                    await Task.Delay(TimeSpan.FromMinutes(delayTimes));
                    if (cancellationTokenSource.IsCancellationRequested)
                        break;
                    DoWork(e);
                }
            };
        }
        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            Init();
            // The lambda is async, so StartNew's task completes at the first await and the loop
            // runs on detached; ExecuteAsync returns without blocking host startup.
            Task.Factory.StartNew(action, cancellationTokenSource.Token);
            return Task.CompletedTask;
        }
        public override Task StopAsync(CancellationToken cancellationToken)
        {
            cancellationTokenSource.Cancel();
            return base.StopAsync(cancellationToken);
        }

        private void DoWork(object state)
        {
            try
            {
                if (string.IsNullOrEmpty(QuokkaStaticConfig.MerchantId))
                    return;
                // Skips the check when the scheduler is disabled, or when the deployment is not
                // Merchant and the ASP.NET Core module is not loaded.
                if (QuokkaStaticConfig.Settings.EnableScheduler == false ||
                    (QuokkaStaticConfig.DeployType != Ralvario.Infrastructure.Common.Config.DeployTypeEnum.Merchant &&
                    !EnvironmentUtils.IsAspNetCoreModuleLoaded()))
                    return;

                sysParameterService = StaticUtility.Kernel.Get<ISysParameterService>();

                RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);

                var task = sysParameterService.GetById("QUARTZ_ACTIVE_RECORD");

                // Example: a last record of 10:00 triggers a restart at 10:31 but not at 10:25; a
                // missing parameter or a value that cannot be parsed never does.
                if (task != null && DateTime.TryParse(task.ParamValue, out DateTime lastRecord) && DateUtils.LocalTime > lastRecord.AddMinutes(30))
                {
                    LogHelper.Info("QuartzStateMonitoryService 启动重启job");

                    _schedulerFactory.TaskShutdown();

                    _schedulerFactory.TaskStart(_jobFactory, new TaskDefinition().InitTaskDefinitions());

                    LogHelper.Info("QuartzStateMonitoryService 重启job完成");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the loop checks again after the next delay.
                LogHelper.Error("DoWork error", ex);
            }
        }
    }


}
