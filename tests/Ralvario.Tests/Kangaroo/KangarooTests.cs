using System;
using System.Data.SQLite;
using System.Linq;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Xunit;

namespace Ralvario.Tests.Kangaroo
{
    public class KangarooTests
    {
        private static readonly string[] Table = { "PresetNoteGroup" };

        /// <summary>The program with its tables registered for sync and PresetNoteGroup given its trigger, as "Initialize sync" does.</summary>
        private static IKernel Program()
        {
            var kernel = TestDb.Program();
            var init = kernel.Get<SyncInitFacade>();
            init.InitialSyncDb();
            init.InitialSyncTable();
            init.CreateTriggerAndPId(Table[0]);
            return kernel;
        }

        [Fact]
        public void ChangesAreLoggedByTheTriggerAndListedUntilSyncedOrFailedTenTimes()
        {
            var kernel = Program();
            var groups = kernel.Get<IPresetNoteGroupService>();
            var logs = kernel.Get<ISyncTableLogRepository>();
            groups.Add(new PresetNoteGroup { NoteGroupCode = "KG1", NoteGroupName1 = "Sauces" });
            groups.Add(new PresetNoteGroup { NoteGroupCode = "KG2", NoteGroupName1 = "Sides" });
            var kg1 = groups.GetById("KG1");
            kg1.NoteGroupName1 = "Dips";
            groups.UpdateById(kg1, "KG1");
            groups.RemoveById("KG2");

            var pending = logs.listToSyncTableLog(DateTime.Now.Date, true, Table, 100).ToList();
            Assert.Equal(new[] { "insert", "insert", "update", "delete" }, pending.Select(x => x.OperateType));
            Assert.Equal(pending[0].TableKeyInfo, pending[2].TableKeyInfo);
            Assert.Equal(pending[1].TableKeyInfo, pending[3].TableKeyInfo);
            // The other tables' list leaves this one out; a batch is taken oldest first.
            Assert.DoesNotContain(logs.listToSyncTableLog(DateTime.Now.Date, false, Table, 1000), x => x.TableName == Table[0]);
            Assert.Equal(pending.Take(2).Select(x => x.Id), logs.listToSyncTableLog(DateTime.Now.Date, true, Table, 2).Select(x => x.Id));

            // A log that failed ten times is no longer offered; a synced one is not either, and only synced logs are cleared.
            for (int i = 0; i < 10; i++) logs.FailSyncTableLog(new[] { pending[0].Id }, "server down");
            logs.FinishSyncTableLog(new[] { pending[1].Id });
            Assert.Equal(pending.Skip(2).Select(x => x.Id), logs.listToSyncTableLog(DateTime.Now.Date, true, Table, 100).Select(x => x.Id));
            logs.ClearSyncTableLog(DateTime.Now.AddMinutes(1));
            Assert.Equal(3, logs.CountLogsByTableNames(Table));
        }

        [Fact]
        public void TheServerStartsAgainAfterEveryTableGotItsSyncTrigger()
        {
            // As /Status/InitSync does for every registered table, DBVersion among them; the next
            // start then writes the version, which the table's trigger logs.
            var kernel = Program();
            kernel.Get<SyncInitFacade>().CreateTriggerAndPId("DBVersion");
            var logs = kernel.Get<ISyncTableLogRepository>();
            int logged = logs.CountLogsByTableNames(new[] { "DBVersion" });
            kernel.Get<UpgradeFacade>().UpgradeStructure();
            Assert.Equal(logged + 1, logs.CountLogsByTableNames(new[] { "DBVersion" }));
        }

        [Fact]
        public void AnInitRunLeavesTheProgramOnItsDatabaseFile()
        {
            // As a forced init run makes the triggers in its scope; the connection string has no trailing ';'.
            var kernel = Program();
            kernel.Get<ISyncInitialDataRepository>().RunUnderSqliteInitSync(() => kernel.Get<SyncInitFacade>().CreateTriggerAndPId(Table[0], true));
            Assert.Equal(TestDb.File, new SQLiteConnectionStringBuilder(StaticConfig.Settings.ConnectionString).DataSource);
        }

        [Fact]
        public void AnInitializedDatabaseReportsItsStateAndIsNotRebuiltUnlessForced()
        {
            var kernel = Program();
            kernel.Get<IPresetNoteGroupService>().Add(new PresetNoteGroup { NoteGroupCode = "KG9", NoteGroupName1 = "Extras" });
            int logged = kernel.Get<ISyncTableLogRepository>().CountLogsByTableNames(Table);
            var ops = kernel.Get<InitSyncOpsFacade>();

            var state = JObject.FromObject(ops.BuildCheckDiagnostics());
            Assert.True((bool)state["repositoryInitialized"]);
            Assert.Contains(state["tables"], x => (string)x["tableName"] == Table[0]);
            Assert.DoesNotContain(state["tables"], x => (string)x["tableName"] == "SyncTableLog");

            KangarooConfig.Is_Initialized = false;
            var result = ops.ExecuteInitSync(force: false);
            Assert.True(result.Success && result.Skipped);
            Assert.True(KangarooConfig.Is_Initialized);
            // Nothing was rebuilt: the change log is as it was.
            Assert.Equal(logged, kernel.Get<ISyncTableLogRepository>().CountLogsByTableNames(Table));
        }
    }
}
