/*
 * Reads and maintains sync log rows: it lists entries in a time window, resets their sync state,
 * inserts them in bulk, and purges old synced or failed rows in bounded batches. It also purges
 * two print tables in batches. Queries that differ by database branch on
 * StaticConfig.Settings.DatabaseType, using TOP for SQL Server and LIMIT otherwise. PurgeCondition
 * and PrintTableKey build the fragments shared by each count method and its matching delete, so a
 * count and the batches that follow test the same rows. Every method opens and disposes its own
 * connection.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class SyncTableLogDupRepository :BaseRepository<SyncTableLogDup>, ISyncTableLogDupRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Id","TableName","KeyName","TriggerName","SyncStatus","OperateType","TableKeyInfo","OperateAt","IsInitialData", "FailCount", "Msg" };
        }

        public void DelByTableName(DateTime startTime,DateTime endTime, IEnumerable<string> tableNames)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                var sql = "DELETE FROM SyncTableLog WHERE TableName IN @TableNames AND OperateAt >= @startTime AND OperateAt <= @endTime";
                conn.Execute(sql, new { TableNames = tableNames, startTime = startTime, endTime = endTime });
            }
        }

        public IEnumerable<SyncTableLogDup> ListSyncTableLog(DateTime startTime, DateTime endTime, IEnumerable<string> exTables,int take)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                string sql = "";
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // take is formatted straight into the text. For example, take 200 gives SELECT
                    // TOP 200 … ORDER BY id, which returns the 200 lowest ids in the window whose
                    // TableName is not in exTables.
                    sql = String.Format("SELECT TOP {2} {0} FROM {1} WHERE OperateAt>=@startTime AND OperateAt<=@endTime AND TableName NOT IN @TableNames ORDER BY id", GetColumns(), GetTableName(), take);
                }
                else
                {
                    sql = String.Format("SELECT {0} FROM {1} WHERE OperateAt>=@startTime AND OperateAt<=@endTime AND TableName NOT IN @TableNames ORDER BY id LIMIT {2}", GetColumns(), GetTableName(), take);
                }
                // Dapper buffers results by default, so the rows are already read before the
                // connection is disposed on return.
                return conn.Query<SyncTableLogDup>(sql,  new { startTime = startTime, endTime = endTime, TableNames = exTables});
            }
        }

        public void ResetSyncStatus(DateTime startTime, DateTime endTime, IEnumerable<string> exTables)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Rows already tagged fixJob and rows with IsInitialData set are skipped, and
                // every matched row is tagged fixJob. Running this twice over the same window
                // therefore resets each row only once.
                string sql = $"UPDATE {GetTableName()} "
                 + $"SET SyncStatus = 0, SyncAt = NULL, FailCount = 0, TriggerName = 'fixJob' "
                 + $" WHERE OperateAt >= @startTime AND OperateAt <= @endTime "
                + $" AND TriggerName != 'fixJob' and IsInitialData=0 "
                + $"AND TableName NOT IN  @TableNames  ";
                conn.Execute(sql,new {startTime = startTime, endTime = endTime, TableNames = exTables });
            }
        }

        public void BatchInster(List<SyncTableLogDup> syncTableLogList)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // {0} is filled with the table name for each item. Id, SyncStatus and any other
                // column not listed here are not written.
                var sql = "INSERT INTO {0} (TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) VALUES (@TableName,@TriggerName,@KeyName,@OperateType,@OperateAt,@TableKeyInfo,@FailCount)";

                // Each item is inserted by its own statement on the same connection. An empty list
                // inserts nothing.
                foreach (SyncTableLogDup tablelog in syncTableLogList)
                {
                    conn.Execute(String.Format(sql, GetTableName()), new { tablelog.TableName, tablelog.TriggerName, tablelog.KeyName, tablelog.OperateType, tablelog.OperateAt, tablelog.TableKeyInfo, tablelog.FailCount });
                }
            }
        }

        public void recoverFaildLog()
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Any row with a FailCount of 10 or more gets FailCount 0. SyncStatus and all
                // other columns stay as they are.
                string sql = $"UPDATE {GetTableName()} "
                + $" SET FailCount = 0  "
                + $" WHERE FailCount>=10 ";

                conn.Execute(sql);
            };
        }

        public void ResetFailCountAndStatusByIds(IEnumerable<long> ids)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Returns the given rows to unsynced with no failures, whatever their TriggerName
                // or IsInitialData.
                conn.Execute($"UPDATE {GetTableName()} SET SyncStatus = 0, SyncAt = NULL, FailCount = 0 WHERE Id IN @Ids", new { Ids = ids });
            }
        }

        public void DeleteByIds(IEnumerable<long> ids)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                conn.Execute($"DELETE FROM {GetTableName()} WHERE Id IN @Ids", new { Ids = ids });
            }
        }

        /// <summary>
        /// Synced entries (SyncStatus 1), plus failed unsynced ones when includeFailed is set;
        /// pending entries that never failed are always kept.
        /// </summary>
        private static string PurgeCondition(bool includeFailed)
        {
            // For example, includeFailed true gives OperateAt < @Cutoff AND (SyncStatus = 1 OR
            // FailCount > 0). The parentheses make the cutoff apply to both alternatives.
            return "OperateAt < @Cutoff AND " + (includeFailed ? "(SyncStatus = 1 OR FailCount > 0)" : "SyncStatus = 1");
        }

        public int CountPurgeCandidates(DateTime cutoff, bool includeFailed)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                // Uses the same PurgeCondition as DeletePurgeBatch, so the count equals what
                // repeated batches would remove if no rows change in between.
                return conn.ExecuteScalar<int>($"SELECT COUNT(*) FROM {GetTableName()} WHERE {PurgeCondition(includeFailed)}", new { Cutoff = cutoff });
            }
        }

        public int DeletePurgeBatch(DateTime cutoff, bool includeFailed, int batchSize)
        {
            // Returns the number of rows deleted, at most batchSize. A result below batchSize
            // means no matching rows were left at that moment.
            return DeleteBatch(GetTableName(), "Id", PurgeCondition(includeFailed), new { Cutoff = cutoff, Take = batchSize });
        }

        /// <summary>
        /// Only printjob and printertask may be named; both are aged by CreateAt.
        /// </summary>
        private static string PrintTableKey(string physicalTable)
        {
            // physicalTable is interpolated into SQL, so any other name throws ArgumentException
            // before a statement is built. The returned key is used only in DeleteBatch's LIMIT
            // form.
            switch (physicalTable)
            {
                case "printjob": return "JobId";
                case "printertask": return "TaskId";
                default: throw new ArgumentException("Not a print table: " + physicalTable);
            }
        }

        public int CountPrintTableOlderThan(string physicalTable, DateTime cutoffUtc)
        {
            // Called only so that an unknown table throws here; the count itself needs no key.
            PrintTableKey(physicalTable);
            using (IDbConnection conn = base.GetDbConnection())
            {
                return conn.ExecuteScalar<int>($"SELECT COUNT(*) FROM {physicalTable} WHERE CreateAt < @Cutoff", new { Cutoff = cutoffUtc });
            }
        }

        public int DeletePrintTableBatch(string physicalTable, DateTime cutoffUtc, int batchSize)
        {
            return DeleteBatch(physicalTable, PrintTableKey(physicalTable), "CreateAt < @Cutoff", new { Cutoff = cutoffUtc, Take = batchSize });
        }

        /// <summary>
        /// Deletes at most @Take rows matching condition: TOP on SQL Server, elsewhere through a
        /// LIMIT subquery (wrapped once more, as MySQL takes no LIMIT directly inside IN).
        /// </summary>
        private int DeleteBatch(string table, string key, string condition, object param)
        {
            // TOP (@Take) has no ORDER BY, so SQL Server chooses which matching rows to delete,
            // while the other form removes the lowest keys first. For example, Take 500 with 1,200
            // matching rows deletes 500 and leaves 700 for later calls.
            string sql = StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer
                ? $"DELETE TOP (@Take) FROM {table} WHERE {condition}"
                : $"DELETE FROM {table} WHERE {key} IN (SELECT {key} FROM (SELECT {key} FROM {table} WHERE {condition} ORDER BY {key} LIMIT @Take) batch)";
            using (IDbConnection conn = base.GetDbConnection())
            {
                return conn.Execute(sql, param);
            }
        }

        /// <summary>
        /// Returns up to maxRows Ids of failed, unsynced rows in Id order. Scope by_ids limits the
        /// result to ids and by_table limits it to tableNames; any other scope value adds no
        /// filter.
        /// </summary>
        public List<long> ListFailedIdsForRetry(string scope, List<long> ids, List<string> tableNames, int maxRows, int olderThanMinutes, out int rowsScanned)
        {
            string condition = "SyncStatus = 0 AND FailCount > 0";
            if (scope == "by_ids")
            {
                condition += " AND Id IN @Ids";
            }
            else if (scope == "by_table")
            {
                condition += " AND TableName IN @TableNames";
            }
            if (olderThanMinutes > 0)
            {
                // Before is DateTime.Now, in local time, minus olderThanMinutes. For example, 30
                // keeps only rows whose OperateAt is at least 30 minutes old, while 0 or less adds
                // no age filter.
                condition += " AND OperateAt <= @Before";
            }
            var param = new { Ids = ids, TableNames = tableNames, Before = DateTime.Now.AddMinutes(-olderThanMinutes), Take = maxRows };
            string sql = StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer
                ? $"SELECT TOP (@Take) Id FROM {GetTableName()} WHERE {condition} ORDER BY Id"
                : $"SELECT Id FROM {GetTableName()} WHERE {condition} ORDER BY Id LIMIT @Take";
            using (IDbConnection conn = base.GetDbConnection())
            {
                // The count uses the same condition without maxRows, so rowsScanned can exceed the
                // list length. For example, 1,200 matches with maxRows 500 give rowsScanned 1,200
                // and 500 Ids.
                rowsScanned = conn.ExecuteScalar<int>($"SELECT COUNT(*) FROM {GetTableName()} WHERE {condition}", param);
                return conn.Query<long>(sql, param).AsList();
            }
        }
    }
}
