/*
 * Reads and updates tracking records that queue row changes for synchronization, and loads the
 * changed rows they point to, using Dapper over a connection from GetDbConnection. Pending records
 * (SyncStatus 0) come from ListTrackingSourceToDo, and ListTableData fetches each record's rows.
 * Records are then marked with UpdateSyncSuccess (status 1 plus sync time) or UpdateSyncFail
 * (count and message only, status left at 0). StaticConfig.Settings.DatabaseType picks the SQL
 * dialect: SQL Server gets TOP, the others LIMIT, and MySql gets backtick quoting instead of
 * brackets. Every query appends the GetMerSqlCon() condition.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;

namespace Ralvario.Quokka.DataSync.Repository
{
    public class TrackingSourceRepository : BaseRepository<TrackingSource>, 
        ITrackingSourceRepository
    {
        /// <summary>
        /// Tracking-record columns, handed out through ListColumns.
        /// </summary>
        string[] TrackColumns = new string[]
        {
            nameof(TrackingSource.BuzId),
            nameof(TrackingSource.TableName),
            nameof(TrackingSource.TableId),
            nameof(TrackingSource.TableParentId),
            nameof(TrackingSource.DataId),
            nameof(TrackingSource.DataParentId),
            nameof(TrackingSource.OperateType),
            nameof(TrackingSource.OperateAt),
            nameof(TrackingSource.SyncStatus),
            nameof(TrackingSource.SyncAt),
            nameof(TrackingSource.FailCount),
            nameof(TrackingSource.FailMessage)
        };

        public override string[] ListColumns() => TrackColumns;

        public override bool IsTracking() => false;

        public IEnumerable<TrackingSource> ListTrackingSourceToDo(int take)
        {
            using (var cnn = GetDbConnection())
            {
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Lists pending records, capped at take, ordered by GetOrderId() then BuzId.
                    // Failed records keep SyncStatus 0, so they reappear here. For example, take
                    // 100 on SQL Server produces "select TOP 100 ...", and elsewhere the same
                    // query ends in "LIMIT 100".
                    return cnn.Query<TrackingSource>($"select TOP {take} {GetColumns()} from {GetTableName()} WHERE SyncStatus=0 {GetMerSqlCon()} ORDER BY {GetOrderId()},BuzId");
                }
                return cnn.Query<TrackingSource>($"select {GetColumns()} from {GetTableName()} WHERE SyncStatus=0 {GetMerSqlCon()} ORDER BY {GetOrderId()},BuzId LIMIT {take}");
            }
        }

        public IEnumerable<TrackingSource> ListTrackingSourceDone(int take, DateTime operateEndAt)
        {
            using (var cnn = GetDbConnection())
            {
                //TOP - 适用于MS SQL Server和MS Access。
                //TOP子句用于规定要返回的记录的数目。
                //LIMIT - 适用于MySQL。
                //LIMIT子句用于规定要返回的记录的数目。
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Lists synced records whose OperateAt is strictly earlier than operateEndAt.
                    // The cutoff goes in as a parameter, while take is inserted into the text as
                    // an int.
                    return cnn.Query<TrackingSource>($"select TOP {take} {GetColumns()} from {GetTableName()} WHERE SyncStatus=1 AND OperateAt<@OperateEndAt {GetMerSqlCon()} ORDER BY {GetOrderId()},BuzId", new
                    {
                        OperateEndAt = operateEndAt
                    });
                }
                return cnn.Query<TrackingSource>($"select {GetColumns()} from {GetTableName()} WHERE SyncStatus=1 AND OperateAt<@OperateEndAt {GetMerSqlCon()} ORDER BY {GetOrderId()},BuzId LIMIT {take}", new
                {
                    OperateEndAt = operateEndAt
                });
            }
        }

        /// <summary>
        /// 根据追踪信息获取变化数据
        /// </summary>
        /// <param name="TrackingSource"></param>
        /// <returns></returns>
        public DataTable ListTableData(TrackingSource TrackingSource)
        {
            // Square brackets are the default identifier quotes, and MySql switches to backticks.
            string tableBegin = "[";
            string tableEnd = "]";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.MySql)
            {
                tableBegin = "`";
                tableEnd = "`";
            }

            // Doubling the closing quote character escapes it inside a quoted identifier, so a
            // name a]b becomes [a]]b]. A null name stays null.
            string tableName = TrackingSource.TableName?.Replace(tableEnd, tableEnd + tableEnd);
            string tableId = TrackingSource.TableId?.Replace(tableEnd, tableEnd + tableEnd);
            string tableParentId = TrackingSource.TableParentId?.Replace(tableEnd, tableEnd + tableEnd);

            IEnumerable<string> dataIds = null;
            if (!string.IsNullOrWhiteSpace(TrackingSource.DataId))
            {
                // DataId can hold several comma-separated ids, and empty entries are dropped, so
                // "5,,6" yields two ids.
                dataIds = TrackingSource.DataId
                    .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }

            string querySql;
            // With no parent column, zero or one id compares the key with @DataId. That parameter
            // is bound to the whole original DataId string, not to the split value. Two or more
            // ids use IN @DataIds, which Dapper expands into one parameter per id.
            if (string.IsNullOrWhiteSpace(TrackingSource.TableParentId))
            {
                if (dataIds == null || dataIds.Count() <= 1)
                {
                    querySql = $"SELECT * FROM {tableBegin}{tableName}{tableEnd} WHERE {tableBegin}{tableId}{tableEnd} = @DataId {GetMerSqlCon()}";
                }
                else
                {
                    querySql = $"SELECT * FROM {tableBegin}{tableName}{tableEnd} WHERE {tableBegin}{tableId}{tableEnd} IN @DataIds {GetMerSqlCon()}";
                }
            }
            else
            {
                // When a parent column is set and there are no ids, every row under DataParentId
                // is returned. One id adds an equality on the key, and several ids add an IN list.
                if (dataIds == null || dataIds.Count() == 0)
                {
                    querySql = $"SELECT * FROM {tableBegin}{tableName}{tableEnd} WHERE {tableBegin}{tableParentId}{tableEnd}=@DataParentId  {GetMerSqlCon()}";
                }
                else if (dataIds.Count() == 1)
                {
                    querySql = $"SELECT * FROM {tableBegin}{tableName}{tableEnd} WHERE {tableBegin}{tableId}{tableEnd} = @DataId AND {tableBegin}{tableParentId}{tableEnd}=@DataParentId  {GetMerSqlCon()}";
                }
                else
                {
                    querySql = $"SELECT * FROM {tableBegin}{tableName}{tableEnd} WHERE {tableBegin}{tableId}{tableEnd} IN @DataIds AND {tableBegin}{tableParentId}{tableEnd}=@DataParentId  {GetMerSqlCon()}";
                }
            }

            using (var cnn = GetDbConnection())
            {
                // The table is named with the unescaped TableName.
                DataTable dataTable = new DataTable(TrackingSource.TableName);
                IDataReader reader = cnn.ExecuteReader(querySql, new
                {
                    DataId = TrackingSource.DataId,
                    DataIds = dataIds,
                    DataParentId = TrackingSource.DataParentId
                });

                // Load reads all the rows into memory before the connection is disposed at the end
                // of the using block, so the returned table stays usable afterwards.
                dataTable.Load(reader);
                return dataTable;
            }
        }

        /// <summary>
        /// 标记为已经同步成功
        /// </summary>
        /// <param name="buzId"></param>
        public void UpdateSyncSuccess(IEnumerable<string> buzId)
        {
            // Writes only SyncAt (DateUtils.LocalTime) and SyncStatus 1 to the records with the
            // given ids, which removes them from the pending list.
            UpdatePartialByIds(buzId, new string[] 
            {
                nameof(TrackingSource.SyncAt),
                nameof(TrackingSource.SyncStatus)
            }, new
            {
                SyncAt = DateUtils.LocalTime,
                SyncStatus = 1
            });
        }

        /// <summary>
        /// 标记同步失败
        /// </summary>
        /// <param name="buzId"></param>
        /// <param name="message"></param>
        public void UpdateSyncFail(IEnumerable<string> buzId, string message)
        {
            // FailCount is incremented in SQL, so a record at 2 becomes 3 and the message is
            // overwritten. The SyncStatus=0 filter leaves records that are already synced
            // untouched.
            var sqlCommand = $"UPDATE {GetTableName()} SET FailCount=FailCount+1,FailMessage=@FailMessage WHERE {GetTableId()} IN @Ids AND SyncStatus=0 {GetMerSqlCon()}";
            using (var conn = this.GetDbConnection())
            {
                conn.Execute(sqlCommand, new
                {
                    Ids = buzId,
                    FailMessage = message
                });
            }
        }
    }
}
