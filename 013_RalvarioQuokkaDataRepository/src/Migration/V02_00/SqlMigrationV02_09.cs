/*
 * Each class here is one schema migration step that implements ISqlMigration. Each pairs a decimal
 * version from GetCurrentVersion with two lists that make the same change: plain script strings
 * for SQL Server, and UpdateDbScript objects for SQLite. The SQL Server scripts guard themselves
 * by checking INFORMATION_SCHEMA.COLUMNS, sys.indexes or sysobjects, so running one again after it
 * has applied does nothing. The SQLite scripts have no such guard in their SQL; instead each is
 * tagged with a DBScriptTypeEnum kind plus a table name and a column or index name, so a caller
 * can tell what each one touches without parsing the SQL. The versions rise from 209.23 to 209.52
 * in the order the classes appear, and each list is returned in the order it is built.
 */
using Ralvario.Quokka.Data.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// Adds XeroCreditNoteFlag and PushedRecvAcctIDNos to PushProcess on both engines; on SQLite it
    /// also drops six triggers first.
    /// </summary>
    public class SqlMigrationV02_09_05 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // The m suffix makes this an exact decimal, so comparing it with the other steps
            // (209.23 against 209.25 of the next class) has no floating-point rounding.
            return 209.23m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // The NOT EXISTS check makes this a no-op once the column exists. Because the column
            // has DEFAULT 0 alongside NOT NULL, SQL Server can fill existing rows with 0; adding a
            // NOT NULL column with no default to a table that already has rows fails.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'PushProcess' AND [COLUMN_NAME] = 'XeroCreditNoteFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[PushProcess] ADD [XeroCreditNoteFlag] bit DEFAULT 0 NOT NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'PushProcess' AND [COLUMN_NAME] = 'PushedRecvAcctIDNos' ) 
BEGIN 
    ALTER TABLE [dbo].[PushProcess] ADD [PushedRecvAcctIDNos] nvarchar(50) NULL;
END;
";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // This script is typed Other with an empty table and column name because it removes
            // triggers rather than adding one column. IF EXISTS on every DROP lets it pass when a
            // trigger is already gone. The SQL Server list has no matching step.
            var script = new UpdateDbScript(DBScriptTypeEnum.Other, "", "");
            script.script = @"
DROP TRIGGER IF EXISTS tr_delete_orderoprecord;
DROP TRIGGER IF EXISTS tr_insert_orderoprecord;
DROP TRIGGER IF EXISTS tr_update_orderoprecord;

DROP TRIGGER IF EXISTS tr_delete_syncbusdatatable;
DROP TRIGGER IF EXISTS tr_insert_syncbusdatatable;
DROP TRIGGER IF EXISTS tr_update_syncbusdatatable;

";
            result.Add(script);
            // SQLite has no bit type, so the flag is stored as INTEGER 0 or 1. SQLite only accepts
            // ADD COLUMN with NOT NULL when a non-null default is given, which DEFAULT 0 provides.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "PushProcess", "XeroCreditNoteFlag");
            script.script = @"
ALTER table PushProcess add COLUMN XeroCreditNoteFlag INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(script);
            // TEXT stands in for nvarchar(50); SQLite does not enforce a declared length, so no
            // size is written.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "PushProcess", "PushedRecvAcctIDNos");
            script.script = @"
ALTER table PushProcess add COLUMN PushedRecvAcctIDNos TEXT NULL;
";
            result.Add(script);


            return result;
        }
    }

    /// <summary>
    /// Adds a Credit flag and an OrderNo text column to BookTable on both engines.
    /// </summary>
    public class SqlMigrationV02_09_06 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.25m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // Credit uses the same NOT NULL plus default 0 pattern as the PushProcess flag, so
            // rows that already exist get 0.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'BookTable' AND [COLUMN_NAME] = 'Credit'  ) 
BEGIN 
ALTER TABLE [dbo].[BookTable] ADD [Credit] bit NOT NULL Default 0;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'BookTable' AND [COLUMN_NAME] = 'OrderNo'  ) 
BEGIN 
ALTER TABLE [dbo].[BookTable] ADD [OrderNo] nvarchar(50) NULL;
END;
";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // The table and column passed to the constructor repeat the names in the ALTER
            // statement below; the two must be kept in step if either changes.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "BookTable", "Credit");
            script.script = @"
ALTER table BookTable add COLUMN Credit INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "BookTable", "OrderNo");
            script.script = @"
