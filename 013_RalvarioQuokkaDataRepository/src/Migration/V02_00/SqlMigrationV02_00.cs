/*
 * Defines a run of schema migrations. Each class pairs a decimal version number with the SQL that
 * brings a SQL Server database and a SQLite database to that version. For SQL Server, a migration
 * returns plain T-SQL batches that first check INFORMATION_SCHEMA or sysobjects, so re-running a
 * batch against an already-updated schema changes nothing. For SQLite, each step is an
 * UpdateDbScript that stores its kind (add column, table or index, conditional update, or data
 * work) and the table and column or index it touches, next to the raw statement. The classes share
 * no state, and every call builds and returns a new list.
 */
using System;
using System.Collections.Generic;
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{

    /// <summary>
    /// Adds Kids, ManualServiceChargeRate and gift flags to the order and menu tables, widens
    /// PresetDiscountCode on SQL Server only, and creates DefaultMenuDeal in both dialects.
    /// </summary>
    public class SqlMigrationV02_05_03 : ISqlMigration
    {
        #region ISqlMigration member
        /// <summary>
        /// The version is a plain literal and is not computed from the digits in the class name;
        /// each class in this file returns its own literal.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 205.46m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();
            // The INFORMATION_SCHEMA.COLUMNS check makes the ADD safe to re-run. Existing rows can
            // take a NOT NULL column because SQL Server fills them with the declared default, 0.
            var item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'Kids' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [Kids] int NOT NULL Default 0;

END;
";
            list.Add(item);

            // This runs only while PresetDiscountCode is exactly 3 characters long, so a column
            // already at 4 or any other length is left alone. The ALTER also declares the column
            // nullable.
            item = @"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'PresetDiscountCode'
				and CHARACTER_MAXIMUM_LENGTH = 3 ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ALTER COLUMN [PresetDiscountCode] nvarchar(4) NULL;

END;
";
            list.Add(item);

            // New and existing rows get -1 unless a value is written.
            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'ManualServiceChargeRate' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [ManualServiceChargeRate] float NOT NULL Default -1;

END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'AllowGift' ) 
BEGIN 
    ALTER TABLE [dbo].[MenuItem] ADD [AllowGift] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            // Orderi gets both GiftFlag and AllowGift, each guarded separately, so one can exist
            // without blocking the other.
            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Orderi' AND [COLUMN_NAME] = 'GiftFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[Orderi] ADD [GiftFlag] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Orderi' AND [COLUMN_NAME] = 'AllowGift' ) 
BEGIN 
    ALTER TABLE [dbo].[Orderi] ADD [AllowGift] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            // Existence is tested through sysobjects with IsUserTable, not INFORMATION_SCHEMA.
            // CreatedAt and UpdatedAt default to GETDATE(), so inserts may leave them out.
            item = @"if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[DefaultMenuDeal]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
            CREATE TABLE [dbo].[DefaultMenuDeal] (
            [PID] bigint  IDENTITY(1,1) NOT NULL,
            [DealType] [int] not NULL,
            [MenuItemCode] [nvarchar](64) not NULL,
            [CreatedAt] [datetime] NOT NULL default(GETDATE()),
		    [UpdatedAt] [datetime] NOT NULL default(GETDATE()),
            CONSTRAINT [PK_DefaultMenuDeal_PId_SS] PRIMARY KEY CLUSTERED ([PID])
            )


end; ";
            list.Add(item);

            // back_MenuItem and pre_MenuItem get the same AllowGift definition as MenuItem, so all
            // three tables end up with a matching column.
            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'AllowGift' ) 
BEGIN 
    ALTER TABLE [dbo].[back_MenuItem] ADD [AllowGift] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'AllowGift' ) 
