using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for duplicated sync table log entries, filtered by time range and table names.
/// </summary>
public interface ISyncTableLogDupRepository : IBaseRepository<SyncTableLogDup>
{
    /// <summary>
    /// Deletes entries of the given tables within the time range.
    /// </summary>
    void DelByTableName(DateTime startTime,DateTime endTime, IEnumerable<string> tableNames);

    /// <summary>
    /// Returns at most take entries of the given tables within the time range.
    /// </summary>
    IEnumerable<SyncTableLogDup> ListSyncTableLog(DateTime startTime, DateTime endTime, IEnumerable<string> tables,
        int take);
    /// <summary>
    /// Resets the sync status of matching entries so they can be synced again.
    /// </summary>
    void ResetSyncStatus(DateTime startTime, DateTime endTime, IEnumerable<string> tables);
    void BatchInster(List<SyncTableLogDup> syncTableLogList);
    /// <summary>
    /// Recovers log entries whose sync failed.
    /// </summary>
    void recoverFaildLog();

    /// <summary>
    /// Sets the given entries back to unsynced with no failures, so they sync again.
    /// </summary>
    void ResetFailCountAndStatusByIds(IEnumerable<long> ids);

    void DeleteByIds(IEnumerable<long> ids);

    /// <summary>
    /// Counts entries before the cutoff that may be purged: synced ones, and failed ones too when
    /// includeFailed is set.
    /// </summary>
    int CountPurgeCandidates(DateTime cutoff, bool includeFailed);

    /// <summary>
    /// Deletes at most batchSize purge candidates (see CountPurgeCandidates) and returns how many.
    /// </summary>
    int DeletePurgeBatch(DateTime cutoff, bool includeFailed, int batchSize);

    /// <summary>
    /// Counts rows of printjob or printertask created before the UTC cutoff.
    /// </summary>
    int CountPrintTableOlderThan(string physicalTable, DateTime cutoffUtc);

    /// <summary>
    /// Deletes at most batchSize rows of printjob or printertask created before the UTC cutoff and
    /// returns how many.
    /// </summary>
    int DeletePrintTableBatch(string physicalTable, DateTime cutoffUtc, int batchSize);

    /// <summary>
    /// Ids of failed entries (unsynced with a fail count) for scope all_failed, by_ids (within ids)
    /// or by_table (within tableNames), older than olderThanMinutes when above 0; at most maxRows in
    /// id order, with rowsScanned the number that matched.
    /// </summary>
    List<long> ListFailedIdsForRetry(string scope, List<long> ids, List<string> tableNames, int maxRows, int olderThanMinutes, out int rowsScanned);

}
