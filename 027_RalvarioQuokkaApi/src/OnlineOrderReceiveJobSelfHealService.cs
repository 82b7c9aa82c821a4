/*
 * Keeps the scheduled online-order receive job from staying stuck. A background loop checks the
 * job's heartbeat every 30 seconds and treats it as stuck once a run has lasted 180 seconds or
 * more, optionally only after two checks in a row. It first sends a Quartz interrupt, waits 5
 * seconds and checks the heartbeat again. If the job is still stuck, it deletes the job, re-adds
 * it from the task definitions and triggers it. The unhealthy-check counter and the last heal time
 * are fields shared across loop iterations, and a single loop runs the checks one after another.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Quartz;
using Quartz.Spi;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.SimpleTask.Extensions;
using Ralvario.Quokka.SimpleTask.Models;

namespace Ralvario.Quokka.Api
{
    /// <summary>
    /// 线上订单拉取 Job 卡死自愈（主服务 QuokkaApi 内嵌）。
    /// 仅在 Interrupt 过久仍未恢复时对该 Job 做 DeleteJob + AddJob（不触碰 SyncJob）。
    /// </summary>
    public class OnlineOrderReceiveJobSelfHealService : BackgroundService
    {
        private const string JobName = "OnlineOrderReceiveJob";
        private const string GroupName = "onlineOrder";

        /// <summary>
        /// With the consecutive check on, a run reaching 180s is acted on at the first or second
        /// tick after that, so roughly 180–240s into the run.
        /// </summary>
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Measured from _lastHealAt using local DateTime.Now.
        /// </summary>
        private static readonly TimeSpan Cooldown = TimeSpan.FromSeconds(90);

        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IJobFactory _jobFactory;

        /// <summary>
        /// Null until the first heal, so the cooldown check is skipped before that.
        /// </summary>
        private DateTime? _lastHealAt;
        private int _consecutiveUnhealthyChecks;

        public OnlineOrderReceiveJobSelfHealService(ISchedulerFactory schedulerFactory, IJobFactory jobFactory)
        {
            _schedulerFactory = schedulerFactory;
            _jobFactory = jobFactory;
        }

        /// <summary>
        /// On stop, Task.Delay throws OperationCanceledException and the filtered catch ends the
        /// loop. Any other exception is logged and the next check runs 30s later.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(CheckInterval, stoppingToken);
                    await CheckAndHealAsync(stoppingToken);
                }
                catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception e)
                {
                    LogHelper.Error("OnlineOrderReceiveJobSelfHealService loop error", e);
                }
            }
        }

        private async Task CheckAndHealAsync(CancellationToken stoppingToken)
        {
            // Disabling resets the counter, so re-enabling needs a fresh confirmation. An
            // uninitialized config only returns and keeps the counter.
            if (QuokkaStaticConfig.Settings == null
                || !QuokkaStaticConfig.Settings.EnableOnlineOrderReceiveJobSelfHeal
                || !QuokkaStaticConfig.Settings.EnableScheduler)
            {
                _consecutiveUnhealthyChecks = 0;
                return;
            }

            if (!QuokkaStaticConfig.ConfigIsInitialized())
            {
                return;
            }

            // Example: a heal at 10:00:00 skips the checks at 10:00:30 and 10:01:00. At 10:01:30
            // the gap is 90s, which is not less than 90, so checking resumes.
            if (_lastHealAt.HasValue && DateTime.Now - _lastHealAt.Value < Cooldown)
            {
                return;
            }

            var snapshot = JobHeartbeatRegistry.GetOrEmpty(JobName);
            // A job that is not executing counts as healthy however long ago it last ran.
            var unhealthy = snapshot.Executing && snapshot.ExecutingSeconds >= 180;
            if (!unhealthy)
            {
                _consecutiveUnhealthyChecks = 0;
                return;
            }

            _consecutiveUnhealthyChecks++;
            var requireConsecutive = QuokkaStaticConfig.Settings.OnlineOrderReceiveJobSelfHealRequireConsecutive;
            // With confirmation required, the first unhealthy check raises the counter to 1 and
            // returns. The next check, 30s later, reaches 2 and acts.
            if (requireConsecutive && _consecutiveUnhealthyChecks < 2)
            {
                LogHelper.Info($"OnlineOrderReceiveJobSelfHeal: unhealthy once ({snapshot.ExecutingSeconds}s), wait consecutive confirm");
                return;
            }

            LogHelper.Info($"[OnlineOrderReceiveJobSelfHeal] TRIGGER stuck executingSeconds={snapshot.ExecutingSeconds}, issuing Interrupt");

            var scheduler = await _schedulerFactory.GetScheduler();
            var jobKey = new JobKey(JobName, GroupName);

            // Interrupt errors are logged but not rethrown, so the recheck and a possible rebuild
            // still happen.
            try
            {
                if (await scheduler.CheckExists(jobKey))
                {
                    await scheduler.Interrupt(jobKey);
                    LogHelper.Info("[OnlineOrderReceiveJobSelfHeal] Interrupt issued OK");
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("[OnlineOrderReceiveJobSelfHeal] Interrupt failed", e);
            }

            // Cancelling here throws to ExecuteAsync, which ends the loop without rebuilding.
            await Task.Delay(TimeSpan.FromSeconds(5), stoppingToken);

            var recovered = JobHeartbeatRegistry.GetOrEmpty(JobName);
            // Counts as recovered if the run finished or a new run has been going for under 180s.
            if (!recovered.Executing || recovered.ExecutingSeconds < 180)
            {
                LogHelper.Info($"[OnlineOrderReceiveJobSelfHeal] RECOVERED after Interrupt (executing={recovered.Executing}, seconds={recovered.ExecutingSeconds})");
                _lastHealAt = DateTime.Now;
                _consecutiveUnhealthyChecks = 0;
                return;
            }

            LogHelper.Info("[OnlineOrderReceiveJobSelfHeal] still stuck after Interrupt, rebuild single job");
            await RebuildJobAsync(scheduler);
            // Set even when the rebuild failed, because RebuildJobAsync logs its errors instead of
            // throwing, so the cooldown still applies.
            _lastHealAt = DateTime.Now;
            _consecutiveUnhealthyChecks = 0;
        }

        private async Task RebuildJobAsync(IScheduler scheduler)
        {
            var jobKey = new JobKey(JobName, GroupName);

            try
            {
                if (await scheduler.CheckExists(jobKey))
                {
                    await scheduler.DeleteJob(jobKey);
                    LogHelper.Info("OnlineOrderReceiveJobSelfHeal: DeleteJob done");
                }

                // Clears the old executing state so the next check does not see the removed run as
                // still stuck.
                JobHeartbeatRegistry.MarkFinish(JobName);

                // Looks up the definition by name and group, ignoring case.
                var options = new TaskDefinition().InitTaskDefinitions()
                    .FirstOrDefault(x => string.Equals(x.taskName, JobName, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(x.groupName, GroupName, StringComparison.OrdinalIgnoreCase));

                if (options == null)
                {
                    LogHelper.Info("OnlineOrderReceiveJobSelfHeal: TaskOptions not found, skip AddJob");
                    return;
                }

                var result = await options.AddJob(_schedulerFactory, true, _jobFactory);
                LogHelper.Info($"OnlineOrderReceiveJobSelfHeal: AddJob result={result}");

                // Runs the re-added job right away instead of waiting for its next scheduled fire.
                if (await scheduler.CheckExists(jobKey))
                {
                    await scheduler.TriggerJob(jobKey);
                    LogHelper.Info("OnlineOrderReceiveJobSelfHeal: TriggerJob issued");
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("OnlineOrderReceiveJobSelfHeal: RebuildJob failed", e);
            }
        }
    }
}