BEGIN 
    ALTER TABLE [dbo].[pre_MenuItem] ADD [AllowGift] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            return list;
        }

        /// <summary>
        /// SQLite mirrors the SQL Server list one-for-one except for the PresetDiscountCode resize.
        /// bit becomes integer, float becomes real and datetime becomes TEXT.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();
            // SQLite's ADD COLUMN has no IF NOT EXISTS form and rejects a NOT NULL column without
            // a non-null default, hence DEFAULT 0. The statement has no guard of its own; only the
            // AddColumn kind and the table and column names stored on this object describe what it
            // adds.
            var item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "Kids");
            item.script = @"
            ALTER table OrderH add COLUMN Kids integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            // real with DEFAULT -1 matches the SQL Server float default, so both dialects read -1
            // for rows that existed before the change.
            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "ManualServiceChargeRate");

            item.script = @"
            ALTER table OrderH add COLUMN ManualServiceChargeRate real NOT NULL DEFAULT -1;
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "AllowGift");
            item.script = @"
            ALTER table MenuItem add COLUMN AllowGift integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Orderi", "GiftFlag");
            item.script = @"
            ALTER table Orderi add COLUMN GiftFlag integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Orderi", "AllowGift");
            item.script = @"
            ALTER table Orderi add COLUMN AllowGift integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            // AddTable passes an empty column name. Here CreatedAt and UpdatedAt are nullable TEXT
            // with no default, unlike the GETDATE() defaults on SQL Server, so inserts must supply
            // them if a value is wanted.
            item = new UpdateDbScript(DBScriptTypeEnum.AddTable, "DefaultMenuDeal", "");
            item.script = @"
            CREATE TABLE 'DefaultMenuDeal'(
            'Pid' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
            'DealType' integer NOT NULL,
            'MenuItemCode' TEXT NOT NULL,
            'CreatedAt' TEXT,
            'UpdatedAt' TEXT
            );
             ";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "AllowGift");
            item.script = @"
            ALTER table back_MenuItem add COLUMN AllowGift integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "AllowGift");
            item.script = @"
            ALTER table pre_MenuItem add COLUMN AllowGift integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            return list;
        }
        #endregion
    }

    /// <summary>
    /// Adds weighing-related columns to OrderI and resizes several text columns on SQL Server. On
    /// SQLite it adds the same columns plus five plain indexes.
    /// </summary>
    public class SqlMigrationV02_05_04 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.76m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();

            var item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'Scalable' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [Scalable] bit  NOT NULL Default 0;

END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'TareWeight' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [TareWeight] float  NOT NULL Default 0;

END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'SourceIdNo' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [SourceIdNo] int  NOT NULL Default 0;

END;
";
            list.Add(item);

            // Unlike the column-add checks, this guard looks for the target length. The ALTER runs
            // whenever no ChannelOrderId column of length 64 is found, so it sets the column to 64
            // from any other length, shrinking as well as growing it.
            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'ChannelPaymentActivity' AND [COLUMN_NAME] = 'ChannelOrderId' AND character_maximum_length = 64 ) 
BEGIN 
	ALTER TABLE [dbo].[ChannelPaymentActivity] ALTER COLUMN [ChannelOrderId] nvarchar(64) NULL;
END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'ChannelPaymentActivity' AND [COLUMN_NAME] = 'CodeUrl' AND character_maximum_length = 256 ) 
BEGIN 
	ALTER TABLE [dbo].[ChannelPaymentActivity] ALTER COLUMN [CodeUrl] nvarchar(256) NULL;
END;
";
            list.Add(item);

            // The same length-targeted pattern repeats for ItemDescription1 to ItemDescription4,
            // bringing each to nvarchar(1000) and nullable.
            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription1' AND character_maximum_length = 1000 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ALTER COLUMN [ItemDescription1] nvarchar(1000) NULL;
END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription2' AND character_maximum_length = 1000 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ALTER COLUMN [ItemDescription2] nvarchar(1000) NULL;
END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription3' AND character_maximum_length = 1000 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ALTER COLUMN [ItemDescription3] nvarchar(1000) NULL;
END;
";
            list.Add(item);

            item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemDescription4' AND character_maximum_length = 1000 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ALTER COLUMN [ItemDescription4] nvarchar(1000) NULL;
END;
";
            list.Add(item);

            return list;
        }

        /// <summary>
        /// Only the three new OrderI columns are mirrored. The SQL Server resizes have no SQLite
        /// statements, and the indexes exist only in this list.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();
            var item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "Scalable");
            item.script = @"
            ALTER table OrderI add COLUMN Scalable integer NOT NULL DEFAULT 0;
";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "TareWeight");
            item.script = @"
            ALTER table OrderI add COLUMN TareWeight real NOT NULL DEFAULT 0;
