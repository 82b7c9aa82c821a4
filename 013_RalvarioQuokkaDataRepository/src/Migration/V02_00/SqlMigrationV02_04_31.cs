/*
 * Creates the ChargeScope table on SQL Server, MySQL and SQLite and fills it from Profile.
 * GetSqlServerSql returns a guarded table creation followed by the script from
 * InitialSqlServerTrigger, which creates a sync trigger and then seeds rows. GetSqliteSql returns
 * descriptor objects for the table, three per-operation triggers and the seed, and GetMySqlSql
 * returns only the table. The trigger scripts come before the seed, so when the lists run in order
 * the seeded rows are also written to the sync log.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_31 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 204.23m;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // The sysobjects check turns the whole block into a no-op once ChargeScope exists. PId
            // is added afterwards as an IDENTITY(1,1) column and made the clustered primary key,
            // and the trigger reads that column. Model and Frequency are left out of the seed
            // insert, so they take their defaults of 0 and an empty string.
            var cmd = @"if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[ChargeScope]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[ChargeScope](
		[ChargeRate] [decimal](10,2) NOT NULL default(0),
		[Model] [int] not NULL default(0),
		[Frequency] [nvarchar](64) not NULL default(''),
        [StartTime] [datetime],
        [EndTime] [datetime],
        [ApplyOnDineIn] [bit] not null default(0),
        [ApplyOnTakeaway] [bit] not null default(0),
        [ApplyOnQuickSale] [bit] not null default(0),
        [ApplyOnDelivery] [bit] not null default(0),
        [ApplyOnPickup] [bit] not null default(0),
		[CreatedAt] [datetime] NOT NULL default(GETDATE()),
		[UpdatedAt] [datetime] NOT NULL default(GETDATE())
	)

ALTER TABLE dbo.ChargeScope add PId bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.ChargeScope ADD CONSTRAINT PK_ChargeScope_PId_SS PRIMARY KEY CLUSTERED (PId)
end; ";

            sqlList.Add(cmd);

            // This has to follow the table script, because the trigger is created ON ChargeScope
            // and the seed inserts into that table.
            var trigger = InitialSqlServerTrigger();
            sqlList.Add(trigger);

            return sqlList;
        }

        public IList<string> GetMySqlSql()
        {
            var sqlList = new List<string>();

            // MySQL gets only the table, with no PId column, no trigger and no seed. IF NOT EXISTS
            // makes a rerun skip it, and the COMMENT clauses are only labels stored in the schema.
            var cmd =
                @"CREATE TABLE IF NOT EXISTS `chargescope` (
            `ChargeRate` decimal(10,2) NOT NULL DEFAULT '0' COMMENT '费率',
            `Model` SmallInt(6) NOT NULL DEFAULT '0' COMMENT '模式',
            `Frequency` Varchar(64) NOT NULL DEFAULT '0' COMMENT '周期',
            `StartTime` DateTime COMMENT '起始时间',
            `EndTime` DateTime COMMENT '结束时间',
            `ApplyOnDineIn` TinyInt(1) NOT NULL DEFAULT '0' COMMENT '应用于堂食',
            `ApplyOnTakeaway` TinyInt(1) NOT NULL DEFAULT '0' COMMENT '应用于外带',
            `ApplyOnQuickSale` TinyInt(1) NOT NULL DEFAULT '0' COMMENT '应用于快速服务',
            `ApplyOnDelivery` TinyInt(1) NOT NULL DEFAULT '0' COMMENT '应用于配送',
            `ApplyOnPickup` TinyInt(1) NOT NULL DEFAULT '0' COMMENT '应用于自提',
            `CreatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '新建时间',
            `UpdatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '修改时间'
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;";

            sqlList.Add(cmd);

            return sqlList;
        }

        /// <summary>
        /// CREATE TRIGGER has to open its own batch, so it is wrapped in EXEC and the quotes inside
        /// are doubled. The trigger returns at once when no rows changed, and otherwise classifies
        /// the change from the inserted and deleted pseudo-tables: rows only in inserted mean
        /// insert, rows in both mean update, and rows only in deleted mean delete. For example,
        /// updating the row with PId 5 gives OperateType update and a SyncTableLog row with
        /// TableKeyInfo 5 and FailCount 0. The log insert selects from the whole pseudo-table, so
        /// it writes one row per affected row.
        /// </summary>
        private string InitialSqlServerTrigger()
        {
            var cmd = @"
if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_chargescope]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_chargescope]
                    ON [dbo].[ChargeScope]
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
	                    
	                    set @table_name=''ChargeScope''
	                    set @trigger_name=''tr_sync_trigger_chargescope''
	                    set @key_name=''PId''
	                    
	                    SELECT @insertId=pid FROM inserted
	                    SELECT @deletedId=pid from deleted
	                    
	                    print (@insertId)
	                    print (@deletedId)
	                    
	                    IF @insertId>0 AND @deletedId is null
	                    BEGIN
	                    set @pid=@insertId
	                    set @OperateType=''insert''
	                    END
	                    if @insertId>0 AND @deletedId>0
	                    BEGIN
	                    set @pid=@insertId
	                    set @OperateType=''update''
	                    END
	                    if @insertId is null AND @deletedId>0
	                    BEGIN
	                    set @pid=@deletedId
	                    set @OperateType=''delete''
	                    END
		IF @pid>0
		BEGIN
			if @OperateType=''delete''
			begin
			INSERT INTO dbo.SyncTableLog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount)    
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),PID,0 FROM deleted
			end
			if @OperateType=''insert'' or @OperateType=''update''
			begin
			INSERT INTO dbo.SyncTableLog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount)    
			SELECT @table_name,@trigger_name,@key_name,@OperateType,GETDATE(),PID,0 FROM inserted
			end
		END
')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM ChargeScope) 
	BEGIN 
		insert into ChargeScope(ChargeRate,StartTime,EndTime,ApplyOnDineIn,ApplyOnTakeaway,ApplyOnQuickSale,ApplyOnDelivery,ApplyOnPickup,CreatedAt,UpdatedAt)
        select ServiceChargeRate,SurchargeStartTime,SurchargeEndTime,1,1,1,1,1,GETDATE(),GETDATE() from Profile;
	END;

";
            // The seed runs only while ChargeScope is empty, so a rerun adds no duplicates. Each
            // Profile row becomes one ChargeScope row with all five ApplyOn flags set to 1, and
            // the trigger created just before logs it.
            return cmd;
        }

        /// <summary>
        /// SQLite takes UpdateDbScript descriptors, which carry the script kind, the table and the
        /// object name alongside each statement. PId is declared INTEGER PRIMARY KEY AUTOINCREMENT,
        /// so SQLite assigns the ids and does not reuse one after a delete. Dates are stored as
        /// TEXT.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqlList = new List<UpdateDbScript>();


            //引入枚举类型控制者，用于控制不同系统
            //不同数据库的升级脚本
            var schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "ChargeScope", "");

            schemaScript.script = @"CREATE TABLE 'main'.'ChargeScope' (
            'ChargeRate' real,
            'Model' integer DEFAULT 0,
            'Frequency' TEXT DEFAULT '',
            'StartTime' TEXT,
            'EndTime' TEXT,
            'ApplyOnDineIn' integer,
            'ApplyOnTakeaway' integer,
            'ApplyOnQuickSale' integer,
            'ApplyOnDelivery' integer,
            'ApplyOnPickup' integer,
            'CreatedAt' TEXT,
            'UpdatedAt' TEXT,
            'PId' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT
);
 ";

            sqlList.Add(schemaScript);

            // Each trigger writes one synctablelog row per affected row. Inserts record new.pid,
            // while updates and deletes record old.pid, which is the key before the change. SQLite
            // matches pid to PId regardless of case.
            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ChargeScope", "tr_insert_chargescope");

            schemaScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_insert_chargescope AFTER INSERT 
                        ON ChargeScope
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ChargeScope','tr_insert_chargescope','PId','insert',datetime('now'),new.pid, 0);
                        END;
 ";

            sqlList.Add(schemaScript);

            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ChargeScope", "tr_update_chargescope");

            schemaScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_update_chargescope AFTER UPDATE 
                        ON ChargeScope
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ChargeScope','tr_update_chargescope','PId','update',datetime('now'),old.pid, 0);
                        END;
 ";

            sqlList.Add(schemaScript);

            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ChargeScope", "tr_delete_chargescope");

            schemaScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_delete_chargescope AFTER DELETE 
                        ON ChargeScope
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ChargeScope','tr_delete_chargescope','PId','delete',datetime('now'),old.pid, 0);
                        END;
 ";

            sqlList.Add(schemaScript);

            // Unlike the SQL Server seed, this one has no check for an empty table, so every run
            // adds one row per Profile row. For example, a Profile with ServiceChargeRate 10
            // yields a row with ChargeRate 10, that Profile's surcharge start and end times, all
            // ApplyOn flags set to 1, Model 0, an empty Frequency, and UTC timestamps from
            // datetime('now').
            schemaScript = new UpdateDbScript(DBScriptTypeEnum.DealData, "", "");

            schemaScript.script = @"insert into ChargeScope(ChargeRate,StartTime,EndTime,ApplyOnDineIn,ApplyOnTakeaway,ApplyOnQuickSale,ApplyOnDelivery,ApplyOnPickup,CreatedAt,UpdatedAt)
        select ServiceChargeRate,SurchargeStartTime,SurchargeEndTime,1,1,1,1,1,datetime('now'),datetime('now') from Profile;
 ";

            sqlList.Add(schemaScript);

            return sqlList;
        }
    }
}