ALTER table BookTable add COLUMN OrderNo TEXT NULL;
";
            result.Add(script);


            return result;
        }
    }

    /// <summary>
    /// Adds BgColor and ItemFontColor to MenuItem and to its pre_MenuItem and back_MenuItem copies,
    /// on both engines.
    /// </summary>
    public class SqlMigrationV02_09_07 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.37m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // There is one guarded script per table and column pair, six in all. A database where
            // only some of these columns exist, for example MenuItem has BgColor but pre_MenuItem
            // does not, still ends up with all six.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'BgColor'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [BgColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemFontColor'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [ItemFontColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'BgColor'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [BgColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'ItemFontColor'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [ItemFontColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'BgColor'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [BgColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'ItemFontColor'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [ItemFontColor] NVARCHAR(32) NULL;
END;
";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // The SQLite list handles back_MenuItem before pre_MenuItem, the reverse of the SQL
            // Server list. Each script touches a different table, so the order between them has no
            // effect.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "BgColor");
            script.script = @"
ALTER table MenuItem add COLUMN BgColor TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "ItemFontColor");
            script.script = @"
ALTER table MenuItem add COLUMN ItemFontColor TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "BgColor");
            script.script = @"
ALTER table back_MenuItem add COLUMN BgColor TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "ItemFontColor");
            script.script = @"
ALTER table back_MenuItem add COLUMN ItemFontColor TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "BgColor");
            script.script = @"
ALTER table pre_MenuItem add COLUMN BgColor TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "ItemFontColor");
            script.script = @"
ALTER table pre_MenuItem add COLUMN ItemFontColor TEXT NULL;
";
            result.Add(script);

            return result;
        }
    }

    /// <summary>
    /// Adds KitchenScreen and IngredientsTable columns and creates back_ and pre_ copies of
    /// IngredientsTable. On SQL Server it also re-collates IngredientsTable.ItemCode and widens the
    /// four ItemDescription columns of both MenuItem copies.
    /// </summary>
    public class SqlMigrationV02_09_08 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.44m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // ItemColor is an int defaulting to 0. The OnCall script below writes the same NOT
            // NULL default in the default(0) form.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'ItemColor'  ) 
BEGIN 
ALTER TABLE [dbo].[KitchenScreen] ADD [ItemColor] int NOT NULL Default 0;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'CourseCode'  ) 
BEGIN 
ALTER TABLE [dbo].[KitchenScreen] ADD [CourseCode] NVARCHAR(20) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'OnCall'  ) 
BEGIN 
ALTER TABLE [dbo].[KitchenScreen] ADD [OnCall] bit not null default(0)
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'IngredientsTable' AND [COLUMN_NAME] = 'Version'  ) 
BEGIN 
ALTER TABLE [dbo].[IngredientsTable] ADD [Version] bigint NOT NULL Default 0;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'IngredientsTable' AND [COLUMN_NAME] = 'MenuVersion'  ) 
BEGIN 
ALTER TABLE [dbo].[IngredientsTable] ADD [MenuVersion] NVARCHAR(100) NULL;
END;
";
            result.Add(script);
            // The sysobjects lookup by object_id skips creation when the table already exists. The
            // back_ copy has no DealMethod column while the pre_ copy below has one, and the
            // SQLite tables follow the same split.
            script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_IngredientsTable]'))
begin
	CREATE TABLE [dbo].[back_IngredientsTable](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [ItemCode] nvarchar(8) COLLATE Latin1_General_CI_AS  NULL,
        [Ingredients] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_BACK_IngredientsTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            result.Add(script);
            script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_IngredientsTable]'))
