/*
 * Drives the sync tool's facades and jobs against a KangarooServer stub process on a free port.
 * Each test starts the stub, swaps StaticUtility.Kernel for the tool's own kernel through Tool,
 * and points the tool's static settings at the stub's URL. In finally it disposes the stub and
 * restores the program kernel, so later tests resolve against the program again. The tool kernel
 * is built once and kept in a static field across tests.
 */
using System;
using System.Net.Http;
using Dapper;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Kangaroo.Sync.Repository;
using Xunit;

namespace Ralvario.Tests.Sync
{
    /// <summary>
    /// The sync tool's calls on 023's facades, against the Kangaroo server stand-in (stubs/KangarooServer)
    /// started on a free port and pointed at through the settings the tool sets.
    /// </summary>
    public class SyncToolTests
    {
        /// <summary>
        /// Built on the first Tool call and reused after that; null until then.
        /// </summary>
        private static IKernel toolKernel;

        /// <summary>
        /// The tool's own kernel (023's bindings alone, as its start makes it) on the program's upgraded
        /// database; it stands in StaticUtility.Kernel, where the jobs resolve, until the program's is put back.
        /// </summary>
        private static IKernel Tool(out IKernel program)
        {
            program = TestDb.Program();
            if (toolKernel == null)
            {
                // Cleared first so the kernel made here holds the tool's bindings alone and is not
                // joined to the program's.
                StaticUtility.Kernel = null;
                toolKernel = Ralvario.Kangaroo.Sync.Facade.Kernel.InjectUtility.CreateKernel();
            }
            // Jobs created with new resolve through this static, so it must hold the tool kernel
            // before they run.
            return StaticUtility.Kernel = (StandardKernel)toolKernel;
        }

        internal static StandIn Cloud(out string url, params string[] args)
        {
            // The probe is the same syncLog query the first test reads back, so the stub counts as
            // ready once that query answers.
            var cloud = new StandIn("KangarooServer", "/api/vr/sync/syncLog?merchantId=m1&branchId=b1", args);
            url = cloud.Url;
            return cloud;
        }

        private static long PId(string sql)
        {
            using var cn = StaticConfig.GetDbConnection();
            return cn.ExecuteScalar<long>(sql);
        }

        [Fact]
        public void SyncNowSendsTheChangedRowsOfBaseAndBusinessTablesAndMarksTheirLogsSynced()
        {
            using var server = Cloud(out string url);
            var kernel = Tool(out var program);
            try
            {
                // As "Initialize sync": the sync tables, every table registered, two of them given their trigger.
                var init = kernel.Get<SyncInitFacade>();
                init.InitialSyncDb();
                init.InitialSyncTable();
                init.CreateTriggerAndPId("Category");
                init.CreateTriggerAndPId("Attendance");
                TestDb.Exec("INSERT INTO Category(Code,Category,Enable) VALUES('SYNC1','Drinks',1),('SYNC2','Desserts',1)");
                TestDb.Exec("UPDATE Category SET Category='Cold drinks' WHERE Code='SYNC1'");
                // Both PIds are read before SYNC2 is deleted, because its row is gone afterwards;
                // the test then expects the stub to hold no entry under that PId.
                long kept = PId("SELECT PId FROM Category WHERE Code='SYNC1'"), dropped = PId("SELECT PId FROM Category WHERE Code='SYNC2'");
                TestDb.Exec("DELETE FROM Category WHERE Code='SYNC2'");
                TestDb.Exec("INSERT INTO Attendance(StaffName,StaffCode) VALUES('Ann','S1')");
                long staff = PId("SELECT PId FROM Attendance WHERE StaffCode='S1'");

                // What DesktopManager sets from the tool's settings and profile.
                StaticConfig.Settings.MonitorUrl = url;
                StaticConfig.Settings.SystemCode = "code";
                StaticConfig.Settings.SystemKey = "key";
                KangarooConfig.MerchantId = "m1";
                KangarooConfig.BranchId = "b1";
                // Read from the database rather than set, so this also checks that the init steps
                // above took effect.
                KangarooConfig.Is_Initialized = kernel.Get<SyncInitialDataRepository>().CheckIsInitialized();
                Assert.True(KangarooConfig.Is_Initialized);

                // "Sync now": one pass of each sync job.
                var before = DateTime.Now.AddSeconds(-1);
                new SyncNormalBaseDataJob().DoExecute(null);
                new SyncBusinessDataJob().DoExecute(null);

                using var http = new HttpClient();
                var held = JObject.Parse(http.GetStringAsync(url + "/api/vr/sync/syncLog?merchantId=m1&branchId=b1").Result)["data"];
                Assert.Equal("Cold drinks", (string)held["Category"][kept.ToString()]["Category"]);
                Assert.Null(held["Category"][dropped.ToString()]);
                Assert.Equal("Ann", (string)held["Attendance"][staff.ToString()]["StaffName"]);
                Assert.Equal(0, PId("SELECT COUNT(1) FROM SyncTableLog WHERE SyncStatus=0 AND TableName IN ('Category','Attendance')"));
                // Five log rows: two inserts, one update and one delete on Category, plus one
                // insert on Attendance, each now marked synced.
                Assert.Equal(5, PId("SELECT COUNT(1) FROM SyncTableLog WHERE SyncStatus=1 AND TableName IN ('Category','Attendance')"));
                Assert.True(KangarooConfig.Latest_Sync_time >= before);
            }
            finally
            {
                server.Dispose();
                // Puts back the program kernel even when an assert fails, so other tests do not
                // resolve against the tool's bindings.
                StaticUtility.Kernel = (StandardKernel)program;
            }
        }

        [Fact]
        public void VersionCheckAsksTheWombatServerAndCarriesItsUpgradeOffer()
        {
            using var server = Cloud(out string url, "--ClientVersions:Ralvario.Sync:VersionValue=5",
                "--ClientVersions:Ralvario.Sync:VersionName=1.5", "--ClientVersions:Ralvario.Sync:UpgradeUrl=http://127.0.0.1/sync-1.5.zip");
            var kernel = Tool(out var program);
            try
            {
                StaticConfig.Settings.SystemCode = "code";
                KangarooConfig.WombatUrl = url;
                // The client reports version 3 while the stub offers 5, so an upgrade is expected,
                // carrying the name and URL given on the stub's command line.
                var offer = kernel.Get<ClientVersionFacade>().CheckVersion("Ralvario.Sync", 3);
                Assert.True(offer.UpgradeFlag);
                Assert.Equal(5, offer.VersionValue);
                Assert.Equal("1.5", offer.VersionName);
                Assert.Equal("http://127.0.0.1/sync-1.5.zip", offer.UpgradeUrl);
            }
            finally
            {
                server.Dispose();
                StaticUtility.Kernel = (StandardKernel)program;
            }
        }
    }
}
