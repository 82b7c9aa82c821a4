/*
 * Creates four tables, each on both SQL Server and SQLite: a promotion table, its back_ and pre_
 * copies, and an application-record table. The SQL Server side returns one guarded script per
 * table, so each table is created or skipped on its own. The SQLite side creates the main
 * promotion table in full and then lists back_ and pre_ as CopyTable entries built from it, and
 * only the pre_ entry carries an extra DealMethod column, before it adds the record table. In both
 * dialects PId is the auto-numbered primary key and Id is a separate value column.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_17 : ISqlMigration
    {
        /// <summary>
        /// The m suffix makes the version value an exact decimal rather than a binary
        /// floating-point approximation.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 321.06m;
        }

        // 建 3 张 Promotion 分支表(MenuItemPromotion / pre_ / back_)
        // + PromotionApplicationRecord 履约轨迹表. 用 sysobjects 幂等守卫.
        public IList<string> GetSqlServerSql()
        {
            // Each list item holds one table, and the nonclustered index sits inside the same
            // begin/end, so the index is created only together with its table. If the table
            // already exists, nothing in the item runs, so a table of an older shape keeps its
            // columns. Of the three promotion tables only pre_MenuItemPromotion has DealMethod,
            // and only the main table gets the PromotionId index.
            return new List<string>()
            {
@"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuItemPromotion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[MenuItemPromotion](
    [Id] [bigint] NOT NULL,
    [PromotionId] [nvarchar](64) NOT NULL,
    [Name] [nvarchar](255) NULL,
    [Channels] [nvarchar](64) NULL,
    [Priority] [bigint] NOT NULL DEFAULT (0),
    [PromotionVersion] [bigint] NOT NULL DEFAULT (0),
    [Active] [int] NOT NULL DEFAULT (1),
    [RulesetEtag] [nvarchar](64) NULL,
    [DefinitionJson] [nvarchar](max) NULL,
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_menuitempromotion_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
  CREATE NONCLUSTERED INDEX [IX_menuitempromotion_lookup]
    ON [dbo].[MenuItemPromotion] ([PromotionId])
end
",
@"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuItemPromotion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[pre_MenuItemPromotion](
    [Id] [bigint] NOT NULL,
    [PromotionId] [nvarchar](64) NOT NULL,
    [Name] [nvarchar](255) NULL,
    [Channels] [nvarchar](64) NULL,
    [Priority] [bigint] NOT NULL DEFAULT (0),
    [PromotionVersion] [bigint] NOT NULL DEFAULT (0),
    [Active] [int] NOT NULL DEFAULT (1),
    [RulesetEtag] [nvarchar](64) NULL,
    [DefinitionJson] [nvarchar](max) NULL,
    [DealMethod] [int] NOT NULL DEFAULT (0),
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_PRE_menuitempromotion_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
end
",
@"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuItemPromotion]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[back_MenuItemPromotion](
    [Id] [bigint] NOT NULL,
    [PromotionId] [nvarchar](64) NOT NULL,
    [Name] [nvarchar](255) NULL,
    [Channels] [nvarchar](64) NULL,
    [Priority] [bigint] NOT NULL DEFAULT (0),
    [PromotionVersion] [bigint] NOT NULL DEFAULT (0),
    [Active] [int] NOT NULL DEFAULT (1),
    [RulesetEtag] [nvarchar](64) NULL,
    [DefinitionJson] [nvarchar](max) NULL,
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_BACK_menuitempromotion_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
end
",
@"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[PromotionApplicationRecord]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[PromotionApplicationRecord](
    [Id] [bigint] NOT NULL,
    [OrderId] [nvarchar](64) NULL,
    [EvaluatedAt] [datetime] NULL,
    [EngineVersion] [nvarchar](20) NULL,
    [SchemaVersion] [int] NOT NULL DEFAULT (0),
    [RulesetEtag] [nvarchar](64) NULL,
    [Channel] [nvarchar](16) NULL,
    [PricingMode] [nvarchar](16) NULL,
    [OrderSubtotalMinor] [bigint] NOT NULL DEFAULT (0),
    [OrderTotalMinor] [bigint] NOT NULL DEFAULT (0),
    [AppliedPromotionId] [nvarchar](64) NULL,
    [PromotionVersion] [bigint] NOT NULL DEFAULT (0),
    [PromotionName] [nvarchar](255) NULL,
    [RewardType] [nvarchar](32) NULL,
    [TotalDiscountMinor] [bigint] NOT NULL DEFAULT (0),
    [LineAttributionsJson] [nvarchar](max) NULL,
    [FeeAttributionsJson] [nvarchar](max) NULL,
    [VerifyResult] [nvarchar](16) NULL,
    [CreatedAt] [datetime] NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_promotionapplicationrecord_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
  CREATE NONCLUSTERED INDEX [IX_promotionapplicationrecord_order]
    ON [dbo].[PromotionApplicationRecord] ([OrderId])
end
",
            };
        }

        /// <summary>
        /// Builds an ordered list of typed entries: the main promotion table first, then its back_
        /// and pre_ copies, then the record table, so each CopyTable entry comes after the AddTable
        /// entry for the table it names.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> scripts = new List<UpdateDbScript>();

            UpdateDbScript mipTable = new UpdateDbScript(DBScriptTypeEnum.AddTable, "MenuItemPromotion", "");
            // The script text holds two statements, the CREATE TABLE and its PromotionId index,
            // separated by a semicolon. PId declared as integer PRIMARY KEY AUTOINCREMENT becomes
            // SQLite's rowid alias and is not reused after deletes. SQLite does not enforce the
            // text(n) lengths; it only gives those columns text affinity.
            mipTable.script = "CREATE TABLE \"MenuItemPromotion\" (\r\n"
                + "  \"PId\" integer NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n"
                + "  \"Id\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"PromotionId\" text(64) NOT NULL,\r\n"
                + "  \"Name\" text(255),\r\n"
                + "  \"Channels\" text(64),\r\n"
                + "  \"Priority\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"PromotionVersion\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"Active\" integer NOT NULL DEFAULT 1,\r\n"
                + "  \"RulesetEtag\" text(64),\r\n"
                + "  \"DefinitionJson\" text,\r\n"
                + "  \"Version\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"MenuVersion\" text(100)\r\n"
                + ");\r\n"
                + "CREATE INDEX \"idx_mip_lookup\" ON \"MenuItemPromotion\" (\"PromotionId\");";
            scripts.Add(mipTable);
            // The back_ copy is described only by the source table name and a prefix, with no
            // script text of its own.
            scripts.Add(new UpdateDbScript(DBScriptTypeEnum.CopyTable, "MenuItemPromotion", "back_"));
            UpdateDbScript mipPre = new UpdateDbScript(DBScriptTypeEnum.CopyTable, "MenuItemPromotion", "pre_");
            // Only the pre_ entry carries a column definition, DealMethod with default 0, which
            // matches the pre_MenuItemPromotion table on the SQL Server side.
            mipPre.script = "DealMethod integer  DEFAULT 0 NOT NULL ";
            scripts.Add(mipPre);

            UpdateDbScript parTable = new UpdateDbScript(DBScriptTypeEnum.AddTable, "PromotionApplicationRecord", "");
            // Holds the same columns as the SQL Server record table, with bigint, int and nvarchar
            // mapped to integer and text. The datetime columns take no default and stay NULL
            // unless written. The OrderId index is created in the same script.
            parTable.script = "CREATE TABLE \"PromotionApplicationRecord\" (\r\n"
                + "  \"PId\" integer NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n"
                + "  \"Id\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"OrderId\" text(64),\r\n"
                + "  \"EvaluatedAt\" datetime,\r\n"
                + "  \"EngineVersion\" text(20),\r\n"
                + "  \"SchemaVersion\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"RulesetEtag\" text(64),\r\n"
                + "  \"Channel\" text(16),\r\n"
                + "  \"PricingMode\" text(16),\r\n"
                + "  \"OrderSubtotalMinor\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"OrderTotalMinor\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"AppliedPromotionId\" text(64),\r\n"
                + "  \"PromotionVersion\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"PromotionName\" text(255),\r\n"
                + "  \"RewardType\" text(32),\r\n"
                + "  \"TotalDiscountMinor\" integer NOT NULL DEFAULT 0,\r\n"
                + "  \"LineAttributionsJson\" text,\r\n"
                + "  \"FeeAttributionsJson\" text,\r\n"
                + "  \"VerifyResult\" text(16),\r\n"
                + "  \"CreatedAt\" datetime\r\n"
                + ");\r\n"
                + "CREATE INDEX \"idx_par_order\" ON \"PromotionApplicationRecord\" (\"OrderId\");";
            scripts.Add(parTable);

            return scripts;
        }
    }
}