begin
	CREATE TABLE [dbo].[pre_IngredientsTable](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [ItemCode] nvarchar(8) COLLATE Latin1_General_CI_AS  NULL,
        [Ingredients] nvarchar(255) COLLATE Latin1_General_CI_AS  NULL,
		[MenuVersion] nvarchar(100) COLLATE Latin1_General_CI_AS  NULL,
		[Version] bigint DEFAULT 0 NOT NULL,
		[DealMethod] int DEFAULT 0 NOT NULL,
        CONSTRAINT [PK_PRE_IngredientsTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            result.Add(script);

            // SQL Server refuses ALTER COLUMN on a column that an index depends on, so the
            // ItemCode index is dropped first and re-created afterward. The ALTER and CREATE steps
            // have no guard and run on every execution. A rerun still succeeds because the IF
            // EXISTS drop removes the index before CREATE adds it again. The column's collation
            // changes from Latin1_General_CI_AS to SQL_Latin1_General_CP1_CI_AS.
            script = @"
IF EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'ItemCode'  
      AND object_id = OBJECT_ID('dbo.IngredientsTable')  
)  
BEGIN  
    DROP INDEX [ItemCode] ON [dbo].[IngredientsTable];  
END;
ALTER TABLE [dbo].[IngredientsTable] ALTER COLUMN [ItemCode] nvarchar(8) COLLATE SQL_Latin1_General_CP1_CI_AS NULL;
CREATE NONCLUSTERED INDEX [ItemCode]  
ON [dbo].[IngredientsTable]([ItemCode]);
";
            result.Add(script);
            // This guard tests the current length rather than whether the column exists. The ALTER
            // runs whenever character_maximum_length is not 1000, for example 255, and is skipped
            // once the column is already nvarchar(1000).
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'ItemDescription1' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[pre_MenuItem] ALTER COLUMN [ItemDescription1] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'ItemDescription2' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[pre_MenuItem] ALTER COLUMN [ItemDescription2] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'ItemDescription3' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[pre_MenuItem] ALTER COLUMN [ItemDescription3] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'ItemDescription4' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[pre_MenuItem] ALTER COLUMN [ItemDescription4] nvarchar(1000) NULL;
END;
";
            result.Add(script);

            // This is the same widening for the back_MenuItem copy, again one guarded script per
            // description column.
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'ItemDescription1' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[back_MenuItem] ALTER COLUMN [ItemDescription1] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'ItemDescription2' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[back_MenuItem] ALTER COLUMN [ItemDescription2] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'ItemDescription3' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[back_MenuItem] ALTER COLUMN [ItemDescription3] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'ItemDescription4' AND character_maximum_length = 1000 ) 
BEGIN 
        ALTER TABLE [dbo].[back_MenuItem] ALTER COLUMN [ItemDescription4] nvarchar(1000) NULL;
END;
";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // The SQLite list has no steps for the collation and length changes. SQLite does not
            // enforce declared text lengths, and its ALTER TABLE cannot change a column's type.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "KitchenScreen", "ItemColor");
            script.script = @"
ALTER table KitchenScreen add COLUMN ItemColor INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "KitchenScreen", "CourseCode");
            script.script = @"
ALTER table KitchenScreen add COLUMN CourseCode TEXT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "KitchenScreen", "OnCall");
            script.script = @"
ALTER table KitchenScreen add COLUMN OnCall INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(script);
            // SQLite's INTEGER holds 64-bit values, so it covers the bigint used on SQL Server.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "IngredientsTable", "Version");
            script.script = @"
ALTER table IngredientsTable add COLUMN Version INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "IngredientsTable", "MenuVersion");
            script.script = @"
ALTER table IngredientsTable add COLUMN MenuVersion TEXT NULL;
";
            result.Add(script);
            // AddTable scripts pass an empty column name. This CREATE TABLE has no IF NOT EXISTS,
            // so the table name given here is what a caller has to decide whether the step already
            // applied. SQLite treats PID and PId as the same name because column names are
            // case-insensitive.
            script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "back_IngredientsTable", "");
            script.script = @"
CREATE TABLE 'back_IngredientsTable' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ItemCode' text(8),
  'Ingredients' text(255),
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL
);
";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "pre_IngredientsTable", "");
            script.script = @"
CREATE TABLE 'pre_IngredientsTable' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ItemCode' text(8),
  'Ingredients' text(255),
  'Version' INTEGER NOT NULL DEFAULT 0,
  'MenuVersion' TEXT NULL,
  'DealMethod' INTEGER DEFAULT 0 NOT NULL
);
";
            result.Add(script);
            return result;
        }
    }
    /// <summary>
    /// Adds composite indexes on OrderH (order date, then order number) and on RecvAcct (account
    /// date, then order number).
    /// </summary>
    public class SqlMigrationV02_09_09 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.47m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // The check matches both the index name and the owning table, so an index called
            // idx_date_no on another table does not block this one. Putting the date first lets
            // the index serve filters on the date alone as well as on date and number together.
            string script = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_date_no'  
      AND object_id = OBJECT_ID('dbo.OrderH')  
)  
BEGIN  

    CREATE NONCLUSTERED INDEX [idx_date_no]
ON [dbo].[OrderH] (
  [OrderDate] ASC,
  [OrderNo] ASC
);  

END;

";
            result.Add(script);
            script = @"
IF NOT EXISTS (  
    SELECT 1  
    FROM sys.indexes  
    WHERE name = 'idx_rect_ad_on'  
      AND object_id = OBJECT_ID('dbo.RecvAcct')  
)  
BEGIN  

CREATE NONCLUSTERED INDEX [idx_rect_ad_on]
ON [dbo].[RecvAcct] (
  [AccountDate] ASC,
  [OrderNo] ASC
)
; 

END;

";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // For AddIndex the third argument is the index name. The SQLite names (idx_odh_dt_on,
            // idx_recv_ac_on) differ from the SQL Server ones, so any lookup by name has to use
            // the name for the matching engine. CREATE INDEX has no IF NOT EXISTS here.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "OrderH", "idx_odh_dt_on");
            script.script = @"
