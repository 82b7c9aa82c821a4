/*
 * Records inserts, updates and deletes made to other tables as tracking rows, and replays those
 * changes onto the tables the rows name. AddBatch writes new tracking rows with CommitStatus 0 and
 * skips any BuzId already stored. ListTrackingBranchs and ListTrackingSyncToDo read the pending
 * rows. InsertRowsData, UpdateRowsData and DeleteRowsData apply a row's payload to its target
 * table. UpdateSyncSuccess then moves the row to CommitStatus 1, where ListTrackingSyncDone finds
 * it, or UpdateSyncFail counts a failure and leaves it pending. SQL is built separately for SQL
 * Server, SQLite and a default dialect that uses INSERT IGNORE and LIMIT, and each target table's
 * column list is fetched once into a static cache that filters payload keys and checks key column
 * names before they enter any statement.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Tools;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;

namespace Ralvario.Quokka.DataSync.Repository
{
    /// <summary>
    /// TrackingSync仓储实现
    /// </summary>
    public class TrackingSyncRepository : BaseRepository<TrackingSync>, ITrackingSyncRepository
    {
        /// <summary>
        /// 开启系统表字段记录
        /// </summary>
        /// <returns></returns>
        public override bool IsTracking()
        {
            return false;
        }

        /// <summary>
        /// 获取实体列
        /// </summary>
        /// <returns></returns>
        public override string[] ListColumns()
        {
            // Fourteen column names for this entity; TMerchantId and TBranchId are not among them,
            // although other methods here read and write those columns by name.
            return new string[] { "BuzId", "TableName", "TableId", "TableParentId", "DataId", "DataParentId", "OperateType", "OperateAt", "RowsData", "CommitStatus", "CommitAt", "FailCount", "FailMessage", "CreateAt" };
        }

        /// <summary>
        /// 获取任务列表（多商户+多门店运行模式的时候调用）
        /// </summary>
        public IEnumerable<BranchIdentifier> ListTrackingBranchs()
        {
            using (var conn = GetDbConnection())
            {
                // Each merchant and branch pair that still has pending rows (CommitStatus 0)
                // appears once. The connection is disposed on return, which works because Dapper's
                // Query buffers results by default.
                return conn.Query<BranchIdentifier>($"select TMerchantId,TBranchId from {GetTableName()} WHERE CommitStatus=0 GROUP BY TMerchantId,TBranchId");
            }
        }

        /// <summary>
        /// 查询需要同步的任务
        /// </summary>
        /// <param name="take"></param>
        /// <returns></returns>
        public IEnumerable<TrackingSync> ListTrackingSyncToDo(int take)
        {
            using (var conn = GetDbConnection())
            {
                // The same query is written twice because SQL Server limits rows with TOP while
                // the other dialects use LIMIT.
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Only rows created more than five seconds before the current UTC time
                    // qualify, so rows stamped by AddBatch in the last five seconds wait for a
                    // later call. For example, at 12:00:10 the cutoff is 12:00:05. Ordering by
                    // OperateAt and then BuzId replays changes in the order they happened, with
                    // BuzId breaking ties.
                    return conn.Query<TrackingSync>($"SELECT TOP  {take} {GetColumns()} FROM {GetTableName()} WHERE CommitStatus=0 AND CreateAt<'{DateUtils.UtcTime.AddSeconds(-5).ToString("yyyy-MM-dd HH:mm:ss")}' {GetMerSqlCon()} ORDER BY OperateAt,BuzId");
                }
                return conn.Query<TrackingSync>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE CommitStatus=0  AND CreateAt<'{DateUtils.UtcTime.AddSeconds(-5).ToString("yyyy-MM-dd HH:mm:ss")}' {GetMerSqlCon()} ORDER BY OperateAt,BuzId LIMIT {take}");
            }
        }

        /// <summary>
        /// 查询已完成的任务
        /// </summary>
        /// <param name="take"></param>
        /// <param name="operateEndAt"></param>
        /// <returns></returns>
        public IEnumerable<TrackingSync> ListTrackingSyncDone(int take, DateTime operateEndAt)
        {
            using (var conn = GetDbConnection())
            {
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Selects committed rows (CommitStatus 1) whose OperateAt is strictly before
                    // operateEndAt, oldest first. operateEndAt is bound as a parameter, while take
                    // is written into the text.
                    return conn.Query<TrackingSync>($"SELECT TOP  {take} {GetColumns()} FROM {GetTableName()} WHERE CommitStatus=1 {GetMerSqlCon()} AND OperateAt<@OperateEndAt ORDER BY OperateAt,CreateAt", new { OperateEndAt = operateEndAt });
                }
                return conn.Query<TrackingSync>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE CommitStatus=1 {GetMerSqlCon()} AND OperateAt<@OperateEndAt ORDER BY OperateAt,CreateAt LIMIT {take}", new { OperateEndAt = operateEndAt });
            }
        }

        /// <summary>
        /// 批量插入任务（入口任务）
        /// </summary>
        /// <param name="trackingSyncs"></param>
        public void AddBatch(IEnumerable<TrackingSync> trackingSyncs)
        {
            // A null or empty batch returns before any connection is opened, which also guarantees
            // at least one tuple in the default-dialect branch.
            if (trackingSyncs == null || !trackingSyncs.Any())
            {
                return;
            }
            string strSql;

            // Merchant and branch codes come from the current request context, not from the items,
            // so every row in one call gets the same pair.
            string merId = MerchantCodeConvert.ConvertToCode(RequestContext.MerchantId);
            string branchId = MerchantCodeConvert.ConvertToCode(RequestContext.BranchId);

            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                // On SQL Server each item is a separate statement on its own connection, all
                // inside one UnitOfWork. work.Complete is reached only after every item has
                // executed; an exception inside the loop skips it.
                using (UnitOfWork work = new UnitOfWork())
                {
                    foreach (var item in trackingSyncs)
                    {
                        if (StaticConfig.Settings.SupportMultiMerchant)
                        {
                            // The item properties are overwritten so that the @TMerchantId and
                            // @TBranchId parameters bind the request's values.
                            item.TMerchantId = merId;
                            item.TBranchId = branchId;
                            //如果SQLServer不支持insert ignore,要用这句来实现忽略
                            strSql = $"\r\n                            IF NOT EXISTS(SELECT TOP 1 1 FROM {GetTableName()} WHERE BuzId='{item.BuzId}') \r\n                            BEGIN\r\n                                INSERT INTO {GetTableName()}(BuzId, TableName, TableId, TableParentId, DataId, DataParentId, OperateType,OperateAt,RowsData,CreateAt,CommitStatus,{nameof(TrackingSync.TMerchantId)},{nameof(TrackingSync.TBranchId)}) \r\n                                VALUES(@BuzId, @TableName, @TableId, @TableParentId, @DataId, @DataParentId, @OperateType,@OperateAt,@RowsData,@CreateAt,@CommitStatus,@{nameof(TrackingSync.TMerchantId)},@{nameof(TrackingSync.TBranchId)}) \r\n                            END";
                        }
                        else
                        {

                            //如果SQLServer不支持insert ignore,要用这句来实现忽略
                            strSql = $"\r\n                            IF NOT EXISTS(SELECT TOP 1 1 FROM {GetTableName()} WHERE BuzId='{item.BuzId}') \r\n                            BEGIN\r\n                                INSERT INTO {GetTableName()}(BuzId, TableName, TableId, TableParentId, DataId, DataParentId, OperateType,OperateAt,RowsData,CreateAt,CommitStatus) \r\n                                VALUES(@BuzId, @TableName, @TableId, @TableParentId, @DataId, @DataParentId, @OperateType,@OperateAt,@RowsData,@CreateAt,@CommitStatus) \r\n                            END";
                        }
                        // CreateAt is stamped with UTC now just before each insert. It is the
                        // value the five-second cutoff in ListTrackingSyncToDo compares against.
                        item.CreateAt = DateUtils.UtcTime;
                        using (var conn = GetDbConnection())
                        {
                            conn.Execute(strSql, item);
                        }
                    }
                    work.Complete();
                }
            }
            else if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                // SQLite knows neither INSERT IGNORE nor IF ... BEGIN: a BuzId already there is
                // skipped by NOT EXISTS.
                string[] columns = { nameof(TrackingSync.BuzId), nameof(TrackingSync.TableName), nameof(TrackingSync.TableId), nameof(TrackingSync.TableParentId), nameof(TrackingSync.DataId), nameof(TrackingSync.DataParentId), nameof(TrackingSync.OperateType), nameof(TrackingSync.OperateAt), nameof(TrackingSync.RowsData), nameof(TrackingSync.CreateAt), nameof(TrackingSync.CommitStatus) };
                // One parameterized statement serves all items, because Dapper runs a command once
                // per element when given a collection. Only the eleven listed columns are written.
                strSql = $"INSERT INTO {GetTableName()}({GetInsertColumns(columns)}) SELECT {GetInsertColumnParams(columns)} WHERE NOT EXISTS(SELECT 1 FROM {GetTableName()} WHERE BuzId=@BuzId)";
                foreach (var item in trackingSyncs)
                {
                    item.TMerchantId = merId;
                    item.TBranchId = branchId;
                    // CreateAt must be set on every item before Execute, because the shared
                    // statement binds it from each item in turn.
                    item.CreateAt = DateUtils.UtcTime;
                }
                using (var conn = GetDbConnection())
                {
                    conn.Execute(strSql, trackingSyncs);
                }
            }
            else
            {
                // The default dialect builds a single multi-row INSERT IGNORE with every value
                // written inline as quoted text, not as parameters. String fields therefore pass
                // through MySqlTextChange first.
                StringBuilder sb = new StringBuilder();
                if (StaticConfig.Settings.SupportMultiMerchant)
                {

                    sb.AppendFormat("INSERT IGNORE INTO {0}({1}, {2}, {3}, {4}, {5}, {6}, {7},{8},{9},{10},{11},{12},{13},{14}) VALUES ", GetTableName(), nameof(TrackingSync.BuzId), nameof(TrackingSync.TableName), nameof(TrackingSync.TableId), nameof(TrackingSync.TableParentId), nameof(TrackingSync.DataId), nameof(TrackingSync.DataParentId), nameof(TrackingSync.OperateType), nameof(TrackingSync.OperateAt), nameof(TrackingSync.RowsData), nameof(TrackingSync.CreateAt), nameof(TrackingSync.CommitStatus), nameof(TrackingSync.TMerchantId), nameof(TrackingSync.TBranchId));

                }
                else
                {
                    sb.AppendFormat("INSERT IGNORE INTO {0}({1}, {2}, {3}, {4}, {5}, {6}, {7},{8},{9},{10},{11}) VALUES ", GetTableName(), nameof(TrackingSync.BuzId), nameof(TrackingSync.TableName), nameof(TrackingSync.TableId), nameof(TrackingSync.TableParentId), nameof(TrackingSync.DataId), nameof(TrackingSync.DataParentId), nameof(TrackingSync.OperateType), nameof(TrackingSync.OperateAt), nameof(TrackingSync.RowsData), nameof(TrackingSync.CreateAt), nameof(TrackingSync.CommitStatus));

                }
                // One timestamp, with milliseconds, is shared by all rows of the batch, and
                // CommitStatus is written as the literal 0.
                var now = DateUtils.UtcTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                foreach (var item in trackingSyncs)
                {
                    if (StaticConfig.Settings.SupportMultiMerchant)
                    {
                        // Thirteen quoted values match the thirteen columns in the header.
                        // Merchant and branch here come from the request context and are not
                        // copied onto the items.
                        sb.AppendFormat("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}'),",
                           item.BuzId, MySqlTextChange(item.TableName), MySqlTextChange(item.TableId), MySqlTextChange(item.TableParentId), MySqlTextChange(item.DataId), MySqlTextChange(item.DataParentId), (int)item.OperateType, item.OperateAt.ToString("yyyy-MM-dd HH:mm:ss.fff"), MySqlTextChange(item.RowsData), now, 0, MySqlTextChange(merId), MySqlTextChange(branchId));
                    }
                    else
                    {

                        // Eleven values match the eleven-column header built when
                        // SupportMultiMerchant is off.
                        sb.AppendFormat("('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}'),",
                            item.BuzId, MySqlTextChange(item.TableName), MySqlTextChange(item.TableId), MySqlTextChange(item.TableParentId), MySqlTextChange(item.DataId), MySqlTextChange(item.DataParentId), (int)item.OperateType, item.OperateAt.ToString("yyyy-MM-dd HH:mm:ss.fff"), MySqlTextChange(item.RowsData), now, 0);
                    }

                }
                var mysql = sb.ToString();
                // Every tuple ends with a comma, so cutting at the last comma drops only the final
                // one; for example "VALUES ('a'),('b')," becomes "VALUES ('a'),('b')".
                strSql = mysql.Substring(0, mysql.LastIndexOf(','));
                using (var conn = GetDbConnection())
                {
                    // No parameters are passed, since every value is already in the text.
                    conn.Execute(strSql, null);
                }
            }
        }
        /// <summary>
        /// Prepares text for a single-quoted literal by doubling single quotes and backslashes; for
        /// example O'Neil\x becomes O''Neil\\x. Null, empty or whitespace-only input comes back
        /// unchanged, and AppendFormat writes a null argument as an empty string between the
        /// quotes.
        /// </summary>
        private string MySqlTextChange(string rowsData)
        {
            if (string.IsNullOrWhiteSpace(rowsData))
            {
                return rowsData;
            }
            return rowsData.Replace("'", "''").Replace("\\", "\\\\");
        }

        /// <summary>
        /// 新增行数据
        /// </summary>
        /// <param name="trackingSync"></param>
        /// <param name="dtColKeyValues"></param>
        public void InsertRowsData(TrackingSync trackingSync, IList<Dictionary<string, object>> dtColKeyValues)
        {
            // The table to write into is taken from the tracking row itself, not from this
            // repository's own table.
            string tableName = trackingSync.GetTableName();
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.MySql)
            {
                foreach (var item in dtColKeyValues)
                {
                    // Payload keys that are not columns of the target table are dropped, and a
                    // payload with no matching key at all is skipped.
                    var columns = ResetColumns(tableName, item);
                    if (columns == null || columns.Count() == 0)
                    {
                        continue;
                    }
                    // The expando holds the filtered payload plus the row's TMerchantId and
                    // TBranchId, so the generated parameters can bind any of those names.
                    dynamic data = ToDynamic(trackingSync, columns);
                    List<string> columnNames = columns.Select(x => x.Key).ToList();
                    using (var conn = GetDbConnection())
                    {
                        //INSERT IGNORE会忽略数据库中已经存在的数据，如果数据库没有数据，就插入新的数据，
                        string cmd = $"INSERT IGNORE INTO {tableName}({GetInsertColumns(columnNames, false)}) VALUES({GetInsertColumnParams(columnNames, false)})";
                        // The cast to object is needed because extension methods such as Execute
                        // cannot be called with a dynamic argument.
                        conn.Execute(cmd, (object)data);

                    }
                }
            }
            else
            {
                foreach (var item in dtColKeyValues)
                {
                    var columns = ResetColumns(tableName, item);
                    if (columns == null || columns.Count() == 0)
                    {
                        continue;
                    }
                    dynamic data = ToDynamic(trackingSync, columns);
                    List<string> columnNames = columns.Select(x => x.Key).ToList();
                    string cmd = "";
                    // With no parent id, existence is checked on TableId alone; otherwise
                    // TableParentId must match as well. GetMerSqlCon is appended to that check.
                    if (string.IsNullOrWhiteSpace(trackingSync.DataParentId))
                    {
                        // EnsureColumns throws ArgumentException if the key column is null or
                        // missing from the table, before the name is placed into SQL text.
                        EnsureColumns(tableName, trackingSync.TableId);
                        //如果已经存在则忽略,不存在则新增
                        cmd = $"IF NOT EXISTS (select top 1 1 from {tableName} where {trackingSync.TableId} =@{trackingSync.TableId} " + GetMerSqlCon() +
                             $") BEGIN {string.Format("INSERT INTO {0}({1}) VALUES({2})", tableName, GetInsertColumns(columnNames, false), GetInsertColumnParams(columnNames, false))} END";
                    }
                    else
                    {
                        // Both key names must exist in the table, because both go into the
                        // existence check.
                        EnsureColumns(tableName, trackingSync.TableId, trackingSync.TableParentId);
                        cmd = $"IF NOT EXISTS (select top 1 1 from {trackingSync.GetTableName()} where {trackingSync.TableId} =@{trackingSync.TableId} AND {trackingSync.TableParentId}=@{trackingSync.TableParentId} " + GetMerSqlCon() +
                            $") BEGIN {string.Format("INSERT INTO {0}({1}) VALUES({2})", tableName, GetInsertColumns(columnNames, false), GetInsertColumnParams(columnNames, false))} END";
                    }
                    // For SQLite the command built above is replaced. The branch above still runs
                    // first, so EnsureColumns has already validated the key names.
                    if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                    {
                        // SQLite has no IF ... BEGIN: the row goes in where no row has its key.
                        string parentCon = string.IsNullOrWhiteSpace(trackingSync.DataParentId) ? "" : $" AND {trackingSync.TableParentId}=@{trackingSync.TableParentId}";
                        // The row is inserted only when the NOT EXISTS subquery finds no row with
                        // the same key values. The parent condition is added exactly when
                        // DataParentId is non-blank, as in the branch above.
                        cmd = $"INSERT INTO {tableName}({GetInsertColumns(columnNames, false)}) SELECT {GetInsertColumnParams(columnNames, false)} WHERE NOT EXISTS (SELECT 1 FROM {tableName} WHERE {trackingSync.TableId}=@{trackingSync.TableId}{parentCon} {GetMerSqlCon()})";
                    }

                    using (var conn = GetDbConnection())
                    {
                        conn.Execute(cmd, (object)data);

                    }
                }
            }

        }

        /// <summary>
        /// 重置column
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dtColKeyValue"></param>
        /// <returns></returns>
        private IEnumerable<KeyValuePair<string, object>> ResetColumns(string tableName, Dictionary<string, object> dtColKeyValue)
        {
            // The column list comes from the shared cache, so only the first call per table name
            // queries the database.
            IEnumerable<string> cols = GetTableColumns(tableName);
            // Matching ignores case, and each payload key keeps its own spelling. For example,
            // with table column Name, the payload keys NAME and Extra give only NAME. The result
            // is lazy and is evaluated again each time a caller enumerates it.
            return dtColKeyValue.Where(x => cols.Any(c => c.ToLower() == x.Key.ToLower())).Select(x => x);
        }

        /// <summary>
        /// 校验列名存在于表中
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnNames"></param>
        private void EnsureColumns(string tableName, params string[] columnNames)
        {
            var cols = GetTableColumns(tableName);
            foreach (var name in columnNames)
            {
                // A null name also throws, so an unset TableId or TableParentId stops the method
                // before any command runs.
                if (name == null || !cols.Any(c => c.Equals(name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ArgumentException($"Column '{name}' does not exist in table '{tableName}'.");
                }
            }
        }

        /// <summary>
        /// 获取表的列
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private IEnumerable<string> GetTableColumns(string tableName)
        {
            IEnumerable<string> cols = null;
            // The cache key is the table name exactly as given, and Dictionary compares it
            // case-sensitively, so Orders and orders are cached separately.
            if (table_Columns.ContainsKey(tableName))
            {
                cols = table_Columns[tableName];
            }
            else
            {
                using (var conn = GetDbConnection())
                {
                    string strSql = "";
                    if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                    {
                        //获取表信息
                        strSql = "select column_name from information_schema.columns where table_name = @TableName AND TABLE_CATALOG=@Database";
                    }
                    else if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                    {
                        strSql = "select name from pragma_table_info(@TableName)";
                    }
                    else
                    {
                        strSql = "select column_name from information_schema.columns where table_name = @TableName AND TABLE_SCHEMA=@Database";
                    }

                    // The result is cached even when it is empty, so a table with no columns found
                    // stays empty until the process restarts.
                    cols = conn.Query<string>(strSql, new { TableName = tableName, Database = conn.Database });
                    table_Columns.Add(tableName, cols);
                }

            }
            return cols;
        }

        /// <summary>
        /// 缓存
        /// </summary>
        private static IDictionary<string, IEnumerable<string>> table_Columns = new Dictionary<string, IEnumerable<string>>();

        /// <summary>
        /// 修改行数据
        /// </summary>
        /// <param name="trackingSync"></param>
        /// <param name="dtColKeyValues"></param>
        public void UpdateRowsData(TrackingSync trackingSync, IList<Dictionary<string, object>> dtColKeyValues)
        {
            string tableName = trackingSync.GetTableName();
            foreach (var item in dtColKeyValues)
            {
                var columns = ResetColumns(tableName, item);
                if (columns == null || columns.Count() == 0)
                {
                    continue;
                }

                dynamic data = ToDynamic(trackingSync, columns);
                List<string> columnNames = null;
                // For itemgrouptable every matched column goes into SET, including the keys. For
                // any other table, TableId and TableParentId are removed so that the keys appear
                // only in the WHERE clause.
                if (tableName.Equals("itemgrouptable", StringComparison.OrdinalIgnoreCase))
                {
                    columnNames = columns.Select(x => x.Key).ToList();
                }
                else
                {
                    columnNames = columns.Select(x => x.Key).Where(x => !x.Equals(trackingSync.TableId, StringComparison.OrdinalIgnoreCase) && !x.Equals(trackingSync.TableParentId, StringComparison.OrdinalIgnoreCase)).ToList();
                }

                // A payload with nothing left to set is skipped.
                if (columnNames.Any())
                {
                    //如果ID不存在提交过去也无法更新数据到表
                    string strId = "";
                    // The id is read from the payload under the TableId key, using the payload
                    // dictionary's own comparer. A missing or blank id skips the row, since the
                    // UPDATE would have nothing to match.
                    if (item.TryGetValue(trackingSync.TableId, out var id))
                    {
                        strId = id.ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(strId))
                    {
                        string cmd = "";
                        // Three cases. With no parent column, rows are matched by id. With a
                        // parent column but no DataId, every row under that parent is updated.
                        // With both, the id and the parent must both match.
                        if (string.IsNullOrWhiteSpace(trackingSync.TableParentId))
                        {
                            EnsureColumns(tableName, trackingSync.TableId);
                            // SyncDataId is a parameter name separate from the payload keys, so
                            // the WHERE value cannot collide with a SET parameter for the same
                            // column.
                            data.SyncDataId = strId;
                            cmd = string.Format("UPDATE {0} SET {1} WHERE {2} = @SyncDataId {3}", tableName, GetUpdateColumnParams(columnNames), trackingSync.TableId, GetMerSqlCon());
                        }
                        else if (string.IsNullOrWhiteSpace(trackingSync.DataId))
                        {
                            EnsureColumns(tableName, trackingSync.TableParentId);
                            // Spaces are removed from the parent id before binding; for example "1
                            // 2" becomes "12".
                            data.SyncDataParentId = trackingSync.DataParentId.Replace(" ", "");
                            cmd = string.Format("UPDATE {0} SET {1} WHERE {2}=@SyncDataParentId {3}", tableName, GetUpdateColumnParams(columnNames), trackingSync.TableParentId, GetMerSqlCon());

                        }
                        else
                        {
                            EnsureColumns(tableName, trackingSync.TableId, trackingSync.TableParentId);
                            data.SyncDataId = strId;
                            data.SyncDataParentId = trackingSync.DataParentId.Replace(" ", "");
                            cmd = string.Format("UPDATE {0} SET {1} WHERE {2} =@SyncDataId AND {3}=@SyncDataParentId {4}", tableName, GetUpdateColumnParams(columnNames), trackingSync.TableId, trackingSync.TableParentId, GetMerSqlCon());
                        }

                        using (var conn = GetDbConnection())
                        {
                            conn.Execute(cmd, (object)data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除行数据
        /// </summary>
        /// <param name="trackingSync"></param>
        public void DeleteRowsData(TrackingSync trackingSync)
        {
            IList<string> dataIds = null;
            // A DataId containing a comma is split into a list with empty pieces dropped; for
            // example "5,7," gives 5 and 7. A single id leaves dataIds null, which selects the "=
            // @Id" form.
            if (!string.IsNullOrWhiteSpace(trackingSync.DataId) && trackingSync.DataId.IndexOf(",") != -1)
            {
                dataIds = trackingSync.DataId.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            string tableName = trackingSync.GetTableName();
            string cmd;
            if (string.IsNullOrWhiteSpace(trackingSync.TableParentId))
            {
                EnsureColumns(tableName, trackingSync.TableId);
                if (dataIds != null)
                {
                    // Dapper expands IN @Ids into one parameter per list element.
                    cmd = $"DELETE FROM {tableName} WHERE {trackingSync.TableId} IN @Ids {GetMerSqlCon()}";
                }
                else
                {
                    cmd = $"DELETE FROM {tableName} WHERE {trackingSync.TableId} = @Id {GetMerSqlCon()}";
                }
            }
            else if (string.IsNullOrWhiteSpace(trackingSync.DataId))
            {
                // With a parent column but no DataId, every row under the parent is deleted.
                EnsureColumns(tableName, trackingSync.TableParentId);
                cmd = $"DELETE FROM {tableName} WHERE {trackingSync.TableParentId} = @ParentId {GetMerSqlCon()}";
            }
            else
            {
                EnsureColumns(tableName, trackingSync.TableId, trackingSync.TableParentId);
                if (dataIds != null)
                {
                    cmd = $"DELETE FROM {tableName} WHERE {trackingSync.TableId} IN @Ids AND {trackingSync.TableParentId}=@ParentId {GetMerSqlCon()}";
                }
                else
                {
                    cmd = $"DELETE FROM {tableName} WHERE {trackingSync.TableId} = @Id AND {trackingSync.TableParentId}=@ParentId {GetMerSqlCon()}";
                }
            }
            using (var conn = GetDbConnection())
            {
                // The anonymous object carries all three values, and each command refers only to
                // the ones it needs.
                conn.Execute(cmd, new { Id = trackingSync.DataId, Ids = dataIds, ParentId = trackingSync.DataParentId });
            }
        }

        /// <summary>
        /// 将KeyValue转为动态类型
        /// </summary>
        /// <param name="kv"></param>
        /// <returns></returns>
        private dynamic ToDynamic(TrackingSync trackingSync, IEnumerable<KeyValuePair<string, object>> kv)
        {
            // Payload pairs are added through the expando's dictionary interface, so column names
            // become member names. The assignments that follow then replace any payload values for
            // TMerchantId and TBranchId with the tracking row's values.
            dynamic d = new System.Dynamic.ExpandoObject();
            foreach (KeyValuePair<string, object> kvp in kv)
            {
                ((ICollection<KeyValuePair<string, object>>)d).Add(kvp);
            }
            d.TMerchantId = trackingSync.TMerchantId;
            d.TBranchId = trackingSync.TBranchId;
            return d;
        }

        /// <summary>
        /// 修改成功结果
        /// </summary>
        /// <param name="buzId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public int UpdateSyncSuccess(long buzId, string message)
        {
            // CommitStatus=0 in the WHERE means only a pending row changes. The returned count is
            // 0 when the row is missing or already committed.
            string cmd = $"UPDATE {GetTableName()} SET CommitAt=@CommitAt,CommitStatus=@CommitStatus,FailMessage=@FailMessage WHERE {GetTableId()} = @BuzId AND CommitStatus=0 {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Execute(cmd, new { CommitAt = DateUtils.LocalTime, CommitStatus = 1, BuzId = buzId, FailMessage = message });
            }
        }

        /// <summary>
        /// 修改失败结果
        /// </summary>
        /// <param name="trackingSync"></param>
        /// <returns></returns>
        public int UpdateSyncFail(TrackingSync trackingSync)
        {
            // FailCount is incremented in SQL, not from the entity's value. The row stays at
            // CommitStatus 0, so ListTrackingSyncToDo returns it again. Dapper binds @FailMessage
            // and @BuzId from the entity's properties.
            string cmd = $"UPDATE {GetTableName()} SET FailCount=FailCount+1,FailMessage=@FailMessage WHERE {GetTableId()} = @BuzId AND CommitStatus=0 {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Execute(cmd, trackingSync);
            }
        }
    }
}