";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "SourceIdNo");
            item.script = @"
            ALTER table OrderI add COLUMN SourceIdNo integer NOT NULL DEFAULT 0;
";
            list.Add(item);

            // For AddIndex, the index name goes in the column slot of UpdateDbScript. These CREATE
            // INDEX statements have no IF NOT EXISTS, unlike the index statements in
            // SqlMigrationV02_05_35.
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "OrderI", "idx_odi_on");
            item.script = @"
            CREATE INDEX 'idx_odi_on'
ON 'OrderI'(
  OrderNo
);
            ";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "Category", "idx_ca_co");
            item.script = @"
CREATE INDEX 'idx_ca_co'
ON 'Category'(
  Code
);
            ";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "OrderH", "idx_odh_on");
            item.script = @"
            CREATE INDEX 'idx_odh_on'
ON 'OrderH'(
  OrderNo
);
            ";
            list.Add(item);
            // The index is on the Payment column of the Payment table.
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "Payment", "idx_pay_pay");
            item.script = @"
            CREATE INDEX 'idx_pay_pay'
ON 'Payment'(
  Payment
);
            ";
            list.Add(item);
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_cdate");
            item.script = @"
            CREATE INDEX 'idx_recv_cdate'
ON 'RecvAcct'(
  AccountDate
);

            ";
            list.Add(item);

            return list;
        }
        #endregion
    }

    /// <summary>
    /// Adds a NotifyStatus flag to CloudMenuVersion in both dialects.
    /// </summary>
    public class SqlMigrationV02_05_31 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.47m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();

            // Because the column is nullable and the ADD has no WITH VALUES, SQL Server leaves
            // existing rows NULL and applies 0 only to later inserts. On SQLite the added DEFAULT
            // 0 is what existing rows read.
            var item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CloudMenuVersion' AND [COLUMN_NAME] = 'NotifyStatus' ) 
BEGIN 
    ALTER TABLE [dbo].[CloudMenuVersion] ADD [NotifyStatus] bit  NULL Default 0;
END;
";
            list.Add(item);

            return list;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();
            var item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "CloudMenuVersion", "NotifyStatus");
            item.script = @"
ALTER table CloudMenuVersion add COLUMN NotifyStatus integer NULL DEFAULT 0;
";
            list.Add(item);

            return list;
        }
        #endregion
    }

    /// <summary>
    /// Holds only a SQL Server step: ItemCode on CancelSalesItem is brought to nvarchar(8) whenever
    /// it isn't already that length.
    /// </summary>
    public class SqlMigrationV02_05_32 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.48m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();

            var item = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CancelSalesItem' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[CancelSalesItem] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;
