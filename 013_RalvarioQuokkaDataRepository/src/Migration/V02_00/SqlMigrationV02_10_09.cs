/*
 * Declares schema step 312.00 for member pricing: a MenuItemMemberPrice table with pre_ and back_
 * companions, a UsedMemberPrice flag on orderi and a MemberSavings amount on orderh.
 * GetSqlServerSql returns five T-SQL batches. Each batch checks the catalog before creating
 * anything, so a rerun changes nothing. GetSqliteSql returns five UpdateDbScript entries that
 * describe the same changes by kind, table and name, and its SQL statements carry no existence
 * checks of their own. In both lists the base table comes before the entries derived from it.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_09 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // The arguments are (lo, mid, hi, isNegative, scale), so 31200 at scale 2 is 312.00,
            // the version this migration stands for.
            return new decimal(31200, 0, 0, false, 2);
        }
        public IList<string> GetSqlServerSql()
        {
            // Each string added below is one self-contained batch, guarded by a sysobjects or
            // syscolumns lookup.
            List<string> result = new List<string>();
            string sql;

            // 1. MenuItemMemberPrice table
            sql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[MenuItemMemberPrice]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[MenuItemMemberPrice](
    [Id] [bigint] NOT NULL,
    [MenuItemCode] [nvarchar](64) NOT NULL,
    [MemberGradeId] [bigint] NOT NULL,
    [MemberPrice] [decimal](10, 2) NULL,
    [MemberPrice1] [decimal](10, 2) NULL,
    [MemberPrice2] [decimal](10, 2) NULL,
    [MemberPrice3] [decimal](10, 2) NULL,
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_menuitemmemberprice_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
  CREATE NONCLUSTERED INDEX [IX_menuitemmemberprice_lookup]
    ON [dbo].[MenuItemMemberPrice] ([MenuItemCode], [MemberGradeId])
end
";
            // The batch above keys the table on the identity column PId, not Id, so Id values may
            // repeat. The lookup index on (MenuItemCode, MemberGradeId) is created inside the same
            // guard and only for this table, so pre_ and back_ get no such index.
            result.Add(sql);

            // 2. pre_MenuItemMemberPrice table (same schema + DealMethod)
            sql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_MenuItemMemberPrice]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[pre_MenuItemMemberPrice](
    [Id] [bigint] NOT NULL,
    [MenuItemCode] [nvarchar](64) NOT NULL,
    [MemberGradeId] [bigint] NOT NULL,
    [MemberPrice] [decimal](10, 2) NULL,
    [MemberPrice1] [decimal](10, 2) NULL,
    [MemberPrice2] [decimal](10, 2) NULL,
    [MemberPrice3] [decimal](10, 2) NULL,
    [DealMethod] [int] NOT NULL DEFAULT (0),
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_PRE_menuitemmemberprice_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
end
";
            // The batch above gives pre_ the base columns plus DealMethod int NOT NULL DEFAULT 0.
            // Its primary key constraint has its own name because constraint names must be unique
            // within a schema.
            result.Add(sql);

            // 3. back_MenuItemMemberPrice table (same schema, no DealMethod)
            sql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_MenuItemMemberPrice]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[back_MenuItemMemberPrice](
    [Id] [bigint] NOT NULL,
    [MenuItemCode] [nvarchar](64) NOT NULL,
    [MemberGradeId] [bigint] NOT NULL,
    [MemberPrice] [decimal](10, 2) NULL,
    [MemberPrice1] [decimal](10, 2) NULL,
    [MemberPrice2] [decimal](10, 2) NULL,
    [MemberPrice3] [decimal](10, 2) NULL,
    [Version] [bigint] NOT NULL DEFAULT (0),
    [MenuVersion] [nvarchar](100) NULL,
    [PId] [bigint] IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_BACK_menuitemmemberprice_PId_SS] PRIMARY KEY CLUSTERED ([PId] ASC)
  )
end
";
            // The batch above gives back_ exactly the base columns, with its own constraint name
            // as well.
            result.Add(sql);

            // 4. OrderI.UsedMemberPrice column
            sql = @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderi' and SC.name = 'UsedMemberPrice')
begin
  ALTER TABLE [dbo].[orderi] ADD [UsedMemberPrice] [bit] NOT NULL DEFAULT (0)
end
";
            // Adding a NOT NULL column with DEFAULT (0) fills every existing orderi row with 0, so
            // the add succeeds on a populated table.
            result.Add(sql);

            // 5. OrderH.MemberSavings column
            sql = @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderh' and SC.name = 'MemberSavings')
begin
  ALTER TABLE [dbo].[orderh] ADD [MemberSavings] [decimal](20, 2) NOT NULL DEFAULT (0)
end
";
            // decimal(20, 2) holds up to 18 digits before the point; existing orderh rows get 0,
            // as with UsedMemberPrice.
            result.Add(sql);

            return result;
        }
        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;
            string sql;

            // 1. MenuItemMemberPrice table
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddTable, "MenuItemMemberPrice", "");
            // PId becomes the AUTOINCREMENT key, and the types map to SQLite affinities: bigint to
            // integer, nvarchar to text, decimal to real. The table and its index share one script
            // string, so both are created by the same entry.
            sql = @"CREATE TABLE ""MenuItemMemberPrice"" (
  ""PId"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""Id"" integer NOT NULL DEFAULT 0,
  ""MenuItemCode"" text(64) NOT NULL,
  ""MemberGradeId"" integer NOT NULL DEFAULT 0,
  ""MemberPrice"" real,
  ""MemberPrice1"" real,
  ""MemberPrice2"" real,
  ""MemberPrice3"" real,
  ""Version"" integer NOT NULL DEFAULT 0,
  ""MenuVersion"" text(100)
);
CREATE INDEX ""idx_mimp_lookup"" ON ""MenuItemMemberPrice"" (""MenuItemCode"", ""MemberGradeId"");";
            updateDb.script = sql;
            result.Add(updateDb);

            // 2. back_MenuItemMemberPrice table
            updateDb = new UpdateDbScript(DBScriptTypeEnum.CopyTable, "MenuItemMemberPrice", "back_");
            // No script is set for back_; only the kind, the source table it names and the prefix
            // are given. The entry comes after the AddTable entry for that table.
            result.Add(updateDb);

            // 3. pre_MenuItemMemberPrice table (with DealMethod field)
            updateDb = new UpdateDbScript(DBScriptTypeEnum.CopyTable, "MenuItemMemberPrice", "pre_");
            // For the pre_ copy, the script is a bare column definition rather than a statement,
            // matching the extra DealMethod column on the SQL Server pre_ table.
            sql = "DealMethod integer  DEFAULT 0 NOT NULL ";
            updateDb.script = sql;
            result.Add(updateDb);

            // 4. OrderI.UsedMemberPrice column
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "UsedMemberPrice");
            // bit becomes integer in SQLite. ADD COLUMN with NOT NULL is accepted only because a
            // non-null default, here 0, is given.
            sql = "ALTER table OrderI add COLUMN UsedMemberPrice integer NOT NULL DEFAULT 0;";
            updateDb.script = sql;
            result.Add(updateDb);

            // 5. OrderH.MemberSavings column
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "MemberSavings");
            // MemberSavings is real here but decimal(20, 2) on SQL Server, so amounts are stored
            // as floating point in SQLite.
            sql = "ALTER table OrderH add COLUMN MemberSavings real NOT NULL DEFAULT 0;";
            updateDb.script = sql;
            result.Add(updateDb);

            return result;
        }
    }
}
