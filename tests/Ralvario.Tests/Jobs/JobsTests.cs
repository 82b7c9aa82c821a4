/*
 * Exercises the scheduled-job base class and two concrete jobs. ProbeJob drives AbstractJob's
 * Execute to show which deployments allow which run models, how a branch-related job runs once
 * under each branch's RequestContext, and when a firing is skipped. JobListCompensationJob is run
 * against a held order to show when its kitchen job list appears. A real Quartz scheduler whose
 * jobs are built by the kernel shows the active-record job writing its system parameter. Several
 * tests change static state (DeployType, Settings.ClientPrint, BranchContext.BranchDictionary) and
 * restore it in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ninject;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Handler.Scheduler;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Tests.Facade;
using Xunit;
using Dtos = Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Tests.Jobs
{
    public class JobsTests
    {
        /// <summary>The firing a job gets from Quartz; the jobs read only its cancellation token.</summary>
        public class Firing : DispatchProxy
        {
            /// <summary>
            /// Set through the field after the proxy is created, because DispatchProxy.Create takes
            /// no constructor arguments.
            /// </summary>
            private CancellationToken token;
            /// <summary>
            /// DispatchProxy sends every interface member call here. Only the CancellationToken
            /// getter is answered; any other member throws, so a job that reads anything else fails
            /// the test.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_CancellationToken" ? token : throw new NotSupportedException(method.Name);
            public static IJobExecutionContext With(CancellationToken token = default)
            {
                // Create returns a generated type that derives from Firing and implements the
                // interface, so casting through object reaches the private token field.
                var context = Create<IJobExecutionContext, Firing>();
                ((Firing)(object)context).token = token;
                return context;
            }
        }

        /// <summary>Records the context each run sees; the run for branch b2 fails.</summary>
        private class ProbeJob : AbstractJob
        {
            /// <summary>
            /// Public fields let each test switch the run model and the per-branch flag between
            /// firings of one job.
            /// </summary>
            public JobRunModelEnum Model = JobRunModelEnum.LocalFirst;
            public bool PerBranch = true;
            /// <summary>
            /// GetLockObject hands this object to the base class, and the skip test holds it from
            /// another task to look like an earlier run still in progress.
            /// </summary>
            public readonly object Lock = new object();
            public readonly ConcurrentQueue<string> Runs = new ConcurrentQueue<string>();
            public override object GetLockObject() => Lock;
            public override JobRunModelEnum GetJobRunModel() => Model;
            public override string GetRelateProductCode() => "XERO";
            public override bool IsBranchRelated() => PerBranch;
            public override int GetMaxThreads() => 2;
            /// <summary>
            /// Three branches: b1 has a local server (LocalServerNormal), while b2 and b3 are
            /// CloudOnly. The skip test relies on this split when it runs on the cloud.
            /// </summary>
            public override IEnumerable<BranchContext> ListBranchContexts() => new[]
            {
                new BranchContext { MerId = "m1", BranId = "b1", SysDeployModel = SysDeployModelEnum.LocalServerNormal },
                new BranchContext { MerId = "m2", BranId = "b2", SysDeployModel = SysDeployModelEnum.CloudOnly },
                new BranchContext { MerId = "m3", BranId = "b3", SysDeployModel = SysDeployModelEnum.CloudOnly },
            };
            /// <summary>
            /// The record is queued before the throw, so b2's run still appears in Runs even though
            /// it fails.
            /// </summary>
            public override void DoExecute(CancellationToken cancellationToken)
            {
                Runs.Enqueue($"{RequestContext.MerchantId}/{RequestContext.BranchId}/{RequestContext.ProductCode}");
                if (RequestContext.BranchId == "b2") throw new InvalidOperationException("b2 fails");
            }
            /// <summary>
            /// Runs is cleared first, so the returned array covers only this firing. It is sorted
            /// because the branches' runs can finish in any order.
            /// </summary>
            public string[] Fire(CancellationToken token = default)
            {
                Runs.Clear();
                Execute(Firing.With(token)).Wait();
                return Runs.OrderBy(x => x).ToArray();
            }
        }

        /// <summary>As the server's IOCJobFactory: each job is made by the kernel.</summary>
        private class KernelJobFactory : IJobFactory
        {
            /// <summary>
            /// The job type from the job detail is resolved through the kernel, so a job can take
            /// constructor dependencies. ReturnJob has nothing to release.
            /// </summary>
            public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler) => (IJob)StaticUtility.Kernel.Resolve(bundle.JobDetail.JobType, null);
            public void ReturnJob(IJob job) { }
        }

        /// <summary>
        /// Swaps the static deploy type only for the duration of act and puts the saved value back
        /// even if act throws.
        /// </summary>
        private static void WithDeploy(DeployTypeEnum deployType, Action act)
        {
            var saved = QuokkaStaticConfig.DeployType;
            QuokkaStaticConfig.DeployType = deployType;
            try { act(); } finally { QuokkaStaticConfig.DeployType = saved; }
        }

        [Fact]
        public void RunModelsFollowTheDeployment()
        {
            var models = new[] { JobRunModelEnum.OnlyLocal, JobRunModelEnum.LocalFirst, JobRunModelEnum.Both, JobRunModelEnum.Cloud };
            bool[] Allowed(DeployTypeEnum d) { bool[] r = null; WithDeploy(d, () => r = models.Select(JobRunModelRule.AllowDeploy).ToArray()); return r; }
            // A merchant deployment allows every model except Cloud, the cloud allows every model
            // except OnlyLocal, and AllOnline allows only LocalFirst and Both.
            Assert.Equal(new[] { true, true, true, false }, Allowed(DeployTypeEnum.Merchant));
            Assert.Equal(new[] { false, true, true, true }, Allowed(DeployTypeEnum.Cloud));
            Assert.Equal(new[] { false, true, true, false }, Allowed(DeployTypeEnum.AllOnline));
        }

        [Fact]
        public void ABranchJobRunsOnceInEachBranchsContextAndOneFailingBranchStopsNoOther()
        {
            TestDb.Program();
            var job = new ProbeJob();
            // Captured before firing, so the next asserts can show the firing thread's product
            // code was put back.
            var productCode = RequestContext.ProductCode;
            // Each branch ran once with its own merchant and branch ids and the job's XERO product
            // code. b1 and b3 are present although b2 threw.
            Assert.Equal(new[] { "m1/b1/XERO", "m2/b2/XERO", "m3/b3/XERO" }, job.Fire());
            // The thread that fired the job gets its own context back.
            Assert.Equal(("m1", "b1", productCode), (RequestContext.MerchantId, RequestContext.BranchId, RequestContext.ProductCode));
            // The lock is let go after a failed run, so the next firing runs again.
            Assert.Equal(3, job.Fire().Length);

            // A job that is not branch-related runs once, in the merchant and branch the calling
            // thread already has. The context is then set back to m1/b1 for later code.
            job.PerBranch = false;
            RequestContext.SetValue("m7", "b7");
            Assert.Equal(new[] { "m7/b7/XERO" }, job.Fire());
            RequestContext.SetValue("m1", "b1");
        }

        [Fact]
        public void AJobIsSkippedWhereItsRunModelLeavesItOutAndWhileAnEarlierRunHoldsIt()
        {
            TestDb.Program();
            var job = new ProbeJob();
            // On the cloud a local-first job leaves branches with a running local server to that server.
            WithDeploy(DeployTypeEnum.Cloud, () => Assert.Equal(new[] { "m2/b2/XERO", "m3/b3/XERO" }, job.Fire()));
            job.Model = JobRunModelEnum.Cloud;
            // The Cloud model is not allowed under the deploy type the test program leaves in
            // place, so no branch runs.
            Assert.Empty(job.Fire());
            job.Model = JobRunModelEnum.Both;
            WithDeploy(DeployTypeEnum.None, () => Assert.Empty(job.Fire()));

            using var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            // A token that is already cancelled gives no runs at all.
            Assert.Empty(job.Fire(cancelled.Token));

            using var holding = new ManualResetEventSlim();
            using var release = new ManualResetEventSlim();
            // holding.Wait makes sure the other task owns the lock before firing. That firing then
            // returns with no runs instead of waiting; once released, all three branches run
            // again.
            var earlier = Task.Run(() => { lock (job.Lock) { holding.Set(); release.Wait(); } });
            holding.Wait();
            Assert.Empty(job.Fire());
            release.Set();
            earlier.Wait();
            Assert.Equal(3, job.Fire().Length);
        }

        [Fact]
        public void CompensationPrintsTheJobListOfAHeldOrderOnceItsHoldHasPassed()
        {
            var kernel = TestDb.Program();
            FacadeTests.SetUpNetworkPrinter(kernel);
            var settings = QuokkaStaticConfig.Settings;
            bool clientPrint = settings.ClientPrint;
            // ClientPrint is switched on, and the branch list is reduced to b1 alone. Both are
            // restored in the finally block.
            settings.ClientPrint = true;
            var branches = BranchContext.BranchDictionary;
            BranchContext.BranchDictionary = new ConcurrentDictionary<string, BranchContext>();
            BranchContext.AddOrUpdateBranch(new BranchContext { MerId = "m1", BranId = "b1", SysDeployModel = SysDeployModelEnum.LocalServerNormal });
            try
            {
                kernel.Get<MenuCategorySetupFacade>().SaveCategory(new Dtos.MenuCategoryDTO { Code = "MN", Category = "Mains" });
                // Printer port 1 matches the printer with id "1" that the finally block deletes.
                Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new Dtos.MenuItemDTO { ItemCode = "J1", Description1 = "Noodles", Price = 9m, PrinterPort = 1,
                    CategoryList = new List<Dtos.CategorySimpleDTO> { new Dtos.CategorySimpleDTO { Category = "Mains" } } }).Result);
                // The hold lies two seconds ahead, so the first compensation pass runs before it
                // has passed.
                var hold = DateTime.Now.AddSeconds(2);
                var orderNo = kernel.Get<BalanceFacade>().Balance(new BalanceReq { TableNo = "22", Persons = 1, OpName = "Ann", MachineID = "RalvarioPos1",
                    SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS, OrderType = OrderTypeEnum.TableServiceDineIn, PayAfterDinner = true,
                    HoldTime = hold, Amount = 9m, Items = new List<BalanceItem> { new BalanceItem { ItemCode = "J1", Qty = 1, Price = 9m } } }).OrderNo;
                var print = kernel.Get<PrintFacade>();
                List<PrintJobDTO> JobLists() => print.ListJobs(new PrintJobQuery { BusinessNo = orderNo, JobKind = (int)PrintJobKindEnum.PrintJobList, Take = 10 }).ToList();
                var compensation = kernel.Get<JobListCompensationJob>();

                // A held order is not sent to the kitchen until its hold has passed.
                compensation.Execute(Firing.With()).Wait();
                Assert.Empty(JobLists());
                // Sleeps until 200 ms after the hold, so the second pass sees it as passed.
                Thread.Sleep(hold.AddMilliseconds(200) - DateTime.Now);
                compensation.Execute(Firing.With()).Wait();
                var job = Assert.Single(JobLists());

                // Handing the job out is what marks the order's lines as printed, which the next
                // assert checks.
                var resp = print.GetActiveAsyncPrintJob(job.JobId, false);
                Assert.Equal(PrintProcessResultEnum.Success, resp.Result);
                Assert.Contains("Noodles", string.Concat(Assert.Single(Assert.Single(resp.Jobs).Items).Commands.Select(x => x.CmdText)));
                // Once handed out the lines count as printed, so compensation adds no second job list.
                Assert.True(Assert.Single(kernel.Get<IOrderService>().GetOrderByOrderNo(orderNo).OrderItems).PrintFlag);
                compensation.Execute(Firing.With()).Wait();
                Assert.Single(JobLists());
            }
            finally
            {
                BranchContext.BranchDictionary = branches;
                settings.ClientPrint = clientPrint;
                kernel.Get<PrinterDeviceSetupFacade>().Delete("1");
            }
        }

        [Fact]
        public void AScheduledJobRunsThroughQuartzAsTheServerSchedulesIt()
        {
            var kernel = TestDb.Program();
            // As the server's start: the branches come from the stored organisation settings.
            OrgSettingManager.AddOrgSetting("m1", "b1", "token-b1", SysDeployModelEnum.LocalServerNormal);
            OrgSettingManager.InitBranchContexts();
            Assert.Equal("token-b1", BranchContext.GetSystemToken("m1", "b1"));

            // A named scheduler limited to two concurrent threads.
            var factory = new StdSchedulerFactory(new NameValueCollection { ["quartz.scheduler.instanceName"] = "RalvarioTests", ["quartz.threadPool.maxConcurrency"] = "2" });
            var scheduler = factory.GetScheduler().Result;
            scheduler.JobFactory = new KernelJobFactory();
            // As QuartzNETExtension.AddJob does for each TaskOptions of TaskDefinition.
            var key = new JobKey(nameof(QuartzActiveRecordJob), "default");
            scheduler.ScheduleJob(JobBuilder.Create(typeof(QuartzActiveRecordJob)).WithIdentity(key).Build(),
                TriggerBuilder.Create().WithIdentity(key.Name, key.Group).StartNow().WithSimpleSchedule(x => x.WithIntervalInSeconds(60).RepeatForever()).Build()).Wait();
            scheduler.Start().Wait();
            try
            {
                var sys = kernel.Get<ISysParameterService>();
                // Polls for the record every 100 ms, giving up after 100 tries (about 10 seconds).
                for (int i = 0; i < 100 && sys.GetById("QUARTZ_ACTIVE_RECORD") == null; i++)
                    Thread.Sleep(100);
                var record = sys.GetById("QUARTZ_ACTIVE_RECORD");
                Assert.NotNull(record);
                // The stored value parses as a time between 1 second ahead of and 30 seconds
                // behind the current local time.
                Assert.InRange((DateUtils.LocalTime - DateTime.Parse(record.ParamValue)).TotalSeconds, -1, 30);
                Assert.Equal(SysParamTypeEnum.Quartz, record.ParamType);
            }
            finally
            {
                // Shutdown(true) waits for running jobs to finish before the test ends.
                scheduler.Shutdown(true).Wait();
            }
        }
    }
}
