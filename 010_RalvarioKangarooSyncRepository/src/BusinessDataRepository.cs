/*
 * Provides data access for a table sync service using Dapper. It reads rows of any business table,
 * and keeps a SyncDataTable row per synced table and a SyncTableLog row per changed row key. It
 * sets up change capture on source tables and reads system parameters by type. The setup runs in
 * steps: CreateInitTable builds the two bookkeeping tables on SQL Server, CreateTableKey adds a
 * PId identity key where a table has none, CreateTrigger installs triggers that append
 * SyncTableLog rows on every insert, update and delete, and InitData seeds SyncTableLog with every
 * existing row. Most methods branch on the static DatabaseType setting, using sysobjects-family
 * catalogs on SQL Server and sqlite_master on SQLite. Each method takes its own connection from
 * GetDbConnection inside a using block.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    /// <summary>
    /// Reads rows of arbitrary tables into untyped DataTables, so callers can copy data without
    /// knowing its schema.
    /// </summary>
    public class BusinessDataRepository : AbstractRepository, IBusinessDataRepository
    {
        public DataTable listSyncDataTable(string tableName, string keyName, IList<string> keyIdList)
        {
            string strSql = string.Format("SELECT * FROM {0} WHERE {1} IN @KeyIds", tableName, keyName);
            using (IDbConnection dbCon = GetDbConnection())
            {
                DataTable dataTable = new DataTable();
                try
                {
                    dataTable.Load(dbCon.ExecuteReader(strSql, new { KeyIds = keyIdList }));
                }
                catch (DataException dex)
                {

                    // A DataException is handled without rethrowing, and the possibly partial
                    // table is still returned. When the table has no row errors, nothing at all is
                    // traced.
                    if (dataTable.HasErrors)
                    {
                        DataRow[]Errors;

                        StringBuilder builder = new StringBuilder();

                        Errors = dataTable.GetErrors();

                        for (int i = 0; i < Errors.Length; i++)
                        {
                            foreach (DataColumn column in dataTable.Columns)
                            {
                                // GetColumnError gives an empty string for a column without an
                                // error, so every column name is appended for each error row.
                                // Entries have no separator between them.
                                builder.Append(column.ColumnName + " " + Errors[i].GetColumnError(column));
                            }
                            // Clearing the row errors after they are traced means the returned
                            // table no longer reports HasErrors.
                            Errors[i].ClearErrors();
                        }
                        Trace.WriteLine(builder.ToString());
                        Trace.WriteLine(dex.ToString());
                    }
                }
                return dataTable;
            }
        }
        /// <summary>
        /// Loads the whole named table with no filter, which suits small script or lookup tables.
        /// </summary>
        public DataTable ListScriptData(string tableName)
        {
            string strSql = string.Format("SELECT * FROM {0}", tableName);
            using (IDbConnection dbCon = GetDbConnection())
            {
                DataTable dataTable = new DataTable();
                dataTable.Load(dbCon.ExecuteReader(strSql));
                return dataTable;
            }
        }

    }
    /// <summary>
    /// Keeps one SyncDataTable row per synced table, recording its status and its ready and
    /// initial-sync times.
    /// </summary>
    public class SyncDataTableRepository : BaseRepository<SyncDataTable>, ISyncDataTableRepository
    {
        /// <summary>
        /// Empties both SyncDataTable and the SyncTableLog change log. The two deletes are separate
        /// statements with no transaction around them.
        /// </summary>
        public void clearData()
        {
            using (IDbConnection dbCon = GetDbConnection())
            {
                dbCon.Execute("delete from SyncDataTable");
                dbCon.Execute("delete from SyncTableLog");
            }
        }
        /// <summary>
        /// The SyncDataTable column names this repository maps, supplied as the override of the
        /// base repository's list.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[]{
               "TableName","DataReadyTime","SyncInitTime","Status"
            };
        }

        /// <summary>
        /// Writes the initial-load status and times of one table.
        /// </summary>
        public void UpdateInitStatus(SyncDataTable syncDataTable)
        {
            using (IDbConnection dbCon = GetDbConnection())
            {
                // Matches on TableName, the table's primary key. When no row has that name, the
                // update changes nothing and no error is raised. Each property of the anonymous
                // object binds to the @ parameter of the same name.
                dbCon.Execute("update SyncDataTable set Status=@Status, DataReadyTime=@DataReadyTime, SyncInitTime=@SyncInitTime where TableName=@TableName",
                    new { syncDataTable.Status, syncDataTable.DataReadyTime, syncDataTable.SyncInitTime, syncDataTable.TableName });
            }
        }
        
    }
    /// <summary>
    /// Prepares databases for change capture (bookkeeping tables, keys, triggers, seed rows) and
    /// answers schema questions about them.
    /// </summary>
    public class SyncInitialDataRepository : AbstractRepository, ISyncInitialDataRepository, IInitialDataRepository
    {
      
        /// <summary>
        /// Sends the text to the database as a single batch with no parameters.
        /// </summary>
        public void ExcuteSql(string sql)
        {
            
            using (IDbConnection dbCon = GetDbConnection())
            {
                dbCon.Execute(sql);
            }
           
        }

        /// <summary>
        /// SQL Server only; on SQLite it returns at once, so SyncTableLog and SyncDataTable must
        /// already exist there. Every CREATE is guarded by a NOT EXISTS check, so repeated calls
        /// are harmless. SyncStatus and IsInitialData default to 0, which trigger inserts rely on
        /// because they omit both columns. FailCount has no default, so every insert supplies it.
        /// </summary>
        public void CreateInitTable()
        {
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                return;
            }
                string sql = 
                @"IF (NOT EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'SyncTableLog')))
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

              // The whole script, including both guarded CREATE blocks, runs as one batch.
              ExcuteSql(sql);
  

            
        }

        /// <summary>
        /// When a SQL Server table has no primary key, adds a bigint identity column PId and a
        /// clustered key on it. For table Orders the constraint is named PK_Orders_PId_SS. Tables
        /// that already have a key are left alone, so their existing key is what the triggers later
        /// log.
        /// </summary>
        public void CreateTableKey(string tableName)
        {
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            if (string.IsNullOrEmpty(getPrimaryKeyName(tableName)))
            {
                string keyName = "PId";
                string sql = string.Format(@"
                        ALTER TABLE dbo.{0} add {1} bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.{0} ADD CONSTRAINT PK_{0}_{1}_SS PRIMARY KEY CLUSTERED ({1})", tableName, keyName);
                using (IDbConnection dbCon = GetDbConnection())
                {
                    IDbCommand idbCmd = dbCon.CreateCommand();
                    idbCmd.Connection = dbCon;
                    // A raw IDbCommand needs an open connection, unlike Dapper's helpers. Opening
                    // it here also lets the 480-second timeout replace the provider default for
                    // this schema change.
                    dbCon.Open();
                    idbCmd.CommandTimeout = 480;
                    idbCmd.CommandText = sql;
                    idbCmd.ExecuteNonQuery();
                    dbCon.Close();
                }
            }
        }
        /// <summary>
        /// Finds a SQL Server table's primary-key column by joining the PK constraint in sysobjects
        /// to its index in sysindexes and that index's columns in sysindexkeys. It returns null
        /// when the table has no primary key. For a composite key, only the first row is returned,
        /// and the query has no ORDER BY.
        /// </summary>
        private string getPrimaryKeyName(string tableName)
        {
            string sql = @"select COL_NAME(object_id(@TableName),c.colid)
                        from sysobjects a,sysindexes b, sysindexkeys c
                         where a.name = b.name and b.id = c.id and b.indid = c.indid
                        and a.xtype = 'PK' and a.parent_obj = object_id(@TableName)
                        and c.id = object_id(@TableName)";
            using (IDbConnection dbCon = GetDbConnection())
            {
                dbCon.Open();
                IEnumerable<string> KeyColumnNames = dbCon.Query<string>(sql, new { TableName = tableName });
                return KeyColumnNames.FirstOrDefault();
            }
        }
        /// <summary>
        /// Drops the SQL Server trigger tr_sync_trigger_&lt;lowercased name&gt; if it exists, but
        /// only for tables that have a primary key. On SQLite it returns without touching the three
        /// per-operation triggers.
        /// </summary>
        public void RemoveTrigger(string tableName)
        {
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                return;
            }
            string key = getPrimaryKeyName(tableName);
            if (!string.IsNullOrEmpty(key))
            {
                string triggerSql = string.Format(@"
                IF (EXISTS(SELECT * FROM sysobjects WHERE id=object_id(N'[dbo].[tr_sync_trigger_{0}]') AND OBJECTPROPERTY(id, N'IsTrigger') = 1))
                DROP TRIGGER [dbo].[tr_sync_trigger_{0}]", tableName.ToLower(), tableName, key);

                

                using (IDbConnection dbCon = GetDbConnection())
                {
                    dbCon.Execute(triggerSql);
                }
            }//end if
        }
        
        /// <summary>
        /// On SQL Server, creates a single trigger for all three operations. It uses plain CREATE
        /// with no existence check, so any existing trigger must be removed first with
        /// RemoveTrigger. Tables without a primary key get no trigger. On SQLite, it creates three
        /// triggers guarded by IF NOT EXISTS, so it can be rerun.
        /// </summary>
        public void CreateTrigger(string tableName)
        {
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.SqlServer)
            {
                string key = getPrimaryKeyName(tableName);
                if (!string.IsNullOrEmpty(key))
                {
                    // {0} is the lowercased table name, {1} the table name and {2} the key column.
                    // SELECT @var FROM inserted keeps one row's key value. Only inserted set means
                    // insert, both set means update, and only deleted set means delete. One log
                    // row is then written per row of the matching pseudo-table, so an UPDATE of 3
                    // rows logs 3 'update' rows. A sampled key that is not above 0 logs nothing.
                    string triggerSql = string.Format(@"CREATE TRIGGER [dbo].[tr_sync_trigger_{0}]
                    ON [dbo].[{1}]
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
	                    
	                    set @table_name='{1}'
	                    set @trigger_name='tr_sync_trigger_{0}'
	                    set @key_name='{2}'
	                    
	                    SELECT @insertId=[{2}] FROM inserted
	                    SELECT @deletedId=[{2}] from deleted
	                    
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
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),[{2}],0 FROM deleted
			end
			if @OperateType='insert' or @OperateType='update'
			begin
			INSERT INTO dbo.SyncTableLog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount)    
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),[{2}],0 FROM inserted
			end
		END",tableName.ToLower(), tableName, key);

                    using (IDbConnection dbCon = GetDbConnection())
                    {
                        dbCon.Execute(triggerSql);
                    }
                }//end if
            }else if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                // SQLite triggers fire once per row, so each change writes one log row. KeyName is
                // fixed to 'PId', and the key comes from the pid column, which SQLite matches
                // case-insensitively. Updates log old.pid. These rows use datetime('now'), which
                // is UTC, whereas InitData on SQLite uses local time.
                string createInsertSql = String.Format(@"CREATE TRIGGER IF NOT EXISTS tr_insert_{0} AFTER INSERT 
                        ON {1}
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('{1}','tr_insert_{0}','PId','insert',datetime('now'),new.pid, 0);
                        END;", tableName.ToLower(), tableName);
                string createUpdateSql = String.Format(@"CREATE TRIGGER IF NOT EXISTS tr_update_{0} AFTER UPDATE 
                        ON {1}
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('{1}','tr_update_{0}','PId','update',datetime('now'),old.pid, 0);
                        END;", tableName.ToLower(), tableName);
                string createDeleteSql = String.Format(@"CREATE TRIGGER IF NOT EXISTS tr_delete_{0} AFTER DELETE 
                        ON {1}
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('{1}','tr_delete_{0}','PId','delete',datetime('now'),old.pid, 0);
                        END;", tableName.ToLower(), tableName);


                using (IDbConnection dbCon = GetDbConnection())
                {
                    dbCon.Execute(createInsertSql);
                    dbCon.Execute(createUpdateSql);
                    dbCon.Execute(createDeleteSql);
                }
            }
        }
        /// <summary>
        /// Seeds SyncTableLog so that every existing row of the table is queued as a pending
        /// insert, and does nothing when the table is missing. SQLite assumes the key column PID.
        /// SQL Server looks the key up and skips the table when it has none. For a 500-row table
        /// keyed on OrderId, it writes 500 rows with IsInitialData=1, SyncStatus 0 and TableKeyInfo
        /// set to each OrderId. OperateType is 'Insert', which differs in case from the triggers'
        /// 'insert'.
        /// </summary>
        public void InitData(string tableName)
        {
            if (!IsTableExist(tableName))
            {
                return;
            }
            string key = "PID";
            string nowFun = "datetime('now','localtime')";
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.SqlServer)
            {
                nowFun = "getdate()";
                key = getPrimaryKeyName(tableName);
            }
            if (!string.IsNullOrEmpty(key))
            {
                using (IDbConnection dbCon = GetDbConnection())
                {
                    try
                    {
                        dbCon.Open();
                        using IDbTransaction tran = dbCon.BeginTransaction();

                        string deleteSql = @"
                    DELETE FROM SyncTableLog WHERE IsInitialData=1 and TableName =@TableName;";
                        // Only earlier seed rows for this table are removed, so trigger-logged
                        // rows (IsInitialData 0) survive a reseed.
                        dbCon.Execute(deleteSql, new { TableName = tableName }, tran);


                        // {1} appears twice: quoted, it becomes the literal KeyName; unquoted, it
                        // selects each row's key value into TableKeyInfo.
                        string initDataSql = String.Format(@"
                    INSERT INTO SyncTableLog(TableName,KeyName,TriggerName,SyncStatus,OperateType,OperateAt, TableKeyInfo , IsInitialData, FailCount)
                   SELECT '{0}','{1}','InitData',0,'Insert',{2},{1},1,0 FROM {0};", tableName, key, nowFun);
                        dbCon.Execute(initDataSql, null, tran);
                        // Committing after both statements means readers see either the old seed
                        // rows or the complete new set.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A failure is traced and rethrown; the uncommitted delete above is
                        // rolled back when the transaction is disposed.
                        Trace.WriteLine(string.Format("{0} init data error, {1}", tableName, ex.Message));
                        throw;
                    }
                    
                }
            }//end if
        }
        //检查该表存不存在
        public bool IsTableExist(string tableName)
        {
            using (IDbConnection dbCon = GetDbConnection())
            {
                // On SQL Server, sysobjects is matched by name alone, so a view or procedure with
                // that name also counts. The SQLite query counts only tables. FirstOrDefault
                // yields 0 when no row comes back.
                string Sql = "select count(1) from sysobjects where name = @TableName";
                if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
                {
                    Sql = "select count(1) from sqlite_master WHERE type='table' and tbl_name= @TableName";
                }
                int result = dbCon.Query<int>(Sql, new { TableName = tableName }).FirstOrDefault();
                return result > 0;
            }

        }

        //检查该表的列存不存在
        public bool IsColumnExist(string tableName, string colunmName)
        {
            using (IDbConnection dbCon = GetDbConnection())
            {
                // Reads the SQL Server syscolumns catalog only; there is no SQLite branch here.
                string Sql = @"select * from syscolumns   
                       where id=object_id(@TableName) and name=@ColumnName;";

                // Dapper maps a single-type query from the first column of select *, which is the
                // column's name. No row gives null, which the next line reads as not found.
                string result = dbCon.Query<string>(Sql, new { TableName = tableName, ColumnName = colunmName }).FirstOrDefault();

                return !(result == null || result.Equals(""));

            }

        }


        /// <summary>
        /// Any exception, including a bad connection string or an unreachable server, results in
        /// false rather than being thrown.
        /// </summary>
        public bool ValidateConnection()
        {
            try
            {
                using (IDbConnection dbCon = GetDbConnection())
                {
                    dbCon.Open();
                    if (dbCon.State == System.Data.ConnectionState.Open)
                        return true;//连接成功            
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
        /// Returns the names of user tables in the current database, not database names. On SQL
        /// Server, system-shipped tables are excluded. On SQLite, the internal sqlite_sequence
        /// table is excluded.
        /// </summary>
        public IEnumerable<string> AllDBName()
        {
            string tableSql = "";
            if(Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.SqlServer)
            {
                tableSql = "SELECT OBJECT_NAME (id) FROM sysobjects WHERE xtype = 'U' AND OBJECTPROPERTY (id, 'IsMSShipped') = 0";
            }
            else if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                tableSql = "SELECT tbl_name FROM sqlite_master WHERE type='table'  AND tbl_name !='sqlite_sequence'";
            }
            using (IDbConnection dbCon = GetDbConnection())
            {
                // Dapper's Query buffers results by default, so the list can still be enumerated
                // after the connection is disposed.
                IEnumerable<string> tableNames = dbCon.Query<string>(tableSql);
                return tableNames;
            }
        }

        public bool CheckIsInitialized()
        {
            // SyncTableLog's existence marks the database as initialised; SyncDataTable is not
            // checked.
            string querySql = "select count(1) from sysobjects where name = 'SyncTableLog'";
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                querySql = "select count(1) from sqlite_master WHERE type='table' and tbl_name = 'SyncTableLog'";
            }
            using (IDbConnection dbCon = GetDbConnection())
            {
                int exist = dbCon.Query<int>(querySql).FirstOrDefault();
                if (exist == 0)
                    return false;
                else
                    return true;
            }
        }


        /// <summary>
        /// Tells whether the sync trigger(s) that CreateTrigger makes exist on the table.
        /// </summary>
        public bool HasSyncTrigger(string tableName)
        {
            // The lowercased name matches the trigger names CreateTrigger builds.
            string lower = tableName.ToLower();
            string sql = "select count(1) from sysobjects where id=object_id(@TriggerName) and OBJECTPROPERTY(id, N'IsTrigger') = 1";
            object param = new { TriggerName = "[dbo].[tr_sync_trigger_" + lower + "]" };
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                sql = "select count(1) from sqlite_master WHERE type='trigger' and name in @Names";
                // Returns true when at least one of the three SQLite triggers exists, not only
                // when all three do.
                param = new { Names = new[] { "tr_insert_" + lower, "tr_update_" + lower, "tr_delete_" + lower } };
            }
            using (IDbConnection dbCon = GetDbConnection())
            {
                return dbCon.Query<int>(sql, param).FirstOrDefault() > 0;
            }
        }

        /// <summary>
        /// Runs the action as one SQLite init-sync scope (see SqliteInitSyncDdlHelper); on other
        /// databases the action just runs.
        /// </summary>
        public void RunUnderSqliteInitSync(Action action)
        {
            SqliteInitSyncDdlHelper.RunUnderInitSync(action);
        }

        /// <summary>
        /// Drops pooled SQLite connections after DDL so later ones see the new schema.
        /// </summary>
        public void ClearSqlitePoolsAfterDdl()
        {
            SqliteInitSyncDdlHelper.InvalidateConnectionPoolAfterSchemaChange();
        }

        /// <summary>
        /// Empties a table if it exists. SQLite has no TRUNCATE, so it uses DELETE there. The
        /// fourth argument sets a command timeout of 480 seconds.
        /// </summary>
        public void TruncateTable(string tableName)
        {
            if (!IsTableExist(tableName))
            {
                return;
            }
            string strSql = string.Format("truncate table {0}", tableName);
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType == Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                strSql = string.Format("delete from {0}", tableName);
            }
            using (IDbConnection dbCon = GetDbConnection())
            {
                dbCon.Execute(strSql, null, null, 480);
            }
        }
    }


    /// <summary>
    /// Reads SysParameter rows, each holding a parameter code, its values, its type and a display
    /// order.
    /// </summary>
    public class SyncSysParameterRepository : BaseRepository<SysParameter>, ISyncSysParameterRepository
    {
        public override string[] ListColumns()
        {
            return new string[]{
               "ParamCode","ParamValue","ParamValueEx","ParamType","Notes","OrderIndex"
            };
        }

        public IEnumerable<SysParameter> ListByParamType(Service.Domain.Enums.SysParamTypeEnum paramType)
        {
            using (IDbConnection dbCon = GetDbConnection())
            {
                // The column list, table name, extra condition and sort come from base-class
                // helpers. Only ParamType is bound as a parameter, and Dapper sends the enum as
                // its underlying integer.
                var strSort = string.Format("select {0} from {1} WHERE ParamType=@ParamType {2} ORDER BY {3}", GetColumns(), GetTableName(), GetMerSqlCon(null), GetOrderId());

                return dbCon.Query<SysParameter>(strSort, new { ParamType = paramType });
            }
        }
        
    }
}
