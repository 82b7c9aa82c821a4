/*
 * Connects the application's Quartz scheduler to the TaskOptions list. UseQuartz stores the root
 * path and service provider, registers one job per task through AddJob, starts the scheduler, and
 * ties its shutdown to QuokkaStaticConfig.QuartzProcessTokenSource. AddJob turns a TaskOptions
 * into a job and a repeat-forever trigger that share the task's name and group. It can also be
 * called later with replace true to reschedule a task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using Quartz.Spi;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.SimpleTask.Models;

namespace Ralvario.Quokka.SimpleTask.Extensions
{
    /// <summary>
    /// Starts, stops and fills the Quartz scheduler of the ISchedulerFactory with TaskOptions.
    /// </summary>
    public static class QuartzNETExtension
    {
        /// <summary>
        /// Starts the tasks with the factories of the services; cancelling
        /// QuokkaStaticConfig.QuartzProcessTokenSource shuts the scheduler down.
        /// </summary>
        public static IApplicationBuilder UseQuartz(this IApplicationBuilder app, string rootPath, IEnumerable<TaskOptions> tasks)
        {
            // These static fields are set before TaskStart, so they hold values before any job can
            // fire.
            SimpleServiceProvider.rootPath = rootPath;
            SimpleServiceProvider.serviceProvider = app.ApplicationServices;
            var schedulerFactory = app.ApplicationServices.GetRequiredService<ISchedulerFactory>();
            schedulerFactory.TaskStart(app.ApplicationServices.GetRequiredService<IJobFactory>(), tasks);
            // A new token source is created on each call. Cancelling it runs TaskShutdown on the
            // cancelling thread.
            QuokkaStaticConfig.QuartzProcessTokenSource = new CancellationTokenSource();
            QuokkaStaticConfig.QuartzProcessTokenSource.Token.Register(() => schedulerFactory.TaskShutdown());
            return app;
        }

        public static void TaskStart(this ISchedulerFactory schedulerFactory, IJobFactory jobFactory, IEnumerable<TaskOptions> tasks)
        {
            foreach (var task in tasks)
            {
                // Each async call is blocked on synchronously. With replace false, a task whose
                // key already exists is kept, and the false result is ignored.
                task.AddJob(schedulerFactory, false, jobFactory).GetAwaiter().GetResult();
            }
            // The scheduler starts only after every job is added, and StartNow triggers first fire
            // at that point.
            schedulerFactory.GetScheduler().GetAwaiter().GetResult().Start().GetAwaiter().GetResult();
        }

        public static void TaskShutdown(this ISchedulerFactory schedulerFactory)
        {
            schedulerFactory.GetScheduler().GetAwaiter().GetResult().Shutdown().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Schedules the task; an existing job of the same key is replaced only when replace is
        /// true. False when the job is there already and is kept.
        /// </summary>
        public static async Task<bool> AddJob(this TaskOptions task, ISchedulerFactory schedulerFactory, bool replace, IJobFactory jobFactory = null)
        {
            var scheduler = await schedulerFactory.GetScheduler();
            // With no factory given, the scheduler's current JobFactory stays as it is.
            if (jobFactory != null)
                scheduler.JobFactory = jobFactory;
            // The trigger gets the same name and group, but trigger keys are separate from job
            // keys, so the two don't clash.
            var jobKey = new JobKey(task.taskName, task.groupName);
            if (await scheduler.CheckExists(jobKey))
            {
                if (!replace)
                    return false;
                // DeleteJob also removes the job's triggers, so the new trigger can reuse its
                // identity.
                await scheduler.DeleteJob(jobKey);
            }
            var job = JobBuilder.Create(task.jobType).WithIdentity(jobKey).Build();
            // With intervalSeconds 60, the job fires at once, then every 60 seconds with no end.
            var trigger = TriggerBuilder.Create().WithIdentity(task.taskName, task.groupName).StartNow()
                .WithSimpleSchedule(x => x.WithIntervalInSeconds(task.intervalSeconds).RepeatForever()).Build();
            await scheduler.ScheduleJob(job, trigger);
            LogHelper.Info($"job {task.groupName}.{task.taskName} every {task.intervalSeconds}s");
            return true;
        }
    }
}
