using System;
using Ninject;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    /// <summary>
    /// Cleans up triggers, sync table entries and change log rows for tables
    /// listed in <see cref="KangarooConstant.SyncTriggerExcludeTables"/>.
    ///
    /// Semantics:
    ///   - Runs at most once per <see cref="MinInterval"/>.
    ///   - Operates only on tables from the exclusion list.
    ///   - If there's nothing to clean, returns immediately.
    /// </summary>
    public class SyncExcludeTableMaintenance
    {
        /// <summary>
        /// Static, so the interval and mutual exclusion hold across all instances in the process,
        /// not per injected object.
        /// </summary>
        private static readonly object Lock = new object();
        private static DateTime _lastRunUtc = DateTime.MinValue;
        private static readonly TimeSpan MinInterval = TimeSpan.FromMinutes(5);

        [Inject]
        public ISyncInitialDataRepository InitialDataRepository { get; set; }

        [Inject]
        public ISyncTableLogRepository SyncTableLogRepository { get; set; }

        [Inject]
        public ISyncDataTableRepository SyncDataTableRepository { get; set; }

        public void EnsureExcluded()
        {
            var excludedTables = KangarooConstant.SyncTriggerExcludeTables;
            if (excludedTables == null || excludedTables.Length == 0) return;

            lock (Lock)
            {
                try
                {
                    // The existence check runs before the interval check, so a call with nothing
                    // to clean returns without touching _lastRunUtc; the check itself costs
                    // repository queries on every call, even inside the interval.
                    if (!NeedsMaintenance(excludedTables)) return;
                    // MinValue means no pass has completed yet, so the first pass that finds work
                    // always runs.
                    if (_lastRunUtc != DateTime.MinValue
                        && DateTime.UtcNow - _lastRunUtc < MinInterval) return;

                    foreach (var table in excludedTables)
                    {
                        // Per-table steps are independent: a failed trigger removal still lets the
                        // registration entry and the log deletion proceed.
                        RemoveTriggerSafely(table);
                        RemoveSyncDataTableEntrySafely(table);
                    }

                    int deleted = DeleteExcludedLogsSafely(excludedTables);
                    // Set only after a completed pass, including one where every step failed and
                    // was logged, so the next attempt waits at least MinInterval. An exception
                    // escaping above leaves it unchanged, and the next call retries.
                    _lastRunUtc = DateTime.UtcNow;

                    LogHelper.Info(
                        "SyncExcludeTableMaintenance removed triggers and deleted "
                        + deleted + " SyncTableLog rows for excluded tables: "
                        + string.Join(",", excludedTables));
                }
                catch (Exception ex)
                {
                    LogHelper.Error("SyncExcludeTableMaintenance EnsureExcluded failed", ex);
                }
            }
        }

        /// <summary>
        /// Cheap check: does any excluded table currently have a trigger we'd
        /// remove, OR does it have rows in SyncTableLog? Only runs the full
        /// cleanup if either condition is true.
        /// </summary>
        private bool NeedsMaintenance(string[] excludedTables)
        {
            foreach (var table in excludedTables)
            {
                try
                {
                    if (InitialDataRepository.HasSyncTrigger(table)) return true;
                    // Counts one table at a time so the loop can stop at the first table that has
                    // rows.
                    if (SyncTableLogRepository.CountLogsByTableNames(new[] { table }) > 0) return true;
                }
                catch (Exception ex)
                {
                    LogHelper.Error(
                        "SyncExcludeTableMaintenance check failed for table " + table, ex);
                    // If the check itself fails, run the maintenance; the
                    // individual helpers below catch and log their own failures.
                    return true;
                }
            }
            return false;
        }

        private void RemoveTriggerSafely(string table)
        {
            try
            {
                InitialDataRepository.RemoveTrigger(table);
            }
            catch (Exception ex)
            {
                // Not fatal: log and continue so we can still try cleaning logs.
                LogHelper.Error(
                    "SyncExcludeTableMaintenance RemoveTrigger failed for table "
                    + table, ex);
            }
        }

        private void RemoveSyncDataTableEntrySafely(string table)
        {
            try
            {
                // The second argument is passed as null for every table.
                SyncDataTableRepository.RemoveById(table, null);
            }
            catch (Exception ex)
            {
                LogHelper.Error(
                    "SyncExcludeTableMaintenance RemoveById failed for table "
                    + table, ex);
            }
        }

        private int DeleteExcludedLogsSafely(string[] excludedTables)
        {
            try
            {
                return SyncTableLogRepository.DeleteByTableNames(excludedTables);
            }
            catch (Exception ex)
            {
                LogHelper.Error(
                    "SyncExcludeTableMaintenance DeleteByTableNames failed", ex);
                // Failure reports 0 deleted, so the summary log cannot tell a failed delete from
                // an empty log.
                return 0;
            }
        }
    }
}
