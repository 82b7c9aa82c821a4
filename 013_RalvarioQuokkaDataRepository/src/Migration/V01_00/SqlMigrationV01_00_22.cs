/*
 * Upgrades a menu and ordering database schema for both SQL Server and MySQL, reporting a version
 * number beside the scripts for each engine. The SQL Server path returns three scripts in a fixed
 * order: the first adds columns and creates the MenuGroupTimes, CategoryMenuItem,
 * MenuGroupLinkCategory and TeamsOrder tables, the second installs change-log triggers on the
 * three PId tables and seeds two checkout flags in sysparameter, and the third fills the two link
 * tables from existing MenuItem and Category rows. The MySQL path does the same work in one
 * script, using a temporary stored procedure for the conditional column changes. Most statements
 * are guarded by existence checks, so running a script again on an upgraded database mostly finds
 * its work already done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00
{
    /// <summary>
    /// 菜式
    /// 1、新建一个菜分类和菜的排序
    /// 2、新建一个分组对分类的排序
    /// 3、新建一个菜单分组对页面上面的设置
    /// 4、新建一个线上下单模块的相关设置
    /// 5、二维码自助点菜的新建设置
    /// </summary>
    public class SqlMigrationV01_00_22 : ISqlMigration
    {
        /// <summary>
        /// Reports the schema version this migration brings the database to; the value is a decimal
        /// so versions compare numerically rather than as text.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            // The decimal constructor takes the low, middle and high 32-bit parts of a 96-bit
            // integer, a sign flag and a scale, so here the integer is 10022 with scale 2, giving
            // 10022 / 10^2 = 100.22.
            return new decimal(10022,0,0,false, 0x02);
        }

        /// <summary>
        /// Returns the SQL Server scripts as separate strings, and their order matters. The
        /// triggers in the second script are created on tables made by the first, and the third
        /// script inserts into CategoryMenuItem using the OrderIndex column the first one adds.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // Because the triggers exist before the seeding runs, each row the third script
            // inserts into CategoryMenuItem or MenuGroupLinkCategory fires a trigger and also
            // writes a SyncTableLog row. Swapping the order would leave those seeded rows without
            // log entries.
            return new List<string>() { Initial1022(), Initial1022Step2(), Initial1022Step3() };
        }

        /// <summary>
        /// Returns one MySQL script covering tables, columns, seed rows and sysparameter entries.
        /// The work is not split into steps because the MySQL tables have no sync triggers.
        /// </summary>
        public IList<string> GetMySqlSql()
        {
            // Beyond the SQL Server changes, this script also adds printjob.RetryTimes and seeds a
            // QUARTZ_ACTIVE_RECORD parameter with ParamType 17; neither step has a SQL Server
            // counterpart in this class.
            return new List<string>() { InitialMysql1022() };
        }

        /// <summary>
        /// Builds the SQL Server schema script: column additions guarded by
        /// INFORMATION_SCHEMA.COLUMNS lookups, table creations guarded by sysobjects lookups, and
        /// one data copy into profile.
        /// </summary>
        private string Initial1022()
        {
            var sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'MinimumChoiceQty' ) 
BEGIN 
	ALTER TABLE [dbo].category add MinimumChoiceQty int not null default(0)
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'MaximumChoiceQty' ) 
BEGIN 
	ALTER TABLE [dbo].category add MaximumChoiceQty int not null default(0)
END;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuGroupTimes]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[MenuGroupTimes](
		[BuzId] [bigint] not null, 
		[TimeName] [nvarchar](30) NOT NULL default(''),
		[StartTime] [nvarchar](16) not NULL default(''),
		[EndTime] [nvarchar](16) not NULL default(''),
		[MenuGroupCode] [nvarchar](16) not NULL default(''),
		[CreatedAt] [datetime] NOT NULL default(GETDATE()),
		[UpdatedAt] [datetime] NOT NULL default(GETDATE())
	)

ALTER TABLE dbo.MenuGroupTimes add PId bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.MenuGroupTimes ADD CONSTRAINT PK_MenuGroupTimes_PId_SS PRIMARY KEY CLUSTERED (PId)
end; 

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[CategoryMenuItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[CategoryMenuItem](
		[Category] [nvarchar](25) NOT NULL default(''),
		[ItemCode] [nvarchar](16) not NULL default(''),
		[CreatedAt] [datetime] NOT NULL default(GETDATE()),
		[UpdatedAt] [datetime] NOT NULL default(GETDATE())
	) 
ALTER TABLE dbo.CategoryMenuItem add PId bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.CategoryMenuItem ADD CONSTRAINT PK_CategoryMenuItem_PId_SS PRIMARY KEY CLUSTERED (PId)
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuGroupLinkCategory]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[MenuGroupLinkCategory](
	    [MenuGroupCode] [nvarchar](8) not NULL default(''),
		[CategoryCode] [nvarchar](8) NOT NULL default(''),
		[CreatedAt] [datetime] NOT NULL default(GETDATE()),
		[UpdatedAt] [datetime] NOT NULL default(GETDATE())
	) 
ALTER TABLE dbo.MenuGroupLinkCategory add PId bigint NOT NULL IDENTITY (1, 1)
                        ALTER TABLE dbo.MenuGroupLinkCategory ADD CONSTRAINT PK_MenuGroupLinkCategory_PId_SS PRIMARY KEY CLUSTERED (PId)
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'OnlineStatus' ) 
BEGIN 
	ALTER TABLE [dbo].category add OnlineStatus bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'QRCodeStatus' ) 
BEGIN 
	ALTER TABLE [dbo].category add QRCodeStatus bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlineStatus' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlineStatus bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'QRCodeStatus' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add QRCodeStatus bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePrice1' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePrice1 decimal(20,2) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePrice2' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePrice2 decimal(20,2) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePrice3' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePrice3 decimal(20,2) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePrice4' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePrice4 decimal(20,2) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePicturePath' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePicturePath nvarchar(1000)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlinePictureCloudAddr' ) 
BEGIN 
	ALTER TABLE [dbo].MenuItem add OnlinePictureCloudAddr nvarchar(1000)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuGroupLinkCategory' AND [COLUMN_NAME] = 'OrderIndex' ) 
BEGIN 
	ALTER TABLE [dbo].MenuGroupLinkCategory add OrderIndex int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CategoryMenuItem' AND [COLUMN_NAME] = 'OrderIndex' ) 
BEGIN 
	ALTER TABLE [dbo].CategoryMenuItem add OrderIndex int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'BorderColor' ) 
BEGIN 
 ALTER TABLE [dbo].[Category] add BorderColor nvarchar(32) null
END;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[TeamsOrder]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[TeamsOrder](
		[TeamNo] [nvarchar](32) NOT NULL default(''),
		[TeamName] [nvarchar](50) NOT NULL default(''),
		[Status] [int] NOT NULL default(0),	
		[Type] [int] NOT NULL default(0),	
		[OperatedAt] [datetime] NOT NULL default(GETDATE())
	) 
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlineDisplayName1' ) 
BEGIN 
 ALTER TABLE [dbo].[MenuItem] add OnlineDisplayName1 nvarchar(100) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'OnlineDisplayName2' ) 
BEGIN 
 ALTER TABLE [dbo].[MenuItem] add OnlineDisplayName2 nvarchar(100) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'tableset' AND [COLUMN_NAME] = 'TeamNo' ) 
BEGIN 
 ALTER TABLE [dbo].[tableset] add TeamNo nvarchar(32) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'TeamNo' ) 
BEGIN 
 ALTER TABLE [dbo].[OrderH] add TeamNo nvarchar(32) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'TeamTables' ) 
BEGIN 
 ALTER TABLE [dbo].[OrderH] add TeamTables nvarchar(32) null
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'menugrouptable' AND [COLUMN_NAME] = 'ApplyToRalvarioTO' ) 
BEGIN 
 ALTER TABLE [dbo].[menugrouptable] add ApplyToRalvarioTO bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'menugrouptable' AND [COLUMN_NAME] = 'ApplyToKiosk' ) 
BEGIN 
 ALTER TABLE [dbo].[menugrouptable] add ApplyToKiosk bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'menugrouptable' AND [COLUMN_NAME] = 'ApplyToOnline' ) 
BEGIN 
 ALTER TABLE [dbo].[menugrouptable] add ApplyToOnline bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'menugrouptable' AND [COLUMN_NAME] = 'ApplyToQRCode' ) 
BEGIN 
 ALTER TABLE [dbo].[menugrouptable] add ApplyToQRCode bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'OnlineDisplayName1' ) 
BEGIN 
 ALTER TABLE [dbo].[category] add OnlineDisplayName1 nvarchar(100) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'category' AND [COLUMN_NAME] = 'OnlineDisplayName2' ) 
BEGIN 
 ALTER TABLE [dbo].[category] add OnlineDisplayName2 nvarchar(100) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'CategoryCode' ) 
BEGIN 
 ALTER TABLE [dbo].[OrderI] add CategoryCode nvarchar(25) not null default('')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'cancelsalesitem' AND [COLUMN_NAME] = 'CategoryCode' ) 
BEGIN 
 ALTER TABLE [dbo].[cancelsalesitem] add CategoryCode nvarchar(25) not null default('')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'menuitem' AND [COLUMN_NAME] = 'SoldOutUpdateTime' ) 
BEGIN 
 ALTER TABLE [dbo].[menuitem] add SoldOutUpdateTime datetime
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'tableset' AND [COLUMN_NAME] = 'LockUpdateTime' ) 
BEGIN 
 ALTER TABLE [dbo].[tableset] add LockUpdateTime datetime
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'TableTimeLimit' ) 
BEGIN 
 ALTER TABLE [dbo].[profile] add TableTimeLimit int not null default (0)
EXEC('update Profile set TableTimeLimit = (select ISNULL(ParamValue, ''0'') from sysparameter where ParamCode=''TABLE_TIME_LIMIT'')')
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'tableset' AND [COLUMN_NAME] = 'TeamLocalTime' ) 
BEGIN 
 ALTER TABLE [dbo].[tableset] add TeamLocalTime datetime
END;

";

        // Returns the script text unchanged; executing it, and deciding how its GO-free batches
        // are sent, is left to the caller of GetSqlServerSql.
        return sql;
        }

        /// <summary>
        /// Builds the SQL Server script that installs one sync trigger for each new PId table and
        /// seeds two checkout parameters. It depends on the first script having created
        /// MenuGroupTimes, CategoryMenuItem and MenuGroupLinkCategory.
        /// </summary>
        private string Initial1022Step2()
{
		var sql = @"


if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_menugrouptimes]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_menugrouptimes]
                    ON [dbo].[MenuGroupTimes]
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
	                    
	                    set @table_name=''MenuGroupTimes''
	                    set @trigger_name=''tr_sync_trigger_menugrouptimes''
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


if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_categorymenuitem]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_categorymenuitem]
                    ON [dbo].[CategoryMenuItem]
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
	                    
	                    set @table_name=''CategoryMenuItem''
	                    set @trigger_name=''tr_sync_trigger_categorymenuitem''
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




if not exists(select * from dbo.sysobjects where id = object_id(N'[dbo].[tr_sync_trigger_menugrouplinkcategory]') and OBJECTPROPERTY(id, N'IsTrigger') = 1)
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_menugrouplinkcategory]
                    ON [dbo].[MenuGroupLinkCategory]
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
	                    
	                    set @table_name=''MenuGroupLinkCategory''
	                    set @trigger_name=''tr_sync_trigger_menugrouplinkcategory''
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

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CHECKOUT_PATTERN_01' and ParamType=11 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CHECKOUT_PATTERN_01','true','',11,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CHECKOUT_PATTERN_02' and ParamType=11 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CHECKOUT_PATTERN_02','false','',11,'')
	END;

";
    // Returns the trigger and parameter script as one string; its EXEC-wrapped trigger bodies are
    // independent batches on the server.
    return sql;
}


        /// <summary>
        /// Builds the SQL Server script that seeds the two link tables from existing data, so menus
        /// keep their item and category placement after the upgrade.
        /// </summary>
        private string Initial1022Step3()
        {
            // The $@ prefix makes this an interpolated verbatim string, so any brace added to the
            // SQL would be read as a C# placeholder and must be written doubled. Each seed runs
            // only while its target table is completely empty, so once any row exists a rerun
            // inserts nothing. CategoryMenuItem takes each MenuItem's Category and ItemCode, with
            // POSPosition as its OrderIndex: an item in category 'A' at POSPosition 3 becomes row
            // ('A', code, 3). MenuGroupLinkCategory pairs each Category.Code with its
            // MenuGroupCode and leaves OrderIndex at its default of 0. Unlike the MySQL script,
            // these inserts do not filter out null or empty Category or MenuGroupCode values.
            var sql =
            @$"
			if not exists (select * from CategoryMenuItem)
begin
	insert into [dbo].CategoryMenuItem(Category,ItemCode,OrderIndex)
select Category,ItemCode,POSPosition from MenuItem m where NOT EXISTS(
select * from CategoryMenuItem c where c.Category=m.Category and c.ItemCode=m.ItemCode)
end;

if not exists (select * from MenuGroupLinkCategory)
begin
	insert into [dbo].MenuGroupLinkCategory(MenuGroupCode,CategoryCode)
select MenuGroupCode,Code from Category m where NOT EXISTS(
select * from MenuGroupLinkCategory c where c.CategoryCode=m.Code and c.MenuGroupCode=m.MenuGroupCode)
end;
		";
            // The returned script must run after Initial1022 has created the tables and added
            // OrderIndex; GetSqlServerSql's list order ensures that.
            return sql;
        }
        
        /// <summary>
        /// Builds the whole MySQL migration. It creates tables with CREATE TABLE IF NOT EXISTS,
        /// then adds columns through a temporary procedure, then seeds link tables and sysparameter
        /// rows with NOT EXISTS guards.
        /// </summary>
        private string InitialMysql1022()
        {
            // Also an interpolated verbatim string, so braces in the SQL would need doubling. Each
            // MySQL table carries TBranchId and TMerchantId columns with an index on them. None of
            // them has an identity PId: MenuGroupTimes uses BuzId as its primary key, and the
            // other three tables have no primary key at all. MySQL allows IF only inside stored
            // programs, so the column checks live in add_col_homework, which is created, called
            // once and dropped. The procedure is not guarded, so a leftover procedure of that name
            // would make CREATE PROCEDURE fail. Each column check reads information_schema.columns
            // for the current DATABASE(). The link-table seeds run on every execution but skip
            // pairs already present and rows whose Category or MenuGroupCode is null or empty. The
            // three sysparameter inserts use SELECT ... FROM DUAL WHERE NOT EXISTS so a row is
            // only written when its ParamCode and ParamType pair is missing.
            var sql =
            @$"	
	CREATE TABLE IF NOT EXISTS `MenuGroupTimes` (
  `TBranchId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'branch id',
  `TMerchantId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'merchant id',
  `BuzId` bigint(20) unsigned NOT NULL COMMENT 'primary key',
  `TimeName` varchar(30) NOT NULL DEFAULT '' COMMENT '名称',
  `StartTime` varchar(16) NOT NULL DEFAULT '' COMMENT '起始时间',
  `EndTime` varchar(16) NOT NULL DEFAULT '' COMMENT '结束时间',
  `MenuGroupCode` varchar(16) NOT NULL DEFAULT '' COMMENT '菜品分组编码',
  `CreatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '创建时间',
  `UpdatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '修改时间',
  PRIMARY KEY (`BuzId`),
  KEY `idx_m_b` (`TBranchId`,`TMerchantId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
	
		CREATE TABLE IF NOT EXISTS `categorymenuitem` (
  `TBranchId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'branch id',
  `TMerchantId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'merchant id',
  `Category` varchar(30) NOT NULL DEFAULT '' COMMENT '分类名称',
  `ItemCode` varchar(30) NOT NULL DEFAULT '' COMMENT '菜品代码',
  `OrderIndex` int(11) NOT NULL DEFAULT 0 COMMENT '排序',
  `CreatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '创建时间',
  `UpdatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '修改时间',
  KEY `idx_m_b` (`TBranchId`,`TMerchantId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

		CREATE TABLE IF NOT EXISTS `MenuGroupLinkCategory` (
  `TBranchId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'branch id',
  `TMerchantId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'merchant id',
  `MenuGroupCode` varchar(30) NOT NULL DEFAULT '' COMMENT '分组代码',
  `CategoryCode` varchar(30) NOT NULL DEFAULT '' COMMENT '分类代码',
  `OrderIndex` int(11) NOT NULL DEFAULT 0 COMMENT '排序',
  `CreatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '创建时间',
  `UpdatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP COMMENT '修改时间',
  KEY `idx_m_b` (`TBranchId`,`TMerchantId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

		CREATE TABLE IF NOT EXISTS `teamsorder` (
  `TBranchId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'branch id',
  `TMerchantId` varchar(64) CHARACTER SET utf8 COLLATE utf8_bin NOT NULL DEFAULT '' COMMENT 'merchant id',
  `TeamNo` varchar(32) NOT NULL DEFAULT '' COMMENT '团队编码',
  `TeamName` varchar(50) NOT NULL DEFAULT '' COMMENT '团队名称',
  `Status` smallint(6) NOT NULL DEFAULT 0 COMMENT '状态',
  `Type` smallint(6) NOT NULL DEFAULT 0 COMMENT '类别',
  `OperatedAt` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '操作时间',
  KEY `idx_m_b_t` (`TBranchId`,`TMerchantId`, `TeamNo`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;


CREATE PROCEDURE `add_col_homework`()
BEGIN
IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'MinimumChoiceQty')
THEN
ALTER TABLE `category` 
ADD COLUMN `MinimumChoiceQty` int NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'MaximumChoiceQty')
THEN
ALTER TABLE `category` 
ADD COLUMN `MaximumChoiceQty` int NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'OnlineStatus')
THEN
ALTER TABLE `category` 
ADD COLUMN `OnlineStatus` tinyint(1) NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'QRCodeStatus')
THEN
ALTER TABLE `category` 
ADD COLUMN `QRCodeStatus` tinyint(1) NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'BorderColor')
THEN
ALTER TABLE `category` 
ADD COLUMN `BorderColor` varchar(32) NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'OnlineDisplayName1')
THEN
ALTER TABLE `category` 
ADD COLUMN `OnlineDisplayName1` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'category' and column_name = 'OnlineDisplayName2')
THEN
ALTER TABLE `category` 
ADD COLUMN `OnlineDisplayName2` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlineStatus')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlineStatus` tinyint(1) NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'QRCodeStatus')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `QRCodeStatus` tinyint(1) NOT NULL DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePrice1')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePrice1` decimal(20,2) not null DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePrice2')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePrice2` decimal(20,2) not null DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePrice3')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePrice3` decimal(20,2) not null DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePrice4')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePrice4` decimal(20,2) not null DEFAULT 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePicturePath')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePicturePath` varchar(1000);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlinePictureCloudAddr')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlinePictureCloudAddr` varchar(1000);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlineDisplayName1')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlineDisplayName1` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'OnlineDisplayName2')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `OnlineDisplayName2` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'SoldOutUpdateTime')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `SoldOutUpdateTime` datetime;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menugrouptable' and column_name = 'ApplyToOnline')
THEN
ALTER TABLE `menugrouptable` 
ADD COLUMN `ApplyToOnline` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menugrouptable' and column_name = 'ApplyToQRCode')
THEN
ALTER TABLE `menugrouptable` 
ADD COLUMN `ApplyToQRCode` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menugrouptable' and column_name = 'ApplyToRalvarioTO')
THEN
ALTER TABLE `menugrouptable` 
ADD COLUMN `ApplyToRalvarioTO` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menugrouptable' and column_name = 'ApplyToKiosk')
THEN
ALTER TABLE `menugrouptable` 
ADD COLUMN `ApplyToKiosk` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'cancelsalesitem' and column_name = 'CategoryCode')
THEN
ALTER TABLE `cancelsalesitem` 
ADD COLUMN `CategoryCode` varchar(32) not null default '';
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'TableTimeLimit')
THEN
ALTER TABLE `profile` 
ADD COLUMN `TableTimeLimit` int(11) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'orderh' and column_name = 'TeamNo')
THEN
ALTER TABLE `orderh` 
ADD COLUMN `TeamNo` varchar(32);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'orderh' and column_name = 'TeamTables')
THEN
ALTER TABLE `orderh` 
ADD COLUMN `TeamTables` varchar(32);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'orderi' and column_name = 'CategoryCode')
THEN
ALTER TABLE `orderi` 
ADD COLUMN `CategoryCode` varchar(32) not null default '';
update `profile` set TableTimeLimit = (select IFNULL(ParamValue, '0') from sysparameter where ParamCode='TABLE_TIME_LIMIT');
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'tableset' and column_name = 'TeamNo')
THEN
ALTER TABLE `tableset` 
ADD COLUMN `TeamNo` VARCHAR(32);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'tableset' and column_name = 'LockUpdateTime')
THEN
ALTER TABLE `tableset` 
ADD COLUMN `LockUpdateTime` datetime;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'tableset' and column_name = 'TeamLocalTime')
THEN
ALTER TABLE `tableset` 
ADD COLUMN `TeamLocalTime` datetime;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'printjob' and column_name = 'RetryTimes')
THEN
ALTER TABLE `printjob` 
ADD COLUMN `RetryTimes` int NOT NULL DEFAULT 0;
END IF;

END;

call add_col_homework();
drop PROCEDURE add_col_homework; 

insert into categorymenuitem(Category,ItemCode,OrderIndex)
select Category,ItemCode,POSPosition from menuitem m where NOT EXISTS(
select * from categorymenuitem c where c.Category=m.Category and c.ItemCode=m.ItemCode)
AND Category is not null AND Category !='' ;


insert into menugrouplinkcategory(MenuGroupCode,CategoryCode)
select MenuGroupCode,Code from category m where NOT EXISTS(
select * from menugrouplinkcategory c where c.CategoryCode=m.Code and c.MenuGroupCode=m.MenuGroupCode)
and MenuGroupCode is not null and MenuGroupCode != '';


   insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CHECKOUT_PATTERN_01','true','',11,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CHECKOUT_PATTERN_01' and ParamType=11);

   insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CHECKOUT_PATTERN_02','false','',11,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CHECKOUT_PATTERN_02' and ParamType=11);

	insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'QUARTZ_ACTIVE_RECORD','','',17,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='QUARTZ_ACTIVE_RECORD' and ParamType=17);
";
        // Returns the MySQL script as one string; statements are separated by semicolons,
        // including those inside the procedure body, and running them in sequence is left to the
        // caller of GetMySqlSql.
        return sql;
        }
    }
}
