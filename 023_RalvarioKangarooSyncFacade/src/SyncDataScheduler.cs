/*
 * Builds and starts one Quartz scheduler and registers seven cron-driven jobs on it: business
 * sync, normal base data sync, log cleanup, database script backup, script upload, upgrade check
 * and an activity record. The scheduler is started before any job is added, so each trigger is
 * live as soon as its ScheduleJob call returns. All jobs and triggers share the group "group2", so
 * job names, and trigger names, must each stay distinct within it, or Quartz rejects the
 * duplicate.
 */
using Quartz;
using Quartz.Impl;
using System.Threading.Tasks;
using Ralvario.Kangaroo.Sync.Common.Config;

namespace Ralvario.Kangaroo.Sync.Facade
{
    public class SyncDataScheduler
    {
        /// <summary>
        /// Null until Start has obtained it from the factory; Shutdown checks for that.
        /// </summary>
        private IScheduler scheduler;

        public virtual async Task Start()
        {
            var collection = new System.Collections.Specialized.NameValueCollection();
            // At 00:00 all seven cron expressions match. Thirty pool threads let every job start
            // then without waiting for a free thread.
            collection.Add("quartz.threadPool.ThreadCount", "30");
            var factory = new StdSchedulerFactory(collection);
            scheduler = await factory.GetScheduler();

            await scheduler.Start();
            var ralvarioPJob = JobBuilder.Create<SyncBusinessDataJob>()
                .WithIdentity("ziipJob", "group2")
                .UsingJobData("jobSays", "Hello World!")
                .Build();

            // Fires at second 0 of every fifth minute, for example 10:00, 10:05 and 10:10.
            var ralvarioPTrigger = TriggerBuilder.Create()
                .WithIdentity("ziiptrigger", "group2")
                .StartNow()
                .WithCronSchedule("0 0/5 * * * ?")// 每5分钟执行一次
                .Build();

            await scheduler.ScheduleJob(ralvarioPJob, ralvarioPTrigger);

            #region 普通同步数据的作业
            // With DisallowConcurrentExecution on the job, a run that lasts longer than a minute
            // makes the next fire wait rather than overlap it.
            var ralvarioNormalJob = JobBuilder.Create<SyncNormalBaseDataJob>()
                  .WithIdentity("ziipNormalJob", "group2")
                  .UsingJobData("jobNormalSays", "ziipNormalJob")
                  .Build();

            var ralvarioNormalTrigger = TriggerBuilder.Create()
                .WithIdentity("ralvarioNormalptrigger", "group2")
                .StartNow()
                .WithCronSchedule("0 0/1 * * * ?")// 每1分钟执行一次
                .Build();

            await scheduler.ScheduleJob(ralvarioNormalJob, ralvarioNormalTrigger);

            #endregion

            var clearLogDataJob = JobBuilder.Create<ClearLogDataJob>()
             .WithIdentity("logCleanJob", "group2")
             .UsingJobData("logCleanJobSays", "logCleanJob")
             .Build();

            // Fires at 00:00, 08:00 and 16:00 each day.
            var clearLogDataTrigger = TriggerBuilder.Create()
                .WithIdentity("logCleantrigger", "group2")
                .StartNow()
                 .WithCronSchedule("0 0 0/8 * * ?")//每八个小时清除一次
                .Build();

            await scheduler.ScheduleJob(clearLogDataJob, clearLogDataTrigger);

            //备份数据库脚本
            var backUpScriptJob = JobBuilder.Create<BackUpDBScriptJob>()
                .WithIdentity("BackUpDBScriptJob", "group2")
                .UsingJobData("BackUpDBScriptJobSays", "BackUpDBScriptJob")
                .Build();

            var backUpScriptJobTrigger = TriggerBuilder.Create()
                .WithIdentity("backUpScriptJob", "group2")
                .StartNow()
                .WithCronSchedule("0 0 0,12 * * ?") //每天0点0分 和12点0分执行
                .Build();

            await scheduler.ScheduleJob(backUpScriptJob, backUpScriptJobTrigger);

            // 上传数据脚本
            var uploadScriptToS3Job = JobBuilder.Create<UploadScriptToS3Job>()
                .WithIdentity("uploadScriptToS3Job", "group2")
                .Build();

            // Fires on every even hour, 00:00, 02:00 and so on up to 22:00.
            var uploadScriptToS3Trigger = TriggerBuilder.Create()
                .WithIdentity("uploadScriptToS3Job", "group2")
                .StartNow()
                .WithCronSchedule("0 0 0/2 * * ?")//每两小时执行一次
                .Build();

            await scheduler.ScheduleJob(uploadScriptToS3Job, uploadScriptToS3Trigger);

            #region Upgrade
            var upgradeJob = JobBuilder.Create<UpgradeJob>()
                  .WithIdentity("UpgradeJob", "group2")
                  .UsingJobData("jobSays", "Upgrade Job")
                  .Build();
            // Counts minutes within the hour: 0, 8, 16 and so on up to 56, then restarts at minute
            // 0 of the next hour, so the last gap of each hour is four minutes, not eight.
            var corn = "0 0/8 * * * ?";
            var upgradeTrigger = TriggerBuilder.Create()
               .WithIdentity("upgradeTrigger", "group2")
               .StartNow()
               .WithCronSchedule(corn)
               .Build();

            await scheduler.ScheduleJob(upgradeJob, upgradeTrigger);
            #endregion

            #region quartz active Record

            var quartzActiveRecordJob = JobBuilder.Create<Ralvario.Kangaroo.sync.Facade.core.Job.QuartzActiveRecordJob>()
                  .WithIdentity("quartzActiveRecordJob", "group2")
                  .UsingJobData("jobSays", "Quartz Active Record Job")
                  .Build();

            var quartzActiveRecordTriggerCorn = "0 0/5 * * * ?";
            var quartzActiveRecordTrigger = TriggerBuilder.Create()
               .WithIdentity("quartzActiveRecordTrigger", "group2")
               .StartNow()
               .WithCronSchedule(quartzActiveRecordTriggerCorn)
               .Build();

            await scheduler.ScheduleJob(quartzActiveRecordJob, quartzActiveRecordTrigger);
            #endregion
        }

        /// <summary>
        /// Does nothing if Start has not yet assigned the scheduler.
        /// </summary>
        public void Shutdown()
        {
            if (scheduler != null)
            {
                scheduler.Shutdown();
            }
        }
    }
}