";
            list.Add(item);

            return list;
        }
        #endregion
    }

    /// <summary>
    /// Creates the printertask table with TaskId and CreateAt indexes in both dialects. For SQLite
    /// it also adds two printjob indexes.
    /// </summary>
    public class SqlMigrationV02_05_35 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.77m;
        }

        public IList<string> GetSqlServerSql()
        {

            var list = new List<string>();
            // The two CREATE INDEX statements sit inside the same BEGIN…END as CREATE TABLE, so
            // they are created only when the table itself is created.
            var item = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[printertask]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
BEGIN 
CREATE TABLE [printertask] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [TaskId] nvarchar(50) NOT NULL,
  [ModelType] nvarchar(50) NULL,
  [PortType] nvarchar(50) NULL,
  [PortSetting] nvarchar(50) NULL,
  [PrinterName] nvarchar(50) NULL,
  [PrinterNo] int NOT NULL Default 1,
  [Copies] int DEFAULT 0 NOT NULL,
  [RetryTimes] int NULL,
  [PrintResult] int NULL,
  [JobId] nvarchar(50) NULL,
  [BusinessNo] nvarchar(50) NULL,
  [PrintMessage] nvarchar(255) NULL,
  [CreateAt] datetime NULL,
  [UpdateAt] datetime NULL,
  [Command] ntext NULL,
  CONSTRAINT [PK_printertask_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)


CREATE NONCLUSTERED INDEX [idx_printertask_taskid]
ON [dbo].[printertask] (
  [TaskId]
)


CREATE NONCLUSTERED INDEX [idx_printertask_createat]
ON [dbo].[printertask] (
  [CreateAt]
)

END;





";
            list.Add(item);
            return list;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();

            // Nullability differs from the SQL Server definition. In SQLite, Copies, RetryTimes,
            // PrintResult, JobId, BusinessNo, CreateAt, UpdateAt and Command are NOT NULL, and
            // RetryTimes defaults to the text literal '0'. PrintMessage is text(200) here against
            // nvarchar(255) there.
            var item = new UpdateDbScript(DBScriptTypeEnum.AddTable, "printertask", "");
            item.script = @"

CREATE TABLE `printertask` (
  `PId` INTEGER PRIMARY KEY AUTOINCREMENT,
  `TaskId` text(50) NOT NULL,
  `ModelType` text(50) DEFAULT NULL,
  `PortType` text(50) DEFAULT NULL,
  `PortSetting` text(50) DEFAULT NULL,
  `PrinterName` text(50) DEFAULT NULL,
  `PrinterNo` integer  NOT NULL DEFAULT 1,
  `Copies` integer NOT NULL,
  `RetryTimes` integer NOT NULL DEFAULT '0',
  `PrintResult` integer NOT NULL,
  `JobId` text(50) NOT NULL,
  `BusinessNo` text(50) NOT NULL,
  `PrintMessage` text(200) DEFAULT NULL,
  `CreateAt` text NOT NULL,
  `UpdateAt` text NOT NULL,
  `Command` text NOT NULL
)

";
            list.Add(item);

            // These index statements use IF NOT EXISTS, so re-running them on a database that
            // already has the index does nothing.
            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printjob", "idx_printjob_jobid");
            item.script = @"
            CREATE INDEX IF NOT EXISTS idx_printjob_jobid ON printjob (JobId);
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printjob", "idx_printjob_createat");
            item.script = @"
            CREATE INDEX IF NOT EXISTS idx_printjob_createat ON printjob (CreateAt);
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printertask", "idx_printertask_taskid");
            item.script = @"
            CREATE INDEX IF NOT EXISTS idx_printertask_taskid ON printertask (TaskId);
";
            list.Add(item);

            item = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printertask", "idx_printertask_createat");
            item.script = @"
            CREATE INDEX IF NOT EXISTS idx_printertask_createat ON printertask (CreateAt);
";
            list.Add(item);
            return list;
        }
        #endregion
    }


    /// <summary>
    /// Adds a nullable bit/integer flag column to profile, defaulting to 0.
    /// </summary>
    public class SqlMigrationV02_05_36 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.78m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();

            var item = @"

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintCustNameInsteadOnLabelJobList' ) 
BEGIN 
    ALTER TABLE [dbo].[profile] ADD [PrintCustNameInsteadOnLabelJobList] bit NULL Default 0;

END;

";
            list.Add(item);

            return list;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();
            var item = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "profile", "PrintCustNameInsteadOnLabelJobList");
            item.script = @"
