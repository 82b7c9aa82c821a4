/*
 * Creates a Quartz scheduler and schedules MonitorInstallerJob on a cron trigger; Shutdown stops
 * it and does nothing unless Start ran first.
 */
using Quartz;
using Quartz.Impl;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Platform.Service
{
    public class MonitorInstallerScheduler
    {
        IScheduler scheduler;
        public virtual void Start()
        {
            StdSchedulerFactory factory = new StdSchedulerFactory();
            // Result blocks the caller until the factory returns the scheduler.
            scheduler = factory.GetScheduler().Result;
            scheduler.Start();

            LogHelper.Info("MonitorInstallerScheduler start");

            IJobDetail job = JobBuilder.Create<MonitorInstallerJob>()
                .WithIdentity("Installer", "group2")
                .UsingJobData("jobSays", "MonitorInstaller Job")
                .Build();
            // Quartz cron starts with a seconds field, so "0 0/30 * * * ?" fires at second 0 of
            // minutes 0 and 30 of every hour.
            var cronText = string.Format("0 0/{0} * * * ?", 30);
            ITrigger trigger = TriggerBuilder.Create()
                .WithIdentity("ziipinstallertrigger", "group2")
                .StartNow()
                .WithCronSchedule(cronText)
                .Build();

            scheduler.ScheduleJob(job, trigger);
        }

        public void Shutdown()
        {
            if (scheduler != null)
            {
                scheduler.Shutdown();
            }
        }
    }
}
