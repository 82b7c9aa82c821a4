/*
 * Creates the three BuffetCondition tables on SQL Server and SQLite with the same columns in each,
 * except that pre_BuffetCondition alone adds a non-null DealMethod defaulting to 0. The SQL Server
 * side returns all three creations as one script with a separate guard for each table. The SQLite
 * side returns one AddTable entry per table, and each entry's text carries its own IF NOT EXISTS.
 * PId is the only key and no secondary index is created, so lookups by ConditionCode or
 * TriggerItemCode have no index.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /**
     * 新增 BuffetCondition 对应的 3 张表：BuffetCondition / back_BuffetCondition / pre_BuffetCondition，
     * 主表 + 备份表 + 预安装暂存表。
     */
    public class SqlMigrationV02_10_20 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 321.00m;
        }

        /// <summary>
        /// Returns a single-element list whose one string holds all three table creations.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            List<string> sqlList = new List<string>();

            // Each if not exists block is checked on its own, so a partly created set gets
            // completed: if only back_BuffetCondition already exists, the main and pre_ tables are
            // created and back_ is skipped. An existing table keeps whatever columns it has.
            // EnabledFlag is the only non-null bit; the other flags and the limit counts are
            // nullable with no default, so rows that omit them hold NULL. Each table has its own
            // primary key constraint name (PK_, PK_BACK_, PK_PRE_) because constraint names must
            // be unique within a schema.
            string sql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[BuffetCondition]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[BuffetCondition] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ConditionCode] nvarchar(50)   NULL,
  [PlanName] nvarchar(100)   NULL,
  [TriggerItemCode] nvarchar(50)   NULL,
  [EnabledFlag] bit  DEFAULT 0 NOT NULL,
  [DurationMinutes] int  NULL,
  [ReminderBeforeMinutes] int  NULL,
  [LastOrderBeforeMinutes] int  NULL,
  [MaxItemsPerSubmission] int  NULL,
  [DefaultMaxPerOrder] int  NULL,
  [DefaultMaxPerGuest] int  NULL,
  [RequirePortionEqualsPersons] bit  NULL,
  [NoTakeaway] bit  NULL,
  [OpenCategories] nvarchar(max)   NULL,
  [ItemLimits] nvarchar(max)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BuffetCondition_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[back_BuffetCondition]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[back_BuffetCondition] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ConditionCode] nvarchar(50)   NULL,
  [PlanName] nvarchar(100)   NULL,
  [TriggerItemCode] nvarchar(50)   NULL,
  [EnabledFlag] bit  DEFAULT 0 NOT NULL,
  [DurationMinutes] int  NULL,
  [ReminderBeforeMinutes] int  NULL,
  [LastOrderBeforeMinutes] int  NULL,
  [MaxItemsPerSubmission] int  NULL,
  [DefaultMaxPerOrder] int  NULL,
  [DefaultMaxPerGuest] int  NULL,
  [RequirePortionEqualsPersons] bit  NULL,
  [NoTakeaway] bit  NULL,
  [OpenCategories] nvarchar(max)   NULL,
  [ItemLimits] nvarchar(max)   NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_BACK_BuffetCondition_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)
