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

}
