/*
 * Prepares a SQL Server database for change tracking. It creates the SyncTableLog queue table and
 * the SyncDataTable registry, adds a primary key to a table that has none, and installs or drops a
 * per-table trigger that writes one SyncTableLog row per changed key. Most table operations first
 * look up the primary key column through getPrimaryKeyName and do nothing when none is found, so
 * CreateTableKey is what lets a keyless table take part. InitData queues every existing row as an
 * initial insert, and the other methods answer questions about whether a table, a column or the
 * connection exists. Each method opens and disposes its own connection from GetDbConnection.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Linq;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System.Data;

namespace Ralvario.Kangaroo.Sync.Repository
{
    public class InitialDataRepository : AbstractRepository,IInitialDataRepository
    {
        /// <summary>
        /// Runs the text as a single batch with no parameters, and the connection is disposed when
        /// the call returns.
        /// </summary>
        public void ExcuteSql(string sql)
        {
            using (var connection = GetDbConnection())
            {
                connection.Execute(sql);
            }
        }

        public void CreateInitTable()
        {
            // Both CREATE TABLE blocks sit behind existence checks, so repeated calls leave
            // existing tables and their rows untouched. SyncStatus and IsInitialData default to 0,
            // so rows written by the trigger, which omits those columns, get 0 in both.
            string sql = @"IF (NOT EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'SyncTableLog')))
BEGIN

IF (EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'DF_SyncTableLog_IsInitialData')))
ALTER TABLE [dbo].[SyncTableLog] DROP CONSTRAINT [DF_SyncTableLog_IsInitialData]

IF (EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'DF_SyncTableItem_SyncStatus')))
ALTER TABLE [dbo].[SyncTableLog] DROP CONSTRAINT [DF_SyncTableItem_SyncStatus]


SET ANSI_NULLS ON

SET QUOTED_IDENTIFIER ON

CREATE TABLE [dbo].[SyncTableLog](
	[id] [bigint] IDENTITY(1,1) NOT NULL,
	[TableName] [nvarchar](100) NOT NULL,
	[TriggerName] [nvarchar](100) NULL,
	[KeyName] [nvarchar](50) NULL,
	[SyncStatus] [int] NOT NULL,
	[TableKeyInfo] [nvarchar](50) NULL,
	[OperateType] [nvarchar](50) NULL,
	[OperateAt] [datetime] NOT NULL,
	[SyncAt] [datetime] NULL,
	[FailCount] [int] NOT NULL,
	[Msg] [nvarchar](100) NULL,
	[IsInitialData] [int] NOT NULL,
 CONSTRAINT [PK_SyncTableItem] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)
) ON [PRIMARY]

ALTER TABLE [dbo].[SyncTableLog] ADD  CONSTRAINT [DF_SyncTableItem_SyncStatus]  DEFAULT ((0)) FOR [SyncStatus]
ALTER TABLE [dbo].[SyncTableLog] ADD  CONSTRAINT [DF_SyncTableLog_IsInitialData]  DEFAULT ((0)) FOR [IsInitialData]
END

IF (NOT EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'SyncDataTable')))
BEGIN

SET ANSI_NULLS ON

SET QUOTED_IDENTIFIER ON

CREATE TABLE [dbo].[SyncDataTable](
	[TableName] [nvarchar](50) NOT NULL,
	[DataReadyTime] [datetime] NULL,
	[SyncInitTime] [datetime] NULL,
	[Status] [int] NULL,
 CONSTRAINT [PK_SyncDataTable] PRIMARY KEY CLUSTERED 
(
	[TableName] ASC
)
) ON [PRIMARY]
END";
            this.ExcuteSql(sql);

        }

        public void CreateTableKey(string tableName)
        {
            // Runs only when no primary key column is found. It adds a bigint identity column PId
            // and makes it the clustered primary key, and SQL Server fills PId for the existing
            // rows, so a table of 3 rows gets PId values 1 to 3.
            if (string.IsNullOrEmpty(getPrimaryKeyName(tableName)))
            {
                string ky = "PId";
                string sql = $@"
                        ALTER TABLE dbo.[{EscapeName(tableName)}] add {ky} bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.[{EscapeName(tableName)}] ADD CONSTRAINT [PK_{EscapeName(tableName)}_{ky}_SS] PRIMARY KEY CLUSTERED ({ky})";
                using (var connection = GetDbConnection())
                {

                    IDbCommand cmd = connection.CreateCommand();
                    cmd.Connection = connection;
                    connection.Open();
                    // Uses a 480-second timeout instead of the provider default, because adding an
                    // identity column and a clustered key rewrites every row of the table.
                    cmd.CommandTimeout = 480;
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                    connection.Close();
                }
            }
        }

        private string getPrimaryKeyName(string tableName)
        {

            // Finds the columns of the table's PK constraint by joining the constraint object to
            // its index and index keys in the legacy system views. The result is null when the
            // table has no primary key or does not exist. With a composite key only one column is
            // returned, and no ORDER BY decides which one.
            string sqlPri = @"select COL_NAME(object_id(@TableName),c.colid)
                        from sysobjects a,sysindexes b, sysindexkeys c
                         where a.name = b.name and b.id = c.id and b.indid = c.indid
                        and a.xtype = 'PK' and a.parent_obj = object_id(@TableName)
                        and c.id = object_id(@TableName)";
            using (var connection = GetDbConnection())
            {
                connection.Open();
                var result = connection.Query<string>(sqlPri, new { TableName = tableName });
                return result.FirstOrDefault();
            }
        }

        private static string EscapeName(string name)
        {
            // Doubles closing brackets so a name can sit inside [ ], so a]b becomes [a]]b]. A null
            // name stays null.
            return name?.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes so a value can sit inside a '...' literal, so it's becomes
            // it''s.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// 删除监视触发器
        /// </summary>
        public void RemoveTrigger(string tableName)
        {
            // The drop happens only while the table still has a primary key, the same condition
            // under which CreateTrigger builds the trigger.
            var ky = getPrimaryKeyName(tableName);
            if (!string.IsNullOrEmpty(ky))
            {
                // The name is bracket-escaped and then quote-escaped because it sits inside
                // brackets within an N'' literal. The check uses the lowercased table name, which
                // is the form CreateTrigger puts in the trigger name.
                string sql = $@"
                IF (EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'[dbo].[tr_sync_trigger_{EscapeLiteral(EscapeName(tableName.ToLower()))}]') AND OBJECTPROPERTY(id, N'IsTrigger') = 1))
                DROP TRIGGER [dbo].[tr_sync_trigger_{EscapeName(tableName)}]";
                using (var connection = GetDbConnection())
                {
                    connection.Execute(sql);
                };
            }
        }

        /// <summary>
        /// 创建监视触发器
        /// </summary>

        public void CreateTrigger(string tableName)
        {
            var ky = getPrimaryKeyName(tableName);
            if (!string.IsNullOrEmpty(ky))
            {
                // CREATE TRIGGER has no existence check here, so it throws if the trigger already
                // exists. The trigger classifies the statement by which pseudo-tables give a key:
                // only inserted means insert, both mean update, and only deleted means delete. It
                // then logs one row per affected row, with that row's key in TableKeyInfo.
                // @insertId and @deletedId each come from a single row and only choose the
                // operation. If that chosen key is 0 or below, @pid stays null and nothing is
                // logged.
                string sql = $@"CREATE TRIGGER [dbo].[tr_sync_trigger_{EscapeName(tableName.ToLower())}]
                    ON [dbo].[{EscapeName(tableName)}]
                    FOR INSERT, UPDATE, DELETE
                    AS
                    IF @@ROWCOUNT = 0
                        RETURN

                    SET NOCOUNT ON 
	                    DECLARE 
	                    @insertId bigint,
	                    @deletedId bigint,
	                    @table_name nvarchar(100),
	                    @trigger_name nvarchar(100),
	                    @OperateType nvarchar(10),
	                    @key_name nvarchar(50),
	                    @pid bigint
	                    
	                    set @table_name='{EscapeLiteral(tableName)}'
	                    set @trigger_name='tr_sync_trigger_{EscapeLiteral(tableName.ToLower())}'
	                    set @key_name='{EscapeLiteral(ky)}'
	                    
	                    SELECT @insertId=[{EscapeName(ky)}] FROM inserted
	                    SELECT @deletedId=[{EscapeName(ky)}] from deleted
	                    
	                    print (@insertId)
	                    print (@deletedId)
	                    
	                    IF @insertId>0 AND @deletedId is null
	                    BEGIN
	                    set @pid=@insertId
	                    set @OperateType='insert'
	                    END
	                    if @insertId>0 AND @deletedId>0
	                    BEGIN
	                    set @pid=@insertId
	                    set @OperateType='update'
	                    END
	                    if @insertId is null AND @deletedId>0
	                    BEGIN
	                    set @pid=@deletedId
	                    set @OperateType='delete'
	                    END
		IF @pid>0
		BEGIN
			if @OperateType='delete' 
			begin
			INSERT INTO dbo.SyncTableLog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount)    
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),[{EscapeName(ky)}],0 FROM deleted
			end
			if @OperateType='insert' or @OperateType='update'
			begin
			INSERT INTO dbo.SyncTableLog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount)    
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),[{EscapeName(ky)}],0 FROM inserted
			end
		END";
                using (var connection = GetDbConnection())
                {
                    connection.Execute(sql);
                };
            }
        }

        /// <summary>
        /// 初始化历史数据加入队列
        /// </summary>
        public void InitData(string tableName)
        {
            if (!IsTableExist(tableName))
                return;
            // Rebuilds this table's initial-load queue. Earlier IsInitialData=1 rows for the table
            // are deleted first, so a second run does not double the queue. It then adds one
            // 'Insert' row per table row with SyncStatus 0 and the row's key, so a 500-row table
            // yields 500 entries. Rows written by the trigger, with IsInitialData 0, are kept.
            var ky = getPrimaryKeyName(tableName);
            if (!string.IsNullOrEmpty(ky))
            {
                using (var connection = GetDbConnection())
                {
                    string sql = $@"
                    DELETE FROM SyncTableLog WHERE IsInitialData=1 and TableName ='{EscapeLiteral(tableName)}'
                    INSERT INTO SyncTableLog(TableName,KeyName,TriggerName,SyncStatus,OperateType,OperateAt, TableKeyInfo , IsInitialData, FailCount)
                   SELECT '{EscapeLiteral(tableName)}','{EscapeLiteral(ky)}','InitData',0,'Insert',getdate(),[{EscapeName(ky)}],1,0 FROM [{EscapeName(tableName)}];";
                    IDbCommand cmd = connection.CreateCommand();
                    cmd.Connection = connection;
                    connection.Open();
                    // Uses the same long timeout as CreateTableKey, because the INSERT...SELECT
                    // writes one log row for each table row.
                    cmd.CommandTimeout = 480;
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 检查数据表是否存在
        /// </summary>
        public bool IsTableExist(string tableName)
        {
            using (var connection = GetDbConnection())
            {
                connection.Open();
                // Matches any sysobjects entry with that name, not only user tables, so a view or
                // procedure with the same name also counts as existing.
                string sql = "select count(1) from sysobjects where name = @TableName";
                var result = connection.Query<int>(sql, new { TableName = tableName }).FirstOrDefault();
                if (result > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 判断列名是否存在
        /// </summary>

        public bool IsColumnExist(string tableName,string colunmName)
        {
            using (var connection = GetDbConnection())
            {
                connection.Open();
                // Dapper maps the first column of the matched syscolumns row to a string. When
                // nothing matches, FirstOrDefault returns null and the method returns false.
                string sql = @"select * from syscolumns   
                       where id=object_id(@TableName) and name=@ColumnName;";
                var result = connection.Query<string>(sql, new { TableName = tableName, ColumnName = colunmName }).FirstOrDefault();
                if (result != null && !result.Equals(""))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        public bool ValidateConnection()
        {
            // Any exception while creating or opening the connection, such as a bad connection
            // string or an unreachable server, is returned as false instead of being thrown.
            try
            {
                using (var connection = GetDbConnection())
                {
                    connection.Open();
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        return true;
                    }
                    else
                        return false;
                }
               
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 加载所有库表
        /// </summary>
        public IEnumerable<string> AllDBName()
        {
            using (var connection = GetDbConnection())
            {
                // Returns the names of user tables (xtype 'U') that are not shipped by Microsoft.
                // Dapper's default buffered query reads every row before the connection is
                // disposed.
                string sql = "SELECT OBJECT_NAME (id) FROM sysobjects WHERE xtype = 'U' AND OBJECTPROPERTY (id, 'IsMSShipped') = 0";
                return connection.Query<string>(sql);
            }
        }

        /// <summary>
        /// 检查系统是否已经初始化
        /// </summary>
        public bool CheckIsInitialized()
        {   
            // The database counts as initialized once any object named SyncTableLog exists, which
            // CreateInitTable creates. SyncDataTable is not checked.
            var sql = @"select count(1) from sysobjects where name = 'SyncTableLog'";
            using (var connection = GetDbConnection())
            {
                if (connection.Query<int>(sql).FirstOrDefault() == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 清空表
        /// </summary>
        public void TruncateTable(string tableName)
        {
            // Returns silently when the table is missing. TRUNCATE removes all rows and resets any
            // identity seed, and 480 is passed as Dapper's commandTimeout argument.
            if (!IsTableExist(tableName))
                return;
            string sql = $"truncate table [{EscapeName(tableName)}]";
            using (var connection = GetDbConnection())
            {
                connection.Execute(sql, null ,null, 480 ,null);
            }
        }
    }
}