CREATE INDEX 'idx_odh_dt_on'
ON 'OrderH'(
  'OrderDate',
  'OrderNo'
);
            ";
            result.Add(script);
            script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_ac_on");
            script.script = @"
CREATE INDEX 'idx_recv_ac_on'
ON 'RecvAcct'(
  'AccountDate',
  'OrderNo'
);
            ";
            result.Add(script);
            return result;
        }

    }

    /// <summary>
    /// Creates the PriceTableConfig table on both engines. On SQL Server only, it also widens
    /// OrderH.CustomerAddress and EftMachinePair.Username.
    /// </summary>
    public class SqlMigrationV02_09_10 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.49m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();
            // ItemCodes and CategoryCodes use the text type, so they have no length cap. The other
            // string columns are capped at 255 or 1024 characters, and most numeric columns
            // default to 0 while still allowing NULL.
            string script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[PriceTableConfig]'))
begin
	CREATE TABLE [dbo].[PriceTableConfig](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [PriceTableCode] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NOT NULL,
        [PriceTableName] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NOT NULL,
        [Version] bigint DEFAULT 0 NOT NULL,
        [RoundingType] int DEFAULT 0 NULL,
        [CentOff] int DEFAULT 0 NULL,
        [PriceType] int DEFAULT 0 NULL,
        [Rate] decimal(20,2) DEFAULT 0 NULL,
        [Amount] decimal(20,2) DEFAULT 0 NULL,
        [ItemCodes] text COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [CategoryCodes] text COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [Channels] nvarchar(1024) COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [ItemTypes] nvarchar(255) COLLATE Latin1_General_CI_AS DEFAULT '' NULL,
        [Status] int DEFAULT 0  NULL,
        CONSTRAINT [PK_PriceTableConfig_PId_SS] PRIMARY KEY CLUSTERED ([PId])
	) 
end;
";
            result.Add(script);
            // Like the description widening, this runs whenever CustomerAddress is not already 300
            // characters long and also sets its collation.
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'CustomerAddress' AND character_maximum_length = 300 ) 
BEGIN 
        ALTER TABLE [dbo].[OrderH] ALTER COLUMN [CustomerAddress] nvarchar(300) COLLATE SQL_Latin1_General_CP1_CI_AS NULL
;
END;
";
            result.Add(script);
            // This guard is the reverse of the ones above: the ALTER runs only when Username is
            // exactly 20 characters, widening it to 30. Any other length, including 30 after a
            // first run, is left alone.
            script = @"

IF EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'Username'  AND character_maximum_length = 20 ) 
BEGIN 
	ALTER TABLE [dbo].EftMachinePair ALTER COLUMN [Username] nvarchar(30) COLLATE SQL_Latin1_General_CP1_CI_AS NULL
END;
";
            result.Add(script);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // The SQLite list only creates the table. SQLite has no decimal(20,2), so Rate and
            // Amount become real, and the text(4096) sizes are declarative only.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "PriceTableConfig", "");
            script.script = @"
CREATE TABLE 'PriceTableConfig' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'PriceTableCode' text(255) NOT NULL DEFAULT '',
  'PriceTableName' text(255) DEFAULT 0,
  'Version' INTEGER NOT NULL DEFAULT 0,
  'RoundingType' INTEGER DEFAULT 0,
  'CentOff' INTEGER DEFAULT 0,
  'PriceType' INTEGER DEFAULT 0,
  'Rate' real DEFAULT 0,
  'Amount' real DEFAULT 0,
  'ItemCodes' text(4096) DEFAULT '',
  'CategoryCodes' text(4096) DEFAULT '',
  'Channels' text(4096) DEFAULT '',
  'ItemTypes' text(4096) DEFAULT '',
  'Status' integer DEFAULT 0
);
";
            result.Add(script);

            return result;
        }
    }

    /// <summary>
    /// Adds a nullable AdditionalData column to EftTransactionActive on both engines.
    /// </summary>
    public class SqlMigrationV02_09_11 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.52m;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();

            // NVARCHAR(500) NULL needs no default; existing rows get NULL.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftTransactionActive' AND [COLUMN_NAME] = 'AdditionalData'  ) 
BEGIN 
ALTER TABLE [dbo].[EftTransactionActive] ADD [AdditionalData] NVARCHAR(500) NULL;
END;
";
            result.Add(script);

            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            // TEXT NULL matches the SQL Server column apart from the length, which SQLite does not
            // enforce.
            var script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "EftTransactionActive", "AdditionalData");
            script.script = @"
ALTER table EftTransactionActive add COLUMN AdditionalData TEXT NULL;
";
            result.Add(script);

            return result;
        }
    }
}
