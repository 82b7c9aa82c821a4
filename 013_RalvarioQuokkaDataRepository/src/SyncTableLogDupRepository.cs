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
    /// <summary>
    /// Works on sync log entries; reads use the base table name, while DelByTableName deletes from
    /// SyncTableLog by name.
    /// </summary>
    public class SyncTableLogDupRepository :BaseRepository<SyncTableLogDup>, ISyncTableLogDupRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Id","TableName","KeyName","TriggerName","SyncStatus","OperateType","TableKeyInfo","OperateAt","IsInitialData", "FailCount", "Msg" };
        }

        /// <summary>
        /// Both time bounds are inclusive; only entries whose table name appears in tableNames are
        /// removed.
        /// </summary>
        public void DelByTableName(DateTime startTime,DateTime endTime, IEnumerable<string> tableNames)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                var sql = "DELETE FROM SyncTableLog WHERE TableName IN ( @TableNames ) AND OperateAt >= @startTime AND OperateAt <= @endTime";
                // Dapper expands the enumerable into a list of parameters for the IN clause.
                conn.Execute(sql, new { TableNames = tableNames, startTime = startTime, endTime = endTime });
            }
        }

        /// <summary>
        /// Returns at most take entries in id order from the inclusive time window, leaving out the
        /// tables in exTables.
        /// </summary>
        public IEnumerable<SyncTableLogDup> ListSyncTableLog(DateTime startTime, DateTime endTime, IEnumerable<string> exTables,int take)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                string sql = "";
                // SQL Server limits rows with TOP, while other engines take LIMIT at the end of
                // the query.
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // take is formatted straight into the text, since row counts in TOP and LIMIT
                    // are written here as literals.
                    sql = String.Format("SELECT TOP {2} {0} FROM {1} WHERE OperateAt>=@startTime AND OperateAt<=@endTime AND TableName NOT IN @TableNames ORDER BY id", GetColumns(), GetTableName(), take);
                }
                else
                {
                    sql = String.Format("SELECT {0} FROM {1} WHERE OperateAt>=@startTime AND OperateAt<=@endTime AND TableName NOT IN @TableNames ORDER BY id LIMIT {2}", GetColumns(), GetTableName(), take);
                }
                return conn.Query<SyncTableLogDup>(sql,  new { startTime = startTime, endTime = endTime, TableNames = exTables});
            }
        }

        /// <summary>
        /// Marks entries in the window as unsynced again and tags them 'fixJob'. Entries already
        /// tagged and initial-data entries are skipped, so running this twice leaves rows already
        /// reset unchanged.
        /// </summary>
        public void ResetSyncStatus(DateTime startTime, DateTime endTime, IEnumerable<string> exTables)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                string sql = $"UPDATE {GetTableName()} "
                 + $"SET SyncStatus = 0, SyncAt = NULL, FailCount = 0, TriggerName = 'fixJob' "
                 + $" WHERE OperateAt >= @startTime AND OperateAt <= @endTime "
                + $" AND TriggerName != 'fixJob' and IsInitialData=0 "
                + $"AND TableName NOT IN  @TableNames  ";
                conn.Execute(sql,new {startTime = startTime, endTime = endTime, TableNames = exTables });
            }
        }

        /// <summary>
        /// Inserts one row per entry, each as its own statement, with no shared transaction, so a
        /// failure partway keeps the rows already written.
        /// </summary>
        public void BatchInster(List<SyncTableLogDup> syncTableLogList)
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                var sql = "INSERT INTO {0} (TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) VALUES (@TableName,@TriggerName,@KeyName,@OperateType,@OperateAt,@TableKeyInfo,@FailCount)";

                foreach (SyncTableLogDup tablelog in syncTableLogList)
                {
                    conn.Execute(String.Format(sql, GetTableName()), new { tablelog.TableName, tablelog.TriggerName, tablelog.KeyName, tablelog.OperateType, tablelog.OperateAt, tablelog.TableKeyInfo, tablelog.FailCount });
                }
            }
        }

        /// <summary>
        /// Gives entries that have failed ten or more times a fresh start by setting their fail
        /// count back to zero.
        /// </summary>
        public void recoverFaildLog()
        {
            using (IDbConnection conn = base.GetDbConnection())
            {
                string sql = $"UPDATE {GetTableName()} "
                + $" SET FailCount = 0  "
                + $" WHERE FailCount>=10 ";

                conn.Execute(sql);
            };
        }
    }
}
