/*
 * Supplies two parallel sets of schema-change scripts, one for SQL Server and one for SQLite, plus
 * a fixed version number for this step. Both sets add Mode and Frequency columns to the three
 * MenuGroupTimes tables (plain, back_ and pre_), create the ItemTag and MenuItemTag tables with
 * their back_ and pre_ copies, create OnlineStockSyncRecord and OrderDiscounts, add one column
 * each to Profile and OrderH, and put change-logging triggers on ItemTag, MenuItemTag and
 * OrderDiscounts that write to SyncTableLog. The SQL Server scripts are plain strings, and each
 * carries its own existence check. The SQLite scripts are wrapped in UpdateDbScript objects tagged
 * with a script kind, a table name and a column or trigger name. In both lists, every trigger
 * script comes after the CREATE TABLE of the table it watches.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Linq;
using System.Transactions;
using Ralvario.Quokka.Data.Service;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// Implements ISqlMigration with three public members: the version number, the SQL Server
    /// script list and the SQLite script list. The class holds no state, so each call builds fresh
    /// lists.
    /// </summary>
    public class SqlMigrationV02_09_15 : ISqlMigration
    {
        /// <summary>
        /// Returns the same decimal literal on every call; nothing in this class computes it.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 300.11M;
        }

        /// <summary>
        /// Builds the SQL Server script list in a fixed order. Each of the five table-creating
        /// scripts for ItemTag, MenuItemTag and OrderDiscounts is followed, at some point, by the
        /// matching trigger script from a private helper. Every entry tests for existing objects
        /// before acting, so running the whole list a second time leaves the schema unchanged.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // The returned list is ordered. Moving a trigger entry ahead of its CREATE TABLE entry
            // would make the trigger's CREATE fail, because the table it is ON would not exist
            // yet.
            var sqlScriptList = new List<string>();
            // The guard looks up INFORMATION_SCHEMA.COLUMNS by table and column name only, not by
            // schema. Because Mode is NOT NULL with a default of 1, SQL Server fills every
            // existing row with 1 when the column is added.
            var sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuGroupTimes' AND [COLUMN_NAME] = 'Mode'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuGroupTimes] ADD [Mode] int NOT NULL Default 1;
END;
";
            sqlScriptList.Add(sqlScript);
            // This is the same Mode column with the same default, applied to the plain
            // MenuGroupTimes table. The three MenuGroupTimes variants are kept in step by
            // repeating the script with only the table name changed.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuGroupTimes' AND [COLUMN_NAME] = 'Mode'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuGroupTimes] ADD [Mode] int NOT NULL Default 1;
END;
";
            sqlScriptList.Add(sqlScript);
            // This is the pre_ copy of the Mode change. Existing pre_ rows also receive 1.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuGroupTimes' AND [COLUMN_NAME] = 'Mode'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuGroupTimes] ADD [Mode] int NOT NULL Default 1;
END;
";
            sqlScriptList.Add(sqlScript);
            // Frequency is nullable with no default, so rows that already exist hold NULL after
            // the column is added.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuGroupTimes' AND [COLUMN_NAME] = 'Frequency'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuGroupTimes] ADD [Frequency] NVARCHAR(255) NULL;
END;
";
            sqlScriptList.Add(sqlScript);
            // This is the Frequency column for the plain MenuGroupTimes table, using the same
            // NVARCHAR(255) NULL definition as the back_ copy.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuGroupTimes' AND [COLUMN_NAME] = 'Frequency'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuGroupTimes] ADD [Frequency] NVARCHAR(255) NULL;
END;
";
            sqlScriptList.Add(sqlScript);
            // This is the Frequency column for the pre_ copy, which completes the six column
            // additions across the three MenuGroupTimes tables.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuGroupTimes' AND [COLUMN_NAME] = 'Frequency'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuGroupTimes] ADD [Frequency] NVARCHAR(255) NULL;
END;
";
            sqlScriptList.Add(sqlScript);
            // The guard uses object_id on dbo.sysobjects, so it matches any object with this name,
            // not only a table. CreateAt is NOT NULL with no default, so every insert must supply
            // it. SyncFlag defaults to 0 but may be set to NULL explicitly.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OnlineStockSyncRecord]'))
begin
	CREATE TABLE [dbo].[OnlineStockSyncRecord](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [OnlineOrderId] nvarchar(50) COLLATE Latin1_General_CI_AS DEFAULT '' NOT NULL,
        [CreateAt] datetime  NOT NULL,
        [SyncFlag] int DEFAULT 0 NULL,
        [OrderVersion] nvarchar(50) COLLATE Latin1_General_CI_AS DEFAULT '' NOT NULL,
        CONSTRAINT [PK_OnlineStockSyncRecord_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);
            // ItemTag is the table whose changes are logged; its trigger script is added right
            // after it. PId comes from IDENTITY(1,1), so keys start at 1 and are positive, which
            // the trigger's @pid>0 test depends on.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[ItemTag]'))
begin
	CREATE TABLE [dbo].[ItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [Code] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
        [Description1] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Description2] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Color] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_ItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);

            // This entry must stay after the ItemTag CREATE TABLE entry, because the trigger text
            // names [dbo].[ItemTag] as its target.
            string triggerScript = InitialItemTagSqlServerTrigger();
            sqlScriptList.Add(triggerScript);

            // The back_ copy has the same columns as ItemTag but no trigger, so changes to it are
            // not written to SyncTableLog. Its primary key constraint has a distinct name, because
            // constraint names must be unique within a schema.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_ItemTag]'))
begin
	CREATE TABLE [dbo].[back_ItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [Code] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
        [Description1] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Description2] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Color] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_BACK_ItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);
            // The pre_ copy adds DealMethod (int, default 0), which the plain and back_ copies
            // lack. Like back_ItemTag, it gets no trigger.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_ItemTag]'))
begin
	CREATE TABLE [dbo].[pre_ItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [Code] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
        [Description1] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Description2] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
        [Color] nvarchar(32) COLLATE Latin1_General_CI_AS  NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        [DealMethod] int DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_PRE_ItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);
            // This creates the back_ copy of the ItemTag link table; it stores ItemCode and
            // ItemTagCode as nullable nvarchar(25) columns. It is created before the plain
            // MenuItemTag table, and neither order nor dependency ties the two together.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuItemTag]'))
begin
	CREATE TABLE [dbo].[back_MenuItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [ItemCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [ItemTagCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [OrderIndex] int DEFAULT 0 NOT NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_BACK_MenuItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);
            // This is the plain MenuItemTag table, the only one of its three copies with a
            // trigger. Its layout matches back_MenuItemTag except for the constraint name.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuItemTag]'))
begin
	CREATE TABLE [dbo].[MenuItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [ItemCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [ItemTagCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [OrderIndex] int DEFAULT 0 NOT NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_MenuItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);

            // This must follow the MenuItemTag CREATE TABLE entry above, for the same reason as
            // the ItemTag trigger.
            triggerScript = InitialMenuItemTagSqlServerTrigger();
            sqlScriptList.Add(triggerScript);

            // The pre_ copy again carries the extra DealMethod column, defaulting to 0.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuItemTag]'))
begin
	CREATE TABLE [dbo].[pre_MenuItemTag](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [ItemCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [ItemTagCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [OrderIndex] int DEFAULT 0 NOT NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        [DealMethod] int DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_PRE_MenuItemTag_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);
            // The bit column is NOT NULL with a default of 0, so existing Profile rows read as 0
            // once the column exists.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'GiftCardEnabled'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [GiftCardEnabled] bit DEFAULT 0 NOT NULL;
END;
";
            sqlScriptList.Add(sqlScript);
            // decimal(20,2) keeps two fractional digits; for example, 12.345 is stored as 12.35.
            // The NOT NULL default of 0 fills existing OrderH rows.
            sqlScript = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'CurrentPointsAmount'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [CurrentPointsAmount] decimal(20,2) DEFAULT 0 NOT NULL;
END;
";
            sqlScriptList.Add(sqlScript);
            // PointsUsed and Amount are float(53), an 8-byte floating type, not decimal.
            // DiscountFlag is the only non-key column that must be non-null, and it defaults to 0.
            sqlScript = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OrderDiscounts]'))
begin
	CREATE TABLE [dbo].[OrderDiscounts](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [OrderNo] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [OrderDate] datetime  NOT NULL,
        [DiscountType] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
		[PointsUsed] float(53)  NULL,
        [Amount] float(53)  NULL,
		[IDNo] int  NULL,
        [MemberCode] nvarchar(25) COLLATE Latin1_General_CI_AS  NULL,
        [VoucherID] nvarchar(20) COLLATE Latin1_General_CI_AS  NULL,
        [DiscountFlag] int DEFAULT 0 NOT NULL,
        [Notes] nvarchar(20) COLLATE Latin1_General_CI_AS  NULL,
        CONSTRAINT [PK_OrderDiscounts_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            sqlScriptList.Add(sqlScript);

            // This is the last entry, so the OrderDiscounts table above it already exists when the
            // trigger is created.
            triggerScript = InitialOrderDiscountsSqlServerTrigger();
            sqlScriptList.Add(triggerScript);
            return sqlScriptList;
        }

        /// <summary>
        /// Returns the SQL Server script that creates the logging trigger for ItemTag. The CREATE
        /// TRIGGER text sits inside EXEC('...') because CREATE TRIGGER must be the first statement
        /// of its batch; wrapping it lets it run conditionally inside the IF block. Every single
        /// quote inside the trigger body is therefore doubled.
        /// </summary>
        private string InitialItemTagSqlServerTrigger()
        {
            // The trigger fires once per statement for INSERT, UPDATE or DELETE. It checks
            // @@ROWCOUNT first, because statements such as SET and PRINT reset that value, and
            // returns at once when nothing changed. It reads one PId from inserted and one from
            // deleted to decide the operation: inserted only means insert, both mean update, and
            // deleted only means delete. It then writes one SyncTableLog row for every affected
            // row. For example, a DELETE of PIds 4 and 7 leaves @insertId NULL and @deletedId
            // positive, so the log gets two 'delete' rows, with keys 4 and 7.
            return @"
if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_itemtag]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_itemtag]
                    ON [dbo].[ItemTag]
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
	                    
	                    set @table_name=''ItemTag''
	                    set @trigger_name=''tr_sync_trigger_itemtag''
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
";
        }

        /// <summary>
        /// Returns the same trigger as the ItemTag helper, with the table name and trigger name
        /// changed to MenuItemTag. Keeping the three helpers textually aligned lets SyncTableLog
        /// rows from all three tables be read the same way.
        /// </summary>
        private string InitialMenuItemTagSqlServerTrigger()
        {
            // For an UPDATE, both pseudo-tables have rows, so the operation is 'update' and the
            // logged keys come from inserted. A statement that changes three rows writes three log
            // rows with FailCount 0.
            return @"
if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_menuitemtag]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_menuitemtag]
                    ON [dbo].[MenuItemTag]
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
	                    
	                    set @table_name=''MenuItemTag''
	                    set @trigger_name=''tr_sync_trigger_menuitemtag''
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
";
        }

        /// <summary>
        /// Builds the OrderDiscounts trigger. It follows the same existence check, EXEC wrapping
        /// and logging pattern as the other two helpers.
        /// </summary>
        private string InitialOrderDiscountsSqlServerTrigger()
        {
            // If @pid ends up NULL, no branch sets it, and the IF @pid>0 test is then not true, so
            // nothing is logged. The IDENTITY key starting at 1 keeps real rows above 0.
            return @"
if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_orderdiscounts]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_orderdiscounts]
                    ON [dbo].[OrderDiscounts]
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
	                    
	                    set @table_name=''OrderDiscounts''
	                    set @trigger_name=''tr_sync_trigger_orderdiscounts''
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
";
        }

        /// <summary>
        /// Builds the SQLite counterpart of the SQL Server list. Each entry is an UpdateDbScript
        /// built from a DBScriptTypeEnum kind, a table name and a third name, and its script field
        /// is then set. The third name is the column for AddColumn, empty for AddTable, and the
        /// trigger name for AddTrigger. All trigger entries come after every table entry.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var updateDbScriptList = new List<UpdateDbScript>();
            // SQLite requires a non-null default when ALTER TABLE adds a NOT NULL column, so
            // DEFAULT 1 is needed here as well as for filling existing rows.
            var updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuGroupTimes", "Mode");
            updateDbScript.script = @"
ALTER table back_MenuGroupTimes add COLUMN Mode INTEGER DEFAULT 1 NOT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuGroupTimes", "Mode");
            updateDbScript.script = @"
ALTER table MenuGroupTimes add COLUMN Mode INTEGER DEFAULT 1 NOT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuGroupTimes", "Mode");
            updateDbScript.script = @"
ALTER table pre_MenuGroupTimes add COLUMN Mode INTEGER DEFAULT 1 NOT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            // Frequency uses TEXT. SQLite does not enforce a length, so the 255 limit from SQL
            // Server has no equivalent here.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuGroupTimes", "Frequency");
            updateDbScript.script = @"
ALTER table back_MenuGroupTimes add COLUMN Frequency TEXT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuGroupTimes", "Frequency");
            updateDbScript.script = @"
ALTER table MenuGroupTimes add COLUMN Frequency TEXT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuGroupTimes", "Frequency");
            updateDbScript.script = @"
ALTER table pre_MenuGroupTimes add COLUMN Frequency TEXT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            // The AddTable entries pass an empty third name, because no single column identifies
            // them. Here CreateAt is nullable TEXT, while the SQL Server table requires a
            // datetime, so the two schemas accept different inputs.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "OnlineStockSyncRecord", "");
            updateDbScript.script = @"
CREATE TABLE 'OnlineStockSyncRecord' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'OnlineOrderId' text(50) NOT NULL DEFAULT '',
  'SyncFlag' INTEGER DEFAULT 0,
  'OrderVersion' text(50) NOT NULL DEFAULT '',
  'CreateAt' TEXT
);
";
            updateDbScriptList.Add(updateDbScript);
            // The SQLite ItemTag puts Version before MenuVersion, unlike the SQL Server column
            // order. Lengths such as text(32) are accepted but not enforced by SQLite.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "ItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'ItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'Code' text(32),
  'Description1' text(255),
  'Description2' text(255),
  'Color' text(32),
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "back_ItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'back_ItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'Code' text(32),
  'Description1' text(255),
  'Description2' text(255),
  'Color' text(32),
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            // The pre_ table again adds DealMethod, which is NOT NULL with a default of 0,
            // matching the SQL Server pre_ITEMTAG definition.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "pre_ItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'pre_ItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'Code' text(32),
  'Description1' text(255),
  'Description2' text(255),
  'Color' text(32),
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL,
  'DealMethod' INTEGER DEFAULT 0 NOT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "back_MenuItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'back_MenuItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ItemCode' text(25),
  'ItemTagCode' text(25),
  'OrderIndex' INTEGER NOT NULL DEFAULT 0,
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "MenuItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'MenuItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ItemCode' text(25),
  'ItemTagCode' text(25),
  'OrderIndex' INTEGER NOT NULL DEFAULT 0,
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            // As on SQL Server, only the pre_ copy of MenuItemTag has DealMethod.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "pre_MenuItemTag", "");
            updateDbScript.script = @"
CREATE TABLE 'pre_MenuItemTag' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ItemCode' text(25),
  'ItemTagCode' text(25),
  'OrderIndex' INTEGER NOT NULL DEFAULT 0,
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL,
  'DealMethod' INTEGER DEFAULT 0 NOT NULL
);
";
            updateDbScriptList.Add(updateDbScript);
            // SQLite stores the flag as an INTEGER defaulting to 0, which stands in for the SQL
            // Server bit column.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "GiftCardEnabled");
            updateDbScript.script = @"
ALTER table Profile add COLUMN GiftCardEnabled INTEGER DEFAULT 0 NOT NULL;
";
            updateDbScriptList.Add(updateDbScript);
            // Here the column is nullable real with no default, so existing OrderH rows hold NULL.
            // The SQL Server version fills them with 0.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "CurrentPointsAmount");
            updateDbScript.script = @"
ALTER table OrderH add COLUMN CurrentPointsAmount real;
";
            updateDbScriptList.Add(updateDbScript);
            // VoucherID and Notes are declared text(25), but SQLite does not enforce the length.
            // On SQL Server the same columns are nvarchar(20).
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "OrderDiscounts", "");
            updateDbScript.script = @"
CREATE TABLE 'OrderDiscounts' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'OrderNo' text(25),
  'OrderDate' TEXT,
  'DiscountType' text(25),
  'PointsUsed' real,
  'Amount' real,
  'IDNo' integer,
  'MemberCode' text(25),
  'VoucherID' text(25),
  'DiscountFlag' integer NOT NULL DEFAULT 0,
  'Notes' text(25)
);
";
            updateDbScriptList.Add(updateDbScript);
            // SQLite triggers fire once per row, so this uses three separate triggers per table,
            // one each for insert, update and delete, instead of the single classifying trigger
            // used on SQL Server. IF NOT EXISTS makes repeated runs leave an existing trigger in
            // place. The insert trigger logs new.pid.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ItemTag", "tr_insert_itemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_insert_itemtag AFTER INSERT 
                        ON ItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ItemTag','tr_insert_itemtag','PId','insert',datetime('now'),new.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            // The update trigger logs old.pid, the key before the change. The SQL Server trigger
            // logs the key from inserted, and the two agree whenever the update leaves PID
            // unchanged.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ItemTag", "tr_update_itemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_update_itemtag AFTER UPDATE 
                        ON ItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ItemTag','tr_update_itemtag','PId','update',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            // On delete only the old row exists, so old.pid is the only key available.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "ItemTag", "tr_delete_itemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_delete_itemtag AFTER DELETE 
                        ON ItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('ItemTag','tr_delete_itemtag','PId','delete',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            // This is the MenuItemTag insert trigger, following the ItemTag pattern: it writes the
            // table name, trigger name, 'PId' and 'insert' to synctablelog.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "MenuItemTag", "tr_insert_menuitemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_insert_menuitemtag AFTER INSERT 
                        ON MenuItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MenuItemTag','tr_insert_menuitemtag','PId','insert',datetime('now'),new.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "MenuItemTag", "tr_update_menuitemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_update_menuitemtag AFTER UPDATE 
                        ON MenuItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MenuItemTag','tr_update_menuitemtag','PId','update',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "MenuItemTag", "tr_delete_menuitemtag");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_delete_menuitemtag AFTER DELETE 
                        ON MenuItemTag
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('MenuItemTag','tr_delete_menuitemtag','PId','delete',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            // These are the OrderDiscounts triggers, the last three entries. OperateAt uses
            // datetime('now'), which SQLite evaluates in UTC, whereas the SQL Server trigger uses
            // GETDATE(), the server's local time.
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "OrderDiscounts", "tr_insert_orderdiscounts");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_insert_orderdiscounts AFTER INSERT 
                        ON OrderDiscounts
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('OrderDiscounts','tr_insert_orderdiscounts','PId','insert',datetime('now'),new.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "OrderDiscounts", "tr_update_orderdiscounts");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_update_orderdiscounts AFTER UPDATE 
                        ON OrderDiscounts
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('OrderDiscounts','tr_update_orderdiscounts','PId','update',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            updateDbScript = new UpdateDbScript(DBScriptTypeEnum.AddTrigger, "OrderDiscounts", "tr_delete_orderdiscounts");
            updateDbScript.script = @"CREATE TRIGGER IF NOT EXISTS tr_delete_orderdiscounts AFTER DELETE 
                        ON OrderDiscounts
                        BEGIN
                           INSERT INTO synctablelog(TableName,TriggerName,KeyName,OperateType,OperateAt,TableKeyInfo,FailCount) 
                        	 VALUES ('OrderDiscounts','tr_delete_orderdiscounts','PId','delete',datetime('now'),old.pid, 0);
                        END;
 ";
            updateDbScriptList.Add(updateDbScript);
            // The list holds six column additions, nine table creations and nine triggers, in the
            // order they were added.
            return updateDbScriptList;
        }
    }
}
