/*
 * Runs and inspects the local sync initialization behind a process-wide lock. ExecuteInitSync
 * takes the Init_Sync_Running lock, refuses while either emu sync lock is held, skips an
 * initialized repository unless force is set, and otherwise runs the core sequence inside the
 * repository's SQLite init transaction. The core sets up the sync database, clears sync_table_log,
 * sets up sync tables, recreates triggers for each listed table, then loads existing data for
 * tables still at status 0. BuildCheckDiagnostics supplies the flags and per-table status returned
 * in every non-failure result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Kangaroo.Sync.Service.Application;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Quokka.Facade.General;

namespace Ralvario.Quokka.Facade.Sync
{
    /// <summary>
    /// Facade for initial sync maintenance operations (check=diagnostics, run=init sync).
    /// Exposed via MethodNameParser for <c>EgisDeviceService.method4sync</c>.
    /// </summary>
    public class InitSyncOpsFacade
    {
        [Inject]
        public SyncInitFacade SyncInitFacade { get; set; }

        [Inject]
        public ISyncDataTableRepository SyncDataTableRepository { get; set; }

        [Inject]
        public ISyncInitialDataRepository InitialDataRepository { get; set; }

        [Inject]
        public ISyncTableLogRepository SyncTableLogRepository { get; set; }

        [Inject]
        public ISyncDataTableService SyncDataTableService { get; set; }

        /// <summary>
        /// Resolves an instance from the shared Ninject kernel so the [Inject] properties are
        /// populated; constructing it with new leaves them null.
        /// </summary>
        public static InitSyncOpsFacade Resolve()
        {
            return StaticUtility.Kernel.Get<InitSyncOpsFacade>();
        }

        /// <summary>
        /// isInitialized repeats repositoryInitialized; configIsInitialized is the in-memory flag
        /// and can differ from the repository until ExecuteInitSync or the core run updates it. Any
        /// exception while listing tables is swallowed, leaving tables empty.
        /// </summary>
        public object BuildCheckDiagnostics()
        {
            var repoInited = InitialDataRepository.CheckIsInitialized();
            var configInited = Kangaroo.Sync.Common.Config.KangarooConfig.Is_Initialized;

            var tables = new List<object>();
            try
            {
                var all = SyncDataTableRepository.ListAll() ?? Enumerable.Empty<SyncDataTable>();
                foreach (var t in all)
                {
                    tables.Add(new
                    {
                        tableName = t.TableName,
                        status = t.Status,
                        dataReadyTime = t.DataReadyTime,
                        syncInitTime = t.SyncInitTime
                    });
                }
            }
            catch
            {
                // non-critical
            }

            return new
            {
                repositoryInitialized = repoInited,
                isInitialized = repoInited,
                configIsInitialized = configInited,
                tables = tables,
                hints = new string[0]
            };
        }

        /// <summary>
        /// Initial-sync entry point, guarded by SimpleSyncLocker("Init_Sync_Running").
        /// force=true tears down and re-runs init even when already initialized (local-only repair).
        /// </summary>
        public InitSyncExecuteResult ExecuteInitSync(bool force = true)
        {
            // The lock is taken outside the try, so a failed acquisition returns without releasing
            // a lock held by another run.
            if (!SimpleSyncLocker.Lock("Init_Sync_Running"))
            {
                return InitSyncExecuteResult.Fail("INIT_SYNC_ALREADY_RUNNING");
            }

            try
            {
                // Emu sync locks are only checked, not taken, so this guard covers syncs already
                // running at this moment.
                var emuBusy = SimpleSyncLocker.isInLock("Emu_Sync_Business_Running")
                              || SimpleSyncLocker.isInLock("Emu_Sync_Normal_Running");
                if (emuBusy)
                {
                    return InitSyncExecuteResult.Fail("EMU_SYNC_IN_PROGRESS");
                }

                var repoInited = InitialDataRepository.CheckIsInitialized();
                // Without force an initialized repository is left untouched, but the config flag
                // is still set to true so it matches.
                if (repoInited && !force)
                {
                    Kangaroo.Sync.Common.Config.KangarooConfig.Is_Initialized = true;
                    return InitSyncExecuteResult.AlreadyInitialized(BuildCheckDiagnostics());
                }

                RunInitSyncCore();
                // Pools are cleared again after the transaction ends, in addition to the clear
                // inside the core run.
                InitialDataRepository.ClearSqlitePoolsAfterDdl();

                // repoInited is the state before the run, so wasAlreadyInitialized is true only
                // for a forced rebuild of an initialized repository.
                return InitSyncExecuteResult.Ok(BuildCheckDiagnostics(), force, repoInited);
            }
            finally
            {
                SimpleSyncLocker.Release("Init_Sync_Running");
            }
        }

        /// <summary>
        /// Does not take Init_Sync_Running itself; ExecuteInitSync is the locked entry that calls
        /// it.
        /// </summary>
        public void RunInitSyncCore()
        {
            // Explicit x8_init_sync: exclusive sqlite tx so local device 8 sees sync_db + triggers together (even if boot init finished).
            InitialDataRepository.RunUnderSqliteInitSync(RunInitSyncCoreInner);
        }

        private void RunInitSyncCoreInner()
        {
            SyncInitFacade.InitialSyncDb();

            // Purge sync_table_log of last init before rebuilding triggers. Idempotent.
            ClearSyncTableLogHistory();

            SyncInitFacade.InitialSyncTable();

            // The list is materialized once so InitialExistData updates the same entity objects
            // the trigger loop used.
            var syncDataTables = ((SyncDataTableRepository.ListAll()) ?? Enumerable.Empty<SyncDataTable>()).ToList();

            foreach (var t in syncDataTables)
            {
                SyncInitFacade.CreateTriggerAndPId(t.TableName, true);
            }

            InitialDataRepository.ClearSqlitePoolsAfterDdl();
            InitialExistData(syncDataTables);
            // The config flag is taken from the repository check rather than set to true, so it
            // reflects whatever initialization actually recorded.
            Kangaroo.Sync.Common.Config.KangarooConfig.Is_Initialized = InitialDataRepository.CheckIsInitialized();
        }

        /// <summary>
        /// DELETE all sync_table_log rows inside the current init transaction.
        /// Wrapped in try/catch + diagnostic logging so that any failure (e.g. table missing,
        /// lock contention) is surfaced loudly rather than silently swallowed.
        /// </summary>
        private void ClearSyncTableLogHistory()
        {
            try
            {
                // A failed count is only logged and treated as 0, while a failed delete is logged
                // and rethrown so the init transaction fails.
                var before = 0;
                try { before = SyncTableLogRepository.GetToSyncTableLogCount(); }
                catch (Exception countEx) { LogHelper.Info($"InitSync ClearSyncTableLogHistory: count skipped, {countEx.Message}"); }

                LogHelper.Info($"InitSync ClearSyncTableLogHistory start, pending={before}");
                var affected = SyncTableLogRepository.ClearAllSyncTableLog();
                LogHelper.Info($"InitSync ClearSyncTableLogHistory done, affected={affected}");
            }
            catch (Exception ex)
            {
                LogHelper.Error("InitSync ClearSyncTableLogHistory failed", ex);
                throw;
            }
        }

        private void InitialExistData(IList<SyncDataTable> syncDataTables)
        {
            foreach (var syncDataTable in syncDataTables)
            {
                // Only tables at status 0 get their existing rows loaded; each is then marked 1
                // and its SyncInitTime refreshed, while a DataReadyTime already set is kept.
                if (syncDataTable.Status == 0)
                {
                    InitialDataRepository.InitData(syncDataTable.TableName);
                    syncDataTable.Status = 1;
                    if (!syncDataTable.DataReadyTime.HasValue)
                    {
                        syncDataTable.DataReadyTime = DateTime.Now;
                    }
                    syncDataTable.SyncInitTime = DateTime.Now;
                    SyncDataTableRepository.UpdateInitStatus(syncDataTable);
                }
            }
        }
    }
}
