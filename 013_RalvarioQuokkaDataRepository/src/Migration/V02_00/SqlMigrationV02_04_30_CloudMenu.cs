/*
 * Defines one schema migration in two forms, one for SQL Server and one for SQLite. The SQL Server
 * side returns three T-SQL batches whose steps are each guarded by an existence check. The SQLite
 * side returns a list of typed UpdateDbScript entries. Both sides read the shared needUpdateTables
 * list to give sixteen menu tables Version and MenuVersion columns. Both also set up back_ and
 * pre_ counterparts of those tables, along with the CloudMenuSync, MenuSyncLog, CloudMenuPicture
 * and CloudMenuVersion tables. The SQL Server side also sets code columns to nvarchar(8), and the
 * SQLite side also extends AccessMenu, OrderH and Profile and indexes RecvAcct.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// Holds no instance state, so the three interface methods can be called in any order and any
    /// number of times; each call builds its scripts afresh from constants and the static table
    /// list.
    /// </summary>
    public class SqlMigrationV02_04_30_CloudMenu : ISqlMigration
    {

        /// <summary>
        /// Sixteen table names shared by GetSqliteSql, which loops over them three times, and by
        /// initItems, which loops over them once. The names are spliced unquoted into SQL text, so
        /// each must be a plain identifier. The back_ and pre_ CREATE TABLE batches in backuptables
        /// and preparetables list the same sixteen tables by hand, so adding a name here does not
        /// give it SQL Server backup or prepare tables.
        /// </summary>
        static string[] needUpdateTables = new string[]
           {
               "Category",
               "MenuGroupTable",
               "MenuGroupLinkCategory",
               "MenuGroupTimes",
               "CategoryMenuItem",
               "MenuItem",
               "SubMenuLinkHead",
               "SubMenuLinkDetail",
               "SubItemGroup",
               "InstructionLinkGroup",
               "InstructionLink",
               "MenuItemRelation",
               "PresetNoteGroup",
               "PresetNote",
               "course",
               "ItemGroupTable"
           };
        /// <summary>
        /// 当前数据版本
        /// </summary>
        /// <returns></returns>
        public decimal GetCurrentVersion()
        {
            // A decimal literal, so the value is returned exactly as written, with no
            // floating-point rounding.
            return 205.45m;
        }

        /// <summary>
        /// 获取要在MSSQL中执行的一系列sql语句
        /// </summary>
        /// <returns></returns>
        public IList<string> GetSqlServerSql()
        {
            // Returns three separate batches in a fixed order. The first adds Version and
            // MenuVersion to the live tables and resizes code columns. The second creates the
            // back_ tables, and the third creates the pre_ tables and the cloud menu tables. Every
            // statement inside is wrapped in an IF NOT EXISTS guard, so running the list again
            // skips whatever already exists.
            return new List<string> { initItems(), backuptables(), preparetables() };
        }

        /// <summary>
        /// Builds the SQLite steps as UpdateDbScript entries, each tagged with a DBScriptTypeEnum
        /// kind, a table name and a third argument. For AddColumn that argument is a column name,
        /// for AddIndex an index name, for CopyTable a table prefix, and for AddTable an empty
        /// string. Only the script text is set through the object initializer.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            // Entries are appended in the order they must be returned; the list is the only result
            // and nothing is executed here.
            List<UpdateDbScript> res = new List<UpdateDbScript>();
            #region  处理AccessMenu
           // The variable script is reused for later entries by assigning a new object each time,
           // so every Add stores a distinct entry rather than one object being overwritten.
           var script =new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu","GiftCardSales")
            {
                script = @"ALTER table AccessMenu
add COLUMN GiftCardSales integer null;"
           };
            res.Add(script);
            #endregion


            #region  处理OrderH
            // SQLite accepts an added NOT NULL column only when a non-null default is given.
            // DEFAULT 0 therefore lets this column join an OrderH table that already holds rows,
            // with every existing row reading 0.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "SourceType")
            {
                script = @"ALTER table Orderh
add COLUMN SourceType integer not null default 0;"
            };
            res.Add(script);
            #endregion

            #region  处理Profile
            // Each Profile column gets its own entry, keyed by its own column name, rather than
            // one combined ALTER statement.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "ShopID")
            {
                script = @"ALTER table Profile
add Column ShopID text null;"
            };
            res.Add(script);

            // Second of three nullable text columns added to Profile; existing rows read NULL for
            // it.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "Token")
            {
                script = @"ALTER table Profile
add Column Token text null;"
            };
            res.Add(script);
            // Last of the three Profile columns, added the same way as ShopID and Token.
            script = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "MerchantId")
            {
                script = @"ALTER table Profile
add Column MerchantId text null;"
            };
            res.Add(script);
            #endregion




            #region 处理RecvAcct 支付账单
            // One AddIndex entry, keyed by the name idx_recv_odno, whose script creates three
            // indexes on RecvAcct (OrderNo, PaidAmount and IDNo). The "main" qualifier names
            // SQLite's primary database schema explicitly.
            script = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_odno")
            {
                script = @"CREATE INDEX ""main"".""idx_recv_odno""
ON ""RecvAcct"" (
  ""OrderNo""
);

CREATE INDEX ""main"".""idx_recv_accdate""
ON ""RecvAcct"" (
  ""PaidAmount""
);

CREATE INDEX ""main"".""idx_recv_idno""
ON ""RecvAcct"" (
  ""IDNo""
);"
            };
            res.Add(script);
            #endregion
            // First pass over the shared table list. For each table it adds one AddColumn entry
            // keyed by Version, whose script holds two ALTER statements that add both Version and
            // MenuVersion. With sixteen tables this pass appends sixteen entries.
            foreach (var item in needUpdateTables)
            {
                // Version is NOT NULL with DEFAULT 0 so that tables that already hold rows can
                // take the column in SQLite. MenuVersion is nullable text(100), matching
                // nvarchar(100) in the SQL Server batches.
                var script1 = new UpdateDbScript(DBScriptTypeEnum.AddColumn, item, "Version")
                {
                    script = $"ALTER TABLE {item} ADD COLUMN Version integer DEFAULT 0 NOT NULL; ALTER TABLE {item} ADD COLUMN MenuVersion text(100)   NULL; "
                };
                res.Add(script1);
            }
            // Second pass, appending sixteen CopyTable entries with the back_ prefix and no script
            // text. Because all AddColumn entries come first in the list, every copy entry for a
            // table follows the entry that gives that table Version and MenuVersion.
            foreach (var item in needUpdateTables)
            {
                // The prefix back_ matches the names of the SQL Server backup tables created in
                // backuptables, for example back_MenuItem.
                var script2 = new UpdateDbScript(DBScriptTypeEnum.CopyTable, item, "back_");
                res.Add(script2);
            }
            // Third pass, appending sixteen more CopyTable entries with the pre_ prefix; after
            // these three passes the list holds forty-eight entries derived from needUpdateTables.
            foreach (var item in needUpdateTables)
            {
                // Here script carries an extra column definition rather than a full statement. It
                // matches the DealMethod int DEFAULT 0 NOT NULL column that preparetables adds to
                // every pre_ table on SQL Server, and which the back_ tables lack.
                var script3 = new UpdateDbScript(DBScriptTypeEnum.CopyTable, item, "pre_")
                {
                    script = "DealMethod integer  DEFAULT 0 NOT NULL "
                };
                res.Add(script3);
            }


            #region
             // Creates the sync log table and an index on ReleatedId in one AddTable entry. Dates
             // are stored as text, the SQLite counterpart of the datetime columns in the SQL
             // Server version.
             script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "MenuSyncLog", "") { 
                  script=@"CREATE TABLE ""MenuSyncLog"" (
  ""PID"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""MenuVersion"" text(100) NOT NULL,
  ""OperationStep"" text(50) NOT NULL,
  ""Message"" text(100),
  ""CreatedAt"" text NOT NULL,
  ""State"" integer,
  ""ReleatedId"" text(100)
);

CREATE INDEX ""idx_msl_bid""
ON ""MenuSyncLog"" (
  ""ReleatedId"" ASC
);"
             };
            res.Add(script);



            // Creates CloudMenuPicture with indexes on ItemCode, MenuVersion and DownloadStatus.
            // The SQL Server version gives ItemVersion and RetryTimes a DEFAULT 0, but here they
            // are NOT NULL with no default, so every insert must supply them.
            script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "CloudMenuPicture", "") { 
                  script=@"CREATE TABLE ""CloudMenuPicture"" (
  ""PId"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""MenuVersion"" text(100),
  ""ItemVersion"" integer NOT NULL,
  ""ItemCode"" text(20) NOT NULL,
  ""CloudAddr"" text(255) NOT NULL,
  ""LocalAddr"" text(255),
  ""DownloadStatus"" integer NOT NULL,
  ""RetryTimes"" integer NOT NULL,
  ""DownloadAt"" text,
  ""CreatedAt"" text,
  ""UpdatedAt"" text,
  ""SyncItemAddrAt"" text
);

CREATE INDEX ""cmp_ic""
ON ""CloudMenuPicture"" (
  ""ItemCode"" ASC
);

CREATE INDEX ""cmp_mv""
ON ""CloudMenuPicture"" (
  ""MenuVersion"" ASC
);

CREATE INDEX ""cmp_st""
ON ""CloudMenuPicture"" (
  ""DownloadStatus"" ASC
);"
             };
            res.Add(script);

            #endregion
             // Creates CloudMenuSync with no CanModifyCloudMenu column; that column comes from the
             // separate AddColumn entry that follows. Unlike the SQL Server batch, this script
             // inserts no starting row.
             script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "CloudMenuSync", "")
             {
                 script = @"CREATE TABLE ""CloudMenuSync"" (
  ""PID"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""CurrentVersion"" text(100) NOT NULL,
  ""NextVersion"" text(100),
  ""NextVersionStep"" integer NOT NULL,
  ""NextVersionEffectiveTime"" text,
  ""CreatedAt"" text,
  ""UpdatedAt"" text,
  ""NextVersionFilePath"" text(255),
  ""CurrentVersionName"" text(100),
  ""NextVersionName"" text(100),
  ""NextVersionNotifyAt"" text,
  ""CurrentVerPicDownloadAt"" text,
  ""CurrentVersionConfirmAt"" text
);
"
             };
            res.Add(script);

            // The interpolation just inserts the literal text CloudMenuSync. The column is integer
            // 0 or 1 here and bit on SQL Server, and it defaults to 0 on both so that existing
            // rows satisfy NOT NULL.
            var script4 = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "CloudMenuSync", "CanModifyCloudMenu")
            {
                script = $"ALTER TABLE {"CloudMenuSync"} ADD COLUMN   CanModifyCloudMenu integer NOT NULL DEFAULT 0; "
            };
            res.Add(script4);
            // Creates CloudMenuVersion with a composite index on MenuId then MenuVersion. An index
            // on that order serves lookups by MenuId alone or by both columns. As in
            // CloudMenuPicture, FailedCount and UpdateStaus are NOT NULL without a default here.
            script = new UpdateDbScript(DBScriptTypeEnum.AddTable, "CloudMenuVersion", "")
            {
                script = @"CREATE TABLE ""CloudMenuVersion"" (
  ""PID"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""MenuId"" integer NOT NULL,
  ""MenuVersion"" text(100),
  ""MenuDisplayName"" text(100),
  ""MenuDescription"" text(256),
  ""VersionName"" text(50),
  ""EffectiveTime"" text,
  ""ConfirmFinishAt"" text,
  ""PicDownloadAt"" text,
  ""FailedCount"" integer NOT NULL,
  ""UpdateStaus"" integer NOT NULL,
  ""CreatedAt"" text,
  ""UpdatedAt"" text
);

CREATE INDEX ""cmv_mv""
ON ""CloudMenuVersion"" (
  ""MenuId"",
  ""MenuVersion""
);"
            };
            res.Add(script);
            // Final order: AccessMenu, OrderH, Profile and RecvAcct entries come first, then the
            // three passes over the shared tables, then MenuSyncLog, CloudMenuPicture,
            // CloudMenuSync with its added column, and CloudMenuVersion.
            return res;
        }

        /// <summary>
        /// Produces the first SQL Server batch. It adds Version and MenuVersion to every shared
        /// table, then checks the width or type of selected key columns and alters them when they
        /// differ.
        /// </summary>
        private string initItems()
        {
            // One builder accumulates every guarded block into a single batch string; the blocks
            // are separated by semicolons and spaces.
            var sb = new System.Text.StringBuilder();
            // Builds one IF NOT EXISTS block per table, sixteen in all. For example, for MenuItem
            // the block checks INFORMATION_SCHEMA.COLUMNS for a MenuItem.Version column and, if it
            // is absent, adds Version and MenuVersion.
            foreach (var item in needUpdateTables)
            {
                // SELECT TOP 1 1 stops after the first match, since EXISTS only needs to know
                // whether any row is found.
                sb.Append("IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS ");
                sb.Append($"WHERE   [TABLE_NAME] = '{item}' AND [COLUMN_NAME] = 'Version' )  ");
                sb.Append("BEGIN  ");
                // The guard tests only Version. If Version is already present the whole block is
                // skipped, and MenuVersion is not checked on its own. Version is bigint here but
                // integer in the SQLite scripts.
                sb.Append($"ALTER TABLE [dbo].[{item}] add [Version] bigint  DEFAULT 0 NOT NULL; ");
                sb.Append($"ALTER TABLE [dbo].[{item}] add [MenuVersion] nvarchar(100)   NULL; ");
                sb.Append("END;");
            }

            // Each check here compares the current column with the target and alters it only when
            // it differs. The width checks use character_maximum_length = 8, so a column at
            // nvarchar(16) or nvarchar(4) is altered to nvarchar(8) NULL, while one already at 8
            // is left unchanged. InstructionLink.ID is changed only when its type is not already
            // bigint. The InstructionLink width block tests ItemCode but alters both Code and
            // ItemCode.
            sb.Append(@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'InstructionLink' AND [COLUMN_NAME] = 'ID' AND data_type = 'bigint' ) 
BEGIN 
	ALTER TABLE [dbo].[InstructionLink] ALTER COLUMN [ID] bigint NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'Code' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[Category] ALTER COLUMN [Code] nvarchar(8) NULL;
    ALTER TABLE [dbo].[Category] ALTER COLUMN [MenuGroupCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuGroupTable' AND [COLUMN_NAME] = 'Code' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuGroupTable] ALTER COLUMN [Code] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubMenuLinkHead' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[SubMenuLinkHead] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubMenuLinkDetail' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[SubMenuLinkDetail] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
	ALTER TABLE [dbo].[SubMenuLinkDetail] ALTER COLUMN [SubMenuCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'InstructionLink' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[InstructionLink] ALTER COLUMN [Code] nvarchar(8) NULL;
	ALTER TABLE [dbo].[InstructionLink] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE KitchenScreen ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenDoneActivity' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE KitchenDoneActivity ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'HoldItem' AND [COLUMN_NAME] = 'ItemCode' AND character_maximum_length = 8 ) 
BEGIN 
	ALTER TABLE HoldItem ALTER COLUMN [ItemCode] nvarchar(8) NULL;
END;



");

            // The batch string is returned as one list element; the caller receives the guarded
            // blocks as one unit, in the order they were appended.
            return sb.ToString();
        }

        /// <summary>
        /// Second SQL Server batch, creating sixteen back_ tables named after the shared tables.
        /// Each mirrors its live table's columns, with Version and MenuVersion already included and
        /// no DealMethod.
        /// </summary>
        private string backuptables()
        {
            // The sysobjects check with OBJECTPROPERTY IsUserTable skips a CREATE when a user
            // table of that name already exists, so an existing back_ table keeps its rows and
            // columns on a rerun. Key constraints carry a PK_BACK_ prefix so their names differ
            // from the PK_PRE_ names in preparetables, because SQL Server requires constraint
            // names to be unique within a schema. The unique constraints on BuzId and CourseCode
            // mean each of those tables holds at most one row per value.
            return @"

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_Category]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[back_Category] (
  [ButtonColor] int  NULL,
  [Code] nvarchar(8)   NULL,
  [FontColor] int  NULL,
  [ShowOnMainMenu] bit  NOT NULL,
  [ShowOnPOSMenu] bit  NOT NULL,
  [Category] nvarchar(25)   NULL,
  [FontName] nvarchar(50)   NULL,
  [FontSize] int  NULL,
  [FontBold] bit  NOT NULL,
  [FontItalic] bit  NOT NULL,
  [FontUnderline] bit  NOT NULL,
  [FontStrikeout] bit  NOT NULL,
  [Category1] nvarchar(25)   NULL,
  [MenuGroupCode] nvarchar(8)   NULL,
  [ButtonColor1] int  NULL,
  [FontName1] nvarchar(50)   NULL,
  [FontColor1] int  NULL,
  [FontSize1] int  NULL,
  [FontBold1] bit  NULL,
  [FontItalic1] bit  NULL,
  [FontUnderline1] bit  NULL,
  [FontStrikeout1] bit  NULL,
  [ShowOnPhoneOrderMenu] bit  NULL,
  [Category2] nvarchar(25)   NULL,
  [Category3] nvarchar(25)   NULL,
  [Enable] bit  NULL,
  [Notes] nvarchar(20)   NULL,
  [ShowOnSelfOrderMenu] bit  NULL,
  [OnlineOrderCategory] bit  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [CourseCode] nvarchar(20)   NULL,
  [ShowOnDineInMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnTakeawayMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnQuickSaleMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnDeliveryMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnPickupMenu] bit DEFAULT 1 NOT NULL,
  [MinimumChoiceQty] int DEFAULT 0 NOT NULL,
  [MaximumChoiceQty] int DEFAULT 0 NOT NULL,
  [OnlineStatus] bit DEFAULT 0 NOT NULL,
  [QRCodeStatus] bit DEFAULT 0 NOT NULL,
  [BorderColor] nvarchar(32)   NULL,
  [OnlineDisplayName1] nvarchar(100)   NULL,
  [OnlineDisplayName2] nvarchar(100)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_Category_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuGroupTable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_MenuGroupTable] (
  [Code] nvarchar(8)   NULL,
  [Description] nvarchar(20)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ApplyToRalvarioTO] bit DEFAULT 1 NOT NULL,
  [ApplyToKiosk] bit DEFAULT 1 NOT NULL,
  [ApplyToOnline] bit DEFAULT 1 NOT NULL,
  [ApplyToQRCode] bit DEFAULT 1 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_MenuGroupTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuGroupLinkCategory]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_MenuGroupLinkCategory] (
  [MenuGroupCode] nvarchar(8)  DEFAULT '' NOT NULL,
  [CategoryCode] nvarchar(8)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_MenuGroupLinkCategory_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuGroupTimes]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_MenuGroupTimes] (
  [BuzId] bigint  NOT NULL,
  [TimeName] nvarchar(30)  DEFAULT '' NOT NULL,
  [StartTime] nvarchar(16)  DEFAULT '' NOT NULL,
  [EndTime] nvarchar(16)  DEFAULT '' NOT NULL,
  [MenuGroupCode] nvarchar(16)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_MenuGroupTimes_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_CategoryMenuItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_CategoryMenuItem] (
  [Category] nvarchar(25)  DEFAULT '' NOT NULL,
  [ItemCode] nvarchar(16)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_CategoryMenuItem_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    
CREATE TABLE [dbo].[back_MenuItem] (
  [BarCode] nvarchar(30)   NULL,
  [BarCode1] nvarchar(30)   NULL,
  [BarCode2] nvarchar(30)   NULL,
  [BarCode3] nvarchar(30)   NULL,
  [ButtonColor] int  NULL,
  [FontColor] int  NULL,
  [Instruction] bit  NOT NULL,
  [Multiple] bit  NOT NULL,
  [Price1] float(53)  NULL,
  [Price2] float(53)  NULL,
  [Price3] float(53)  NULL,
  [SubDescription] nvarchar(10)   NULL,
  [SubDescription1] nvarchar(10)   NULL,
  [SubDescription2] nvarchar(10)   NULL,
  [SubDescription3] nvarchar(10)   NULL,
  [ItemCode] nvarchar(8)   NULL,
  [Description1] nvarchar(100)   NULL,
  [Description2] nvarchar(100)   NULL,
  [Price] float(53)  NULL,
  [TaxRate] float(53)  NULL,
  [Category] nvarchar(25)   NULL,
  [Active] bit  NOT NULL,
  [PrinterPort] smallint  NULL,
  [FontName] nvarchar(50)   NULL,
  [FontSize] int  NULL,
  [FontBold] bit  NOT NULL,
  [FontItalic] bit  NOT NULL,
  [FontUnderline] bit  NOT NULL,
  [FontStrikeout] bit  NOT NULL,
  [AllowDiscount] bit  NOT NULL,
  [JobListColor] smallint  NULL,
  [OpenPrice] bit  NOT NULL,
  [PrinterPort1] int  NULL,
  [PrinterPort2] int  NULL,
  [HappyHourPrice1] float(53)  NULL,
  [HappyHourPrice2] float(53)  NULL,
  [HappyHourPrice3] float(53)  NULL,
  [HappyHourPrice4] float(53)  NULL,
  [DefaultQty] float(53)  NULL,
  [SubDescriptionSwap] bit  NOT NULL,
  [MainPosition] int  NULL,
  [POSPosition] int  NULL,
  [KitchenScreenFontColor] int  NULL,
  [PrinterPort3] int  NULL,
  [ItemGroup] nvarchar(25)   NULL,
  [OnlyShowOnSubMenu] bit  NULL,
  [ButtonColor1] int  NULL,
  [FontName1] nvarchar(50)   NULL,
  [FontColor1] int  NULL,
  [FontSize1] int  NULL,
  [FontBold1] bit  NULL,
  [FontItalic1] bit  NULL,
  [FontUnderline1] bit  NULL,
  [FontStrikeout1] bit  NULL,
  [PhoneOrderPosition] int  NULL,
  [AutoPopSpellInstructionKeyboard] bit  NULL,
  [KitchenScreen1] int  NULL,
  [KitchenScreen2] int  NULL,
  [KitchenScreen3] int  NULL,
  [KitchenScreen4] int  NULL,
  [Scalable] bit  NULL,
  [WeekendPrice] float(53)  NULL,
  [WeekendPrice1] float(53)  NULL,
  [WeekendPrice2] float(53)  NULL,
  [WeekendPrice3] float(53)  NULL,
  [PicturePath] nvarchar(1000)   NULL,
  [Description3] nvarchar(100)   NULL,
  [Description4] nvarchar(100)   NULL,
  [TimeChargeItem] bit  NULL,
  [SoldOut] bit  NULL,
  [PromotionItem] bit  NULL,
  [CanBeRedeemItem] bit  NULL,
  [TareWeight] float(53)  NULL,
  [Cost] float(53)  NULL,
  [Cost1] float(53)  NULL,
  [Cost2] float(53)  NULL,
  [Cost3] float(53)  NULL,
  [QuantityFollowByPeopleCount] bit  NULL,
  [RedeemPoints] float(53)  NULL,
  [OnlineOrderItem] bit  NULL,
  [OtherChargeItem] bit  NULL,
  [WeightDivideMeasureAsQty] bit  NULL,
  [MeasureWeight] float(53)  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemDescription1] nvarchar(200)   NULL,
  [ItemDescription2] nvarchar(200)   NULL,
  [PackagePrice] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice1] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice2] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice3] decimal(20,2) DEFAULT 0 NOT NULL,
  [NoteGroupCode] nvarchar(20)   NULL,
  [BorderColor] nvarchar(32)   NULL,
  [PictureCloudAddr] nvarchar(1000)   NULL,
  [SubCategory] bit DEFAULT 0 NOT NULL,
  [ItemDescription3] nvarchar(200)   NULL,
  [ItemDescription4] nvarchar(200)   NULL,
  [MaximumQty] decimal(6,2) DEFAULT 0 NOT NULL,
  [TimeConsumingItem] int DEFAULT 0 NOT NULL,
  [OnlineStatus] bit DEFAULT 0 NOT NULL,
  [QRCodeStatus] bit DEFAULT 0 NOT NULL,
  [OnlinePrice1] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice2] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice3] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice4] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePicturePath] nvarchar(1000)   NULL,
  [OnlinePictureCloudAddr] nvarchar(1000)   NULL,
  [OnlineDisplayName1] nvarchar(100)   NULL,
  [OnlineDisplayName2] nvarchar(100)   NULL,
  [SoldOutUpdateTime] datetime  NULL,
  [StockControl] bit DEFAULT 0 NOT NULL,
  [StockQty] decimal(20,4) DEFAULT 0 NOT NULL,
  [DVersion] decimal(20,2) DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_MenuItem_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_SubMenuLinkHead]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[back_SubMenuLinkHead] (
  [ItemCode] nvarchar(8)   NULL,
  [SubCategory] bit  NULL,
  [AutoShowSubMenu] bit  NULL,
  [NumberOfChoice] int  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [MinNumberOfChoice] int DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_SubMenuLinkHead_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_SubMenuLinkDetail]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_SubMenuLinkDetail] (
  [ItemCode] nvarchar(8)   NULL,
  [SubMenuCode] nvarchar(8)   NULL,
  [ChoiceItem] bit  NULL,
  [SalesPrice] float(53)  NULL,
  [Instruction] bit  NULL,
  [MaximunCharge] bit  NULL,
  [SalesQty] float(53)  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [MultiPrice] bit DEFAULT 0 NOT NULL,
  [IsDefault] bit DEFAULT 0 NOT NULL,
  [DefaultPriceKind] int DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_SubMenuLinkDetail_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_SubItemGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_SubItemGroup] (
  [SubGroupCode] nvarchar(20)   NOT NULL,
  [SubGroupName1] nvarchar(50)   NOT NULL,
  [SubGroupName2] nvarchar(50)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [SubGroupName3] nvarchar(50)   NULL,
  [SubGroupName4] nvarchar(50)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_SubItemGroup_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_InstructionLinkGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_InstructionLinkGroup] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemCode] nvarchar(10)   NOT NULL,
  [Kind] int  NOT NULL,
  [SubGroupCode] nvarchar(20)   NULL,
  [SingleChoice] bit DEFAULT 0 NOT NULL,
  [MinNumberOfChoice] int DEFAULT 0 NOT NULL,
  [MaxNumberOfChoice] int DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_InstructionLinkGroup] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_InstructionLink]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_InstructionLink] (
  [Code] nvarchar(8)   NULL,
  [ItemCode] nvarchar(8)   NULL,
  [Kind] int  NULL,
  [Qty] float(53)  NULL,
  [Price] float(53)  NULL,
  [Condition] smallint  NULL,
  [ID] bigint  NULL,
  [MaximunCharge] bit  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [MultiPrice] bit DEFAULT 0 NOT NULL,
  [IsDefault] bit DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_InstructionLink_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  

end;
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuItemRelation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_MenuItemRelation] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemCode] nvarchar(10)   NOT NULL,
  [LinkItemCode] nvarchar(10)   NOT NULL,
  [RelateItemCode] nvarchar(10)   NOT NULL,
  [BuzId] bigint DEFAULT 1 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_MenuItemRelation] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_BACK_menuitemrelation_BuzId] UNIQUE NONCLUSTERED ([BuzId] ASC)
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_PresetNoteGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[back_PresetNoteGroup] (
  [NoteGroupCode] nvarchar(20)   NULL,
  [NoteGroupName1] nvarchar(50)   NULL,
  [NoteGroupName2] nvarchar(50)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [NoteGroupName3] nvarchar(50)   NULL,
  [NoteGroupName4] nvarchar(50)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_PresetNoteGroup_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_PresetNote]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[back_PresetNote] (
  [BuzId] bigint  NOT NULL,
  [Notes1] nvarchar(50)   NULL,
  [Notes2] nvarchar(50)   NULL,
  [Active] bit DEFAULT 0 NOT NULL,
  [NoteGroupCode] nvarchar(20)   NULL,
  [OrderIndex] int DEFAULT 0 NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [Notes3] nvarchar(50)   NULL,
  [Notes4] nvarchar(50)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_PresetNote_PId_SS] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_BACK_PresetNote_BuzId] UNIQUE NONCLUSTERED ([BuzId] ASC)
)  
end;
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_course]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[back_course] (
  [CourseCode] nvarchar(20)   NOT NULL,
  [Description1] nvarchar(50)   NOT NULL,
  [Description2] nvarchar(50)   NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_course_PId_SS] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_BACK_Course_Code] UNIQUE NONCLUSTERED ([CourseCode] ASC)
)  

end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_ItemGroupTable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[back_ItemGroupTable] (
  [GroupName] nvarchar(25)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_ItemGroupTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  

end;



";
        }

        /// <summary>
        /// Third SQL Server batch. It creates the sixteen pre_ tables, then the cloud menu tables,
        /// then adds CanModifyCloudMenu to CloudMenuSync, each behind its own existence check.
        /// </summary>
        private string preparetables()
        {

            // Each pre_ table copies its back_ layout and adds DealMethod int DEFAULT 0 NOT NULL
            // before Version, matching the column text the SQLite pre_ entries carry. The
            // CloudMenuSync block seeds one row, with CurrentVersion '0' and NextVersionStep 0,
            // only when it creates the table, so reruns do not add duplicate rows.
            // CanModifyCloudMenu is checked separately so that a CloudMenuSync table created
            // earlier without it still gains the column. The MenuSyncLog, CloudMenuPicture and
            // CloudMenuVersion indexes are created inside the same guarded blocks as their tables,
            // so they are built only once.
            return @"

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_Category]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[pre_Category] (
  [ButtonColor] int  NULL,
  [Code] nvarchar(8)   NULL,
  [FontColor] int  NULL,
  [ShowOnMainMenu] bit  NOT NULL,
  [ShowOnPOSMenu] bit  NOT NULL,
  [Category] nvarchar(25)   NULL,
  [FontName] nvarchar(50)   NULL,
  [FontSize] int  NULL,
  [FontBold] bit  NOT NULL,
  [FontItalic] bit  NOT NULL,
  [FontUnderline] bit  NOT NULL,
  [FontStrikeout] bit  NOT NULL,
  [Category1] nvarchar(25)   NULL,
  [MenuGroupCode] nvarchar(8)   NULL,
  [ButtonColor1] int  NULL,
  [FontName1] nvarchar(50)   NULL,
  [FontColor1] int  NULL,
  [FontSize1] int  NULL,
  [FontBold1] bit  NULL,
  [FontItalic1] bit  NULL,
  [FontUnderline1] bit  NULL,
  [FontStrikeout1] bit  NULL,
  [ShowOnPhoneOrderMenu] bit  NULL,
  [Category2] nvarchar(25)   NULL,
  [Category3] nvarchar(25)   NULL,
  [Enable] bit  NULL,
  [Notes] nvarchar(20)   NULL,
  [ShowOnSelfOrderMenu] bit  NULL,
  [OnlineOrderCategory] bit  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [CourseCode] nvarchar(20)   NULL,
  [ShowOnDineInMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnTakeawayMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnQuickSaleMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnDeliveryMenu] bit DEFAULT 1 NOT NULL,
  [ShowOnPickupMenu] bit DEFAULT 1 NOT NULL,
  [MinimumChoiceQty] int DEFAULT 0 NOT NULL,
  [MaximumChoiceQty] int DEFAULT 0 NOT NULL,
  [OnlineStatus] bit DEFAULT 0 NOT NULL,
  [QRCodeStatus] bit DEFAULT 0 NOT NULL,
  [BorderColor] nvarchar(32)   NULL,
  [OnlineDisplayName1] nvarchar(100)   NULL,
  [OnlineDisplayName2] nvarchar(100)   NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_Category_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuGroupTable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_MenuGroupTable] (
  [Code] nvarchar(8)   NULL,
  [Description] nvarchar(20)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ApplyToRalvarioTO] bit DEFAULT 1 NOT NULL,
  [ApplyToKiosk] bit DEFAULT 1 NOT NULL,
  [ApplyToOnline] bit DEFAULT 1 NOT NULL,
  [ApplyToQRCode] bit DEFAULT 1 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_MenuGroupTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuGroupLinkCategory]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_MenuGroupLinkCategory] (
  [MenuGroupCode] nvarchar(8)  DEFAULT '' NOT NULL,
  [CategoryCode] nvarchar(8)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_MenuGroupLinkCategory_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuGroupTimes]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_MenuGroupTimes] (
  [BuzId] bigint  NOT NULL,
  [TimeName] nvarchar(30)  DEFAULT '' NOT NULL,
  [StartTime] nvarchar(16)  DEFAULT '' NOT NULL,
  [EndTime] nvarchar(16)  DEFAULT '' NOT NULL,
  [MenuGroupCode] nvarchar(16)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_MenuGroupTimes_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_CategoryMenuItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_CategoryMenuItem] (
  [Category] nvarchar(25)  DEFAULT '' NOT NULL,
  [ItemCode] nvarchar(16)  DEFAULT '' NOT NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [UpdatedAt] datetime DEFAULT getdate() NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_CategoryMenuItem_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuItem]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    
CREATE TABLE [dbo].[pre_MenuItem] (
  [BarCode] nvarchar(30)   NULL,
  [BarCode1] nvarchar(30)   NULL,
  [BarCode2] nvarchar(30)   NULL,
  [BarCode3] nvarchar(30)   NULL,
  [ButtonColor] int  NULL,
  [FontColor] int  NULL,
  [Instruction] bit  NOT NULL,
  [Multiple] bit  NOT NULL,
  [Price1] float(53)  NULL,
  [Price2] float(53)  NULL,
  [Price3] float(53)  NULL,
  [SubDescription] nvarchar(10)   NULL,
  [SubDescription1] nvarchar(10)   NULL,
  [SubDescription2] nvarchar(10)   NULL,
  [SubDescription3] nvarchar(10)   NULL,
  [ItemCode] nvarchar(8)   NULL,
  [Description1] nvarchar(100)   NULL,
  [Description2] nvarchar(100)   NULL,
  [Price] float(53)  NULL,
  [TaxRate] float(53)  NULL,
  [Category] nvarchar(25)   NULL,
  [Active] bit  NOT NULL,
  [PrinterPort] smallint  NULL,
  [FontName] nvarchar(50)   NULL,
  [FontSize] int  NULL,
  [FontBold] bit  NOT NULL,
  [FontItalic] bit  NOT NULL,
  [FontUnderline] bit  NOT NULL,
  [FontStrikeout] bit  NOT NULL,
  [AllowDiscount] bit  NOT NULL,
  [JobListColor] smallint  NULL,
  [OpenPrice] bit  NOT NULL,
  [PrinterPort1] int  NULL,
  [PrinterPort2] int  NULL,
  [HappyHourPrice1] float(53)  NULL,
  [HappyHourPrice2] float(53)  NULL,
  [HappyHourPrice3] float(53)  NULL,
  [HappyHourPrice4] float(53)  NULL,
  [DefaultQty] float(53)  NULL,
  [SubDescriptionSwap] bit  NOT NULL,
  [MainPosition] int  NULL,
  [POSPosition] int  NULL,
  [KitchenScreenFontColor] int  NULL,
  [PrinterPort3] int  NULL,
  [ItemGroup] nvarchar(25)   NULL,
  [OnlyShowOnSubMenu] bit  NULL,
  [ButtonColor1] int  NULL,
  [FontName1] nvarchar(50)   NULL,
  [FontColor1] int  NULL,
  [FontSize1] int  NULL,
  [FontBold1] bit  NULL,
  [FontItalic1] bit  NULL,
  [FontUnderline1] bit  NULL,
  [FontStrikeout1] bit  NULL,
  [PhoneOrderPosition] int  NULL,
  [AutoPopSpellInstructionKeyboard] bit  NULL,
  [KitchenScreen1] int  NULL,
  [KitchenScreen2] int  NULL,
  [KitchenScreen3] int  NULL,
  [KitchenScreen4] int  NULL,
  [Scalable] bit  NULL,
  [WeekendPrice] float(53)  NULL,
  [WeekendPrice1] float(53)  NULL,
  [WeekendPrice2] float(53)  NULL,
  [WeekendPrice3] float(53)  NULL,
  [PicturePath] nvarchar(1000)   NULL,
  [Description3] nvarchar(100)   NULL,
  [Description4] nvarchar(100)   NULL,
  [TimeChargeItem] bit  NULL,
  [SoldOut] bit  NULL,
  [PromotionItem] bit  NULL,
  [CanBeRedeemItem] bit  NULL,
  [TareWeight] float(53)  NULL,
  [Cost] float(53)  NULL,
  [Cost1] float(53)  NULL,
  [Cost2] float(53)  NULL,
  [Cost3] float(53)  NULL,
  [QuantityFollowByPeopleCount] bit  NULL,
  [RedeemPoints] float(53)  NULL,
  [OnlineOrderItem] bit  NULL,
  [OtherChargeItem] bit  NULL,
  [WeightDivideMeasureAsQty] bit  NULL,
  [MeasureWeight] float(53)  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemDescription1] nvarchar(200)   NULL,
  [ItemDescription2] nvarchar(200)   NULL,
  [PackagePrice] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice1] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice2] decimal(20,2) DEFAULT 0 NOT NULL,
  [PackagePrice3] decimal(20,2) DEFAULT 0 NOT NULL,
  [NoteGroupCode] nvarchar(20)   NULL,
  [BorderColor] nvarchar(32)   NULL,
  [PictureCloudAddr] nvarchar(1000)   NULL,
  [SubCategory] bit DEFAULT 0 NOT NULL,
  [ItemDescription3] nvarchar(200)   NULL,
  [ItemDescription4] nvarchar(200)   NULL,
  [MaximumQty] decimal(6,2) DEFAULT 0 NOT NULL,
  [TimeConsumingItem] int DEFAULT 0 NOT NULL,
  [OnlineStatus] bit DEFAULT 0 NOT NULL,
  [QRCodeStatus] bit DEFAULT 0 NOT NULL,
  [OnlinePrice1] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice2] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice3] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePrice4] decimal(20,2) DEFAULT 0 NOT NULL,
  [OnlinePicturePath] nvarchar(1000)   NULL,
  [OnlinePictureCloudAddr] nvarchar(1000)   NULL,
  [OnlineDisplayName1] nvarchar(100)   NULL,
  [OnlineDisplayName2] nvarchar(100)   NULL,
  [SoldOutUpdateTime] datetime  NULL,
  [StockControl] bit DEFAULT 0 NOT NULL,
  [StockQty] decimal(20,4) DEFAULT 0 NOT NULL,
  [DVersion] decimal(20,2) DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_MenuItem_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_SubMenuLinkHead]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[pre_SubMenuLinkHead] (
  [ItemCode] nvarchar(8)   NULL,
  [SubCategory] bit  NULL,
  [AutoShowSubMenu] bit  NULL,
  [NumberOfChoice] int  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [MinNumberOfChoice] int DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_SubMenuLinkHead_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_SubMenuLinkDetail]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_SubMenuLinkDetail] (
  [ItemCode] nvarchar(8)   NULL,
  [SubMenuCode] nvarchar(8)   NULL,
  [ChoiceItem] bit  NULL,
  [SalesPrice] float(53)  NULL,
  [Instruction] bit  NULL,
  [MaximunCharge] bit  NULL,
  [SalesQty] float(53)  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [MultiPrice] bit DEFAULT 0 NOT NULL,
  [IsDefault] bit DEFAULT 0 NOT NULL,
  [DefaultPriceKind] int DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_SubMenuLinkDetail_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_SubItemGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_SubItemGroup] (
  [SubGroupCode] nvarchar(20)   NOT NULL,
  [SubGroupName1] nvarchar(50)   NOT NULL,
  [SubGroupName2] nvarchar(50)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [SubGroupName3] nvarchar(50)   NULL,
  [SubGroupName4] nvarchar(50)   NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_SubItemGroup_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_InstructionLinkGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_InstructionLinkGroup] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemCode] nvarchar(10)   NOT NULL,
  [Kind] int  NOT NULL,
  [SubGroupCode] nvarchar(20)   NULL,
  [SingleChoice] bit DEFAULT 0 NOT NULL,
  [MinNumberOfChoice] int DEFAULT 0 NOT NULL,
  [MaxNumberOfChoice] int DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_InstructionLinkGroup] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_InstructionLink]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_InstructionLink] (
  [Code] nvarchar(8)   NULL,
  [ItemCode] nvarchar(8)   NULL,
  [Kind] int  NULL,
  [Qty] float(53)  NULL,
  [Price] float(53)  NULL,
  [Condition] smallint  NULL,
  [ID] bigint  NULL,
  [MaximunCharge] bit  NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [MultiPrice] bit DEFAULT 0 NOT NULL,
  [IsDefault] bit DEFAULT 0 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_InstructionLink_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  

end;
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuItemRelation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_MenuItemRelation] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ItemCode] nvarchar(10)   NOT NULL,
  [LinkItemCode] nvarchar(10)   NOT NULL,
  [RelateItemCode] nvarchar(10)   NOT NULL,
  [BuzId] bigint DEFAULT 1 NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_MenuItemRelation] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_PRE_menuitemrelation_BuzId] UNIQUE NONCLUSTERED ([BuzId] ASC)
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_PresetNoteGroup]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[pre_PresetNoteGroup] (
  [NoteGroupCode] nvarchar(20)   NULL,
  [NoteGroupName1] nvarchar(50)   NULL,
  [NoteGroupName2] nvarchar(50)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [NoteGroupName3] nvarchar(50)   NULL,
  [NoteGroupName4] nvarchar(50)   NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_PresetNoteGroup_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_PresetNote]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[pre_PresetNote] (
  [BuzId] bigint  NOT NULL,
  [Notes1] nvarchar(50)   NULL,
  [Notes2] nvarchar(50)   NULL,
  [Active] bit DEFAULT 0 NOT NULL,
  [NoteGroupCode] nvarchar(20)   NULL,
  [OrderIndex] int DEFAULT 0 NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [Notes3] nvarchar(50)   NULL,
  [Notes4] nvarchar(50)   NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_PresetNote_PId_SS] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_PRE_PresetNote_BuzId] UNIQUE NONCLUSTERED ([BuzId] ASC)
)  
end;
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_course]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[pre_course] (
  [CourseCode] nvarchar(20)   NOT NULL,
  [Description1] nvarchar(50)   NOT NULL,
  [Description2] nvarchar(50)   NULL,
  [OrderIndex] int DEFAULT 0 NOT NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_course_PId_SS] PRIMARY KEY CLUSTERED ([PId]),
  CONSTRAINT [IX_PRE_Course_Code] UNIQUE NONCLUSTERED ([CourseCode] ASC)
)  

end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_ItemGroupTable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
        CREATE TABLE [dbo].[pre_ItemGroupTable] (
  [GroupName] nvarchar(25)   NULL,
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_ItemGroupTable_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)  

end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[CloudMenuSync]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[CloudMenuSync] (
  [PID] bigint  IDENTITY(1,1) NOT NULL,
  [CurrentVersion] nvarchar(100)   NOT NULL,
  [NextVersion] nvarchar(100)   NULL,
  [NextVersionStep] int DEFAULT 0 NOT NULL,
  [NextVersionEffectiveTime] datetime  NULL,
  [CreatedAt] datetime DEFAULT getdate() NULL,
  [UpdatedAt] datetime DEFAULT getdate() NULL,
  [NextVersionFilePath] nvarchar(255)   NULL,
  [CurrentVersionName] nvarchar(100)   NULL,
  [NextVersionName] nvarchar(100)   NULL,
  [NextVersionNotifyAt] datetime  NULL,
  [CurrentVerPicDownloadAt] datetime  NULL,
  [CurrentVersionConfirmAt] datetime  NULL,
  CONSTRAINT [PK__CloudMen__C57755200599B433] PRIMARY KEY CLUSTERED ([PID])
)  ;

INSERT INTO CloudMenuSync ([CurrentVersion],[NextVersionStep]) VALUES('0',0);

end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
WHERE   [TABLE_NAME] = 'CloudMenuSync' AND [COLUMN_NAME] = 'CanModifyCloudMenu' ) 
  BEGIN 
  ALTER TABLE [dbo].[CloudMenuSync] add [CanModifyCloudMenu] bit DEFAULT 0 NOT NULL;
  END;



if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuSyncLog]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[MenuSyncLog] (
  [PID] bigint IDENTITY(1,1)  NOT NULL,
  [MenuVersion] nvarchar(100)   NOT NULL,
  [OperationStep] nvarchar(50)  DEFAULT 0 NOT NULL,
  [Message] nvarchar(100)   NULL,
  [CreatedAt] datetime DEFAULT getdate() NOT NULL,
  [State] int  NULL,
  [ReleatedId] nvarchar(100)   NULL,
  CONSTRAINT [PK__MenuSync__C577552017B8652E] PRIMARY KEY CLUSTERED ([PID])
)  ;

CREATE NONCLUSTERED INDEX [idx_msl_bid]
ON [dbo].[MenuSyncLog] (
  [ReleatedId] ASC
);
end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[CloudMenuPicture]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[CloudMenuPicture] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  [ItemVersion] bigint NOT  NULL DEFAULT 0,
  [ItemCode] nvarchar(20)  NOT  NULL,
  [CloudAddr] nvarchar(255)  NOT  NULL,
  [LocalAddr] nvarchar(255)   NULL,
  [DownloadStatus] int NOT NULL,
  [RetryTimes] int NOT NULL DEFAULT 0,
  [DownloadAt] datetime  NULL,
  [CreatedAt] datetime  NULL,
  [UpdatedAt] datetime  NULL,
  [SyncItemAddrAt] datetime  NULL,
  CONSTRAINT [PK__CloudMen__C57755402141CF68] PRIMARY KEY CLUSTERED ([PId])
) ;

CREATE NONCLUSTERED INDEX [cmp_mv]
ON [dbo].[CloudMenuPicture] (
  [MenuVersion] ASC
);


CREATE NONCLUSTERED INDEX [cmp_ic]
ON [dbo].[CloudMenuPicture] (
  [ItemCode] ASC
);


CREATE NONCLUSTERED INDEX [cmp_st]
ON [dbo].[CloudMenuPicture] (
  [DownloadStatus] ASC
);

end;


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[CloudMenuVersion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[CloudMenuVersion] (
  [PID] bigint  IDENTITY(1,1) NOT NULL,
  [MenuId] bigint  NOT NULL DEFAULT 0,
  [MenuVersion] nvarchar(100)  NULL,
  [MenuDisplayName] nvarchar(100)  NULL,
  [MenuDescription] nvarchar(256)  NULL,
  [VersionName] nvarchar(50)  NULL,
  [EffectiveTime] datetime NULL,
  [ConfirmFinishAt] datetime  NULL,
  [PicDownloadAt] datetime  NULL,
  [FailedCount] int NOT NULL  DEFAULT 0,
  [UpdateStaus] int NOT NULL  DEFAULT 0,
  [CreatedAt] datetime DEFAULT getdate() NULL,
  [UpdatedAt] datetime DEFAULT getdate() NULL,
  CONSTRAINT [PK__CloudMen__C57755200587267] PRIMARY KEY CLUSTERED ([PID])
)  ;

end;

";
        }
    }
}