end;

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[pre_BuffetCondition]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [dbo].[pre_BuffetCondition] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [ConditionCode] nvarchar(50)   NULL,
  [PlanName] nvarchar(100)   NULL,
  [TriggerItemCode] nvarchar(50)   NULL,
  [EnabledFlag] bit  DEFAULT 0 NOT NULL,
  [DurationMinutes] int  NULL,
  [ReminderBeforeMinutes] int  NULL,
  [LastOrderBeforeMinutes] int  NULL,
  [MaxItemsPerSubmission] int  NULL,
  [DefaultMaxPerOrder] int  NULL,
  [DefaultMaxPerGuest] int  NULL,
  [RequirePortionEqualsPersons] bit  NULL,
  [NoTakeaway] bit  NULL,
  [OpenCategories] nvarchar(max)   NULL,
  [ItemLimits] nvarchar(max)   NULL,
  [DealMethod] int  DEFAULT 0 NOT NULL,
  [Version] bigint  DEFAULT 0 NOT NULL,
  [MenuVersion] nvarchar(100)   NULL,
  CONSTRAINT [PK_PRE_BuffetCondition_PId_SS] PRIMARY KEY CLUSTERED ([PId])
)
end;
";
            // The whole script is added as one entry rather than one per table, unlike the
            // per-table entries of GetSqliteSql.
            sqlList.Add(sql);
            return sqlList;
        }

        /// <summary>
        /// Builds entries in the order main, back_, pre_. All three are AddTable entries with an
        /// empty third argument, unlike the CopyTable entries used for the promotion tables.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            UpdateDbScript dbscript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "BuffetCondition", "");
            // IF NOT EXISTS makes a re-run of this entry a no-op for an existing table. SQLite has
            // no boolean type, so the SQL Server bit columns become integer. EnabledFlag keeps its
            // NOT NULL default 0 while the other flags may be NULL, and nvarchar(max) becomes
            // unbounded text.
            dbscript.script = "CREATE TABLE IF NOT EXISTS \"BuffetCondition\" (\r\n"
                + "  \"PId\" integer NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n"
                + "  \"ConditionCode\" text(50),\r\n"
                + "  \"PlanName\" text(100),\r\n"
                + "  \"TriggerItemCode\" text(50),\r\n"
                + "  \"EnabledFlag\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"DurationMinutes\" integer,\r\n"
                + "  \"ReminderBeforeMinutes\" integer,\r\n"
                + "  \"LastOrderBeforeMinutes\" integer,\r\n"
                + "  \"MaxItemsPerSubmission\" integer,\r\n"
                + "  \"DefaultMaxPerOrder\" integer,\r\n"
                + "  \"DefaultMaxPerGuest\" integer,\r\n"
                + "  \"RequirePortionEqualsPersons\" integer,\r\n"
                + "  \"NoTakeaway\" integer,\r\n"
                + "  \"OpenCategories\" text,\r\n"
                + "  \"ItemLimits\" text,\r\n"
                + "  \"Version\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"MenuVersion\" text(100)\r\n"
                + ");";
            list.Add(dbscript);

            UpdateDbScript dscriptBack = new UpdateDbScript(DBScriptTypeEnum.AddTable, "back_BuffetCondition", "");
            // The column list is identical to the main table's; only the table name differs.
            dscriptBack.script = "CREATE TABLE IF NOT EXISTS \"back_BuffetCondition\" (\r\n"
                + "  \"PId\" integer NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n"
                + "  \"ConditionCode\" text(50),\r\n"
                + "  \"PlanName\" text(100),\r\n"
                + "  \"TriggerItemCode\" text(50),\r\n"
                + "  \"EnabledFlag\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"DurationMinutes\" integer,\r\n"
                + "  \"ReminderBeforeMinutes\" integer,\r\n"
                + "  \"LastOrderBeforeMinutes\" integer,\r\n"
                + "  \"MaxItemsPerSubmission\" integer,\r\n"
                + "  \"DefaultMaxPerOrder\" integer,\r\n"
                + "  \"DefaultMaxPerGuest\" integer,\r\n"
                + "  \"RequirePortionEqualsPersons\" integer,\r\n"
                + "  \"NoTakeaway\" integer,\r\n"
                + "  \"OpenCategories\" text,\r\n"
                + "  \"ItemLimits\" text,\r\n"
                + "  \"Version\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"MenuVersion\" text(100)\r\n"
                + ");";
            list.Add(dscriptBack);

            UpdateDbScript dscriptPre = new UpdateDbScript(DBScriptTypeEnum.AddTable, "pre_BuffetCondition", "");
            // Places DealMethod before Version, matching the column order of the SQL Server pre_
            // table.
            dscriptPre.script = "CREATE TABLE IF NOT EXISTS \"pre_BuffetCondition\" (\r\n"
                + "  \"PId\" integer NOT NULL PRIMARY KEY AUTOINCREMENT,\r\n"
                + "  \"ConditionCode\" text(50),\r\n"
                + "  \"PlanName\" text(100),\r\n"
                + "  \"TriggerItemCode\" text(50),\r\n"
                + "  \"EnabledFlag\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"DurationMinutes\" integer,\r\n"
                + "  \"ReminderBeforeMinutes\" integer,\r\n"
                + "  \"LastOrderBeforeMinutes\" integer,\r\n"
                + "  \"MaxItemsPerSubmission\" integer,\r\n"
                + "  \"DefaultMaxPerOrder\" integer,\r\n"
                + "  \"DefaultMaxPerGuest\" integer,\r\n"
                + "  \"RequirePortionEqualsPersons\" integer,\r\n"
                + "  \"NoTakeaway\" integer,\r\n"
                + "  \"OpenCategories\" text,\r\n"
                + "  \"ItemLimits\" text,\r\n"
                + "  \"DealMethod\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"Version\" integer DEFAULT 0 NOT NULL,\r\n"
                + "  \"MenuVersion\" text(100)\r\n"
                + ");";
            list.Add(dscriptPre);

            return list;
        }
    }
}