ALTER table profile add COLUMN PrintCustNameInsteadOnLabelJobList integer NULL DEFAULT 0;
";
            list.Add(item);

            return list;
        }
        #endregion
    }


    /// <summary>
    /// Makes no SQL Server change. On SQLite it removes three printertask triggers and then
    /// rebuilds printertask under its current definition, keeping every row.
    /// </summary>
    public class SqlMigrationV02_05_37 : ISqlMigration
    {
        #region ISqlMigration member
        public decimal GetCurrentVersion()
        {
            return 205.79m;
        }

        public IList<string> GetSqlServerSql()
        {
            // A new empty list is returned, so callers receive zero SQL Server statements for this
            // version.
            return (new List<string>());
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var list = new List<UpdateDbScript>();
            // ConditionUpdate takes empty table and column names; its work lies in
            // conditionUpdateScripts. The condition query counts triggers named
            // tr_delete_printertask on printertask in sqlite_master, which gives 0 or 1, and
            // CheckCountBiggerThanZero and PassCheck are set alongside it.
            var item = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            item.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>()
                {
                    new ConditionItem(){
                        Condition=" select count(*) from sqlite_master where tbl_name = 'printertask' and type='trigger' and name='tr_delete_printertask';",
                        PassCheck=true,
                        CheckCountBiggerThanZero=true
                    }
                },
                excuteScript = "DROP TRIGGER 'main'.'tr_delete_printertask';"
            };
            list.Add(item);
            // Same pattern for tr_insert_printertask. These trigger items are added to the list
            // before the rebuild item below.
            item = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            item.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>()
                {
                    new ConditionItem(){
                        Condition=" select count(*) from sqlite_master where tbl_name = 'printertask' and type='trigger' and name='tr_insert_printertask';",
                        PassCheck=true,
                        CheckCountBiggerThanZero=true
                    }
                },
                excuteScript = "DROP TRIGGER 'main'.'tr_insert_printertask';"
            };
            list.Add(item);
            // Same pattern for tr_update_printertask.
            item = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "", "");
            item.conditionUpdateScripts = new ConditionUpdateScript()
            {
                conditions = new List<ConditionItem>()
                {
                    new ConditionItem(){
                        Condition=" select count(*) from sqlite_master where tbl_name = 'printertask' and type='trigger' and name='tr_update_printertask';",
                        PassCheck=true,
                        CheckCountBiggerThanZero=true
                    }
                },
                excuteScript = "DROP TRIGGER 'main'.'tr_update_printertask';"
            };
            list.Add(item);
            // DealData carries one multi-statement script that performs a rename-and-copy rebuild.
            item = new UpdateDbScript(DBScriptTypeEnum.DealData, "", "");
            // The backup name is _printertask_old_ plus the local date as eight digits in yyyyMMdd
            // form. It is fixed when GetSqliteSql is called, not when the script runs.
            string oldTableName = "_printertask_old_" + DateTime.Now.ToString("yyyyMMdd");
            // Order matters. After the rename, the existing indexes stay attached to the renamed
            // table but keep their names, and SQLite index names are unique per schema. So both
            // idx_printertask_* indexes are dropped before the new table is created and the
            // indexes are recreated under the same names. In the new definition BusinessNo has no
            // NOT NULL.
            item.script = @"ALTER TABLE 'main'.'printertask' RENAME TO '" + oldTableName + @"';


DROP INDEX 'main'.'idx_printertask_createat';

DROP INDEX 'main'.'idx_printertask_taskid';


            CREATE TABLE 'main'.'printertask'(
              'PId' INTEGER PRIMARY KEY AUTOINCREMENT,
              'TaskId' text(50) NOT NULL,
              'ModelType' text(50) DEFAULT NULL,
              'PortType' text(50) DEFAULT NULL,
              'PortSetting' text(50) DEFAULT NULL,
              'PrinterName' text(50) DEFAULT NULL,
              'PrinterNo' integer NOT NULL DEFAULT 1,
              'Copies' integer NOT NULL,
              'RetryTimes' integer NOT NULL DEFAULT '0',
              'PrintResult' integer NOT NULL,
              'JobId' text(50) NOT NULL,
              'BusinessNo' text(50),
              'PrintMessage' text(200) DEFAULT NULL,
              'CreateAt' text NOT NULL,
              'UpdateAt' text NOT NULL,
              'Command' text NOT NULL
            );
INSERT INTO ""main"".""printertask"" (""PId"", ""TaskId"", ""ModelType"", ""PortType"", ""PortSetting"", ""PrinterName"", ""PrinterNo"", ""Copies"", ""RetryTimes"", ""PrintResult"", ""JobId"", ""BusinessNo"", ""PrintMessage"", ""CreateAt"", ""UpdateAt"", ""Command"") SELECT ""PId"", ""TaskId"", ""ModelType"", ""PortType"", ""PortSetting"", ""PrinterName"", ""PrinterNo"", ""Copies"", ""RetryTimes"", ""PrintResult"", ""JobId"", ""BusinessNo"", ""PrintMessage"", ""CreateAt"", ""UpdateAt"", ""Command"" FROM ""main"".""" + oldTableName + @""";



            CREATE INDEX 'main'.'idx_printertask_createat'
ON 'printertask'(
  'CreateAt' ASC
);

            CREATE INDEX 'main'.'idx_printertask_taskid'
ON 'printertask'(
  'TaskId' ASC
);

           
            drop TABLE " + oldTableName + @"; ";
            // The doubled quotes in the verbatim string become single double-quotes in SQL. The
            // INSERT copies all sixteen columns, PId included, so row ids are preserved, and the
            // backup table is dropped only after the copy and the index re-creation.
            list.Add(item);
            return list;
        }
        #endregion
    }
}
