/*
 * Keeps the queue of change rows: ListPending picks waiting rows in id order for a sync run,
 * FinishSyncTableLog and FailSyncTableLog record the outcome of a batch, and the count, delete and
 * clear methods report on or trim the table. Each method opens its own connection from
 * GetDbConnection and disposes it before returning, so calls share no state beyond the table. Id
 * and name lists are expanded by Dapper for IN @Ids and IN @Tables.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    /// <summary>
    /// Reads and updates the change rows the sync triggers write to SyncTableLog. A row waits while
    /// SyncStatus is 0; rows that failed 10 times are no longer picked up.
    /// </summary>
    public class SyncTableLogRepository : BaseRepository<SyncTableLog>, ISyncTableLogRepository
    {
        /// <summary>
        /// FailCount, Msg and SyncAt are not among these columns, though the updates below write
        /// them.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[] { "Id", "TableName", "KeyName", "TriggerName", "SyncStatus", "OperateType", "TableKeyInfo", "OperateAt", "IsInitialData" };
        }

        /// <summary>
        /// Pending rows matching the condition, oldest id first, at most take rows.
        /// </summary>
        private IEnumerable<SyncTableLog> ListPending(string condition, object param, int take)
        {
            string sql;
            // SQL Server limits rows with TOP and SQLite with LIMIT; in both texts {2} is take and
            // {3} the caller's condition ANDed after the waiting filter, so take 100 returns the
            // 100 lowest ids that are waiting, have FailCount below 10 and match the condition.
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                sql = String.Format("SELECT TOP {2} {0} FROM {1} WHERE SyncStatus=0 AND FailCount<10 AND {3} ORDER BY id", GetColumns(), GetTableName(), take, condition);
            }
            else
            {
                sql = String.Format("SELECT {0} FROM {1} WHERE SyncStatus=0 AND FailCount<10 AND {3} ORDER BY id LIMIT {2}", GetColumns(), GetTableName(), take, condition);
            }
            using (IDbConnection conn = GetDbConnection())
            {
                return conn.Query<SyncTableLog>(sql, param);
            }
        }

        private int Execute(string sql, object param = null)
        {
            using (IDbConnection conn = GetDbConnection())
            {
                return conn.Execute(sql, param);
            }
        }

        private int Count(string condition, object param = null)
        {
            using (IDbConnection conn = GetDbConnection())
            {
                // COUNT(1) yields one row; FirstOrDefault gives 0 only if none comes back.
                return conn.Query<int>(String.Format("SELECT COUNT(1) FROM {0} WHERE {1}", GetTableName(), condition), param).FirstOrDefault();
            }
        }

        public IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, bool isInitialData, int take)
        {
            // The flag is passed as 1 or 0 to compare with the IsInitialData column.
            return ListPending("IsInitialData=@IsInitialData AND OperateAt>=@StartTime", new { IsInitialData = isInitialData ? 1 : 0, StartTime = startTime }, take);
        }

        public IEnumerable<SyncTableLog> listToSyncTableLog(int id)
        {
            // Reads the row by id whatever its status or fail count.
            using (IDbConnection conn = GetDbConnection())
            {
                return conn.Query<SyncTableLog>(String.Format("SELECT {0} FROM {1} WHERE id=@Id", GetColumns(), GetTableName()), new { Id = id });
            }
        }

        /// <summary>
        /// With baseData only the base tables are listed, otherwise every other table.
        /// </summary>
        public IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, bool baseData, IEnumerable<string> baseTables, int take)
        {
            // The same baseTables list is either included with IN or excluded with NOT IN, so one
            // call of each kind covers every table.
            string condition = baseData ? "OperateAt>=@StartTime AND TableName IN @Tables" : "OperateAt>=@StartTime AND TableName NOT IN @Tables";
            return ListPending(condition, new { StartTime = startTime, Tables = baseTables }, take);
        }

        public IEnumerable<SyncTableLog> listToSyncTableLog(DateTime startTime, DateTime endTime, IEnumerable<string> exTables, int take)
        {
            // Both ends of the time window are inclusive.
            return ListPending("OperateAt>=@StartTime AND OperateAt<=@EndTime AND TableName NOT IN @Tables", new { StartTime = startTime, EndTime = endTime, Tables = exTables }, take);
        }

        public int GetToSyncTableLogCount()
        {
            // Counts every waiting row, also those with 10 or more failures that ListPending no
            // longer returns.
            return Count("SyncStatus=0");
        }

        public int GetToSyncTableLogFaildCount()
        {
            // Waiting rows that have failed at least once.
            return Count("SyncStatus=0 AND FailCount>0");
        }

        public int GetNotSyncInitalTableLogCount(IEnumerable<string> tables)
        {
            return Count("SyncStatus=0 AND IsInitialData=1 AND TableName IN @Tables", new { Tables = tables });
        }

        public int CountLogsByTableNames(IEnumerable<string> tableNames)
        {
            return Count("TableName IN @Tables", new { Tables = tableNames });
        }

        public int FinishSyncTableLog(IList<long> syncTableLogIds)
        {
            // Setting SyncStatus to 1 takes the rows out of every pending list and makes them
            // eligible for ClearSyncTableLog; SyncAt is local time.
            return Execute("UPDATE SyncTableLog SET SyncStatus=1, SyncAt=@SyncAt WHERE id IN @Ids", new { SyncAt = DateTime.Now, Ids = syncTableLogIds });
        }

        public int FailSyncTableLog(IList<long> syncTableLogIds, string msg)
        {
            // SyncStatus stays 0, so the rows are retried until FailCount reaches 10: a row at 9
            // is still returned, one more failure lifts it to 10 and ListPending skips it from
            // then on.
            return Execute("UPDATE SyncTableLog SET FailCount=FailCount+1, Msg=@Msg WHERE id IN @Ids", new { Msg = msg, Ids = syncTableLogIds });
        }

        public int RemoveSyncTableLog(IList<long> syncTableLogIds)
        {
            return Execute("DELETE FROM SyncTableLog WHERE id IN @Ids", new { Ids = syncTableLogIds });
        }

        /// <summary>
        /// Deletes the synced rows logged before endTime.
        /// </summary>
        public int ClearSyncTableLog(DateTime endTime)
        {
            // Waiting rows are kept however old they are; the cutoff is strict, so a row logged
            // exactly at endTime stays.
            return Execute("DELETE FROM SyncTableLog WHERE SyncStatus=1 AND OperateAt<@EndTime", new { EndTime = endTime });
        }

        public int ClearAllSyncTableLog()
        {
            return Execute("DELETE FROM SyncTableLog");
        }

        public int DeleteByTableNames(IEnumerable<string> tableNames)
        {
            return Execute("DELETE FROM SyncTableLog WHERE TableName IN @Tables", new { Tables = tableNames });
        }

        /// <summary>
        /// Marks the rows one table logged for the given keys and operation in the time window as
        /// synced.
        /// </summary>
        public void BatchUpdateSyncStatus(string TableName, string OperateType, IEnumerable<string> TableKeyInfos, DateTime startTime, DateTime endTime)
        {
            // Both time bounds are inclusive and all five conditions must match, so a row with the
            // same key but another operation type stays waiting.
            Execute("UPDATE SyncTableLog SET SyncStatus=1, SyncAt=@SyncAt WHERE TableName=@TableName AND OperateType=@OperateType AND TableKeyInfo IN @Keys AND OperateAt>=@StartTime AND OperateAt<=@EndTime",
                new { SyncAt = DateTime.Now, TableName, OperateType, Keys = TableKeyInfos, StartTime = startTime, EndTime = endTime });
        }
    }
}
