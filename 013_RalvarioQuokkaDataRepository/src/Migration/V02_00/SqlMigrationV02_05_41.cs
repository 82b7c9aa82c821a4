/*
 * Declares one schema migration that adds five columns to OrderI and two to OrderH, giving a
 * version value plus matching script lists for SQL Server and SQLite. GetSqlServerSql returns
 * plain guarded T-SQL strings, while GetSqliteSql wraps each statement in an UpdateDbScript that
 * also records the change kind, table and column. Both lists add the same seven columns in the
 * same order, so a change to one list needs the same change in the other.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_05_41 : ISqlMigration
    {
        /// <summary>
        /// Values in this folder rise from 206.05 here to 206.15 in the last migration.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            //每一个发布的版本控制 一个连续的小数点两位小数
            return (decimal)206.05;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();

            //add column WasteInfo
            var sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'WasteInfo' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [WasteInfo] nvarchar(100)  NULL ;

END;
";
            // The guard reads INFORMATION_SCHEMA.COLUMNS, so a rerun against an OrderI that
            // already has WasteInfo skips the ALTER.
            result.Add(sql);

            //add column OrderFrequency
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'OrderFrequency' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [OrderFrequency] nvarchar(100)  NULL ;

END;
";

            result.Add(sql);

            //add column ItemFrequency
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'ItemFrequency' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [ItemFrequency] nvarchar(100)  NULL ;

END;
";

            result.Add(sql);

            //add column PendingEndAt
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'PendingEndAt' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [PendingEndAt] datetime  NULL ;

END;
";

            result.Add(sql);

            //add column PendingFlag
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'PendingFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderI] ADD [PendingFlag] int NOT NULL Default 0;

END;
";

            // PendingFlag is NOT NULL, so SQL Server fills each existing OrderI row with the
            // default 0.
            result.Add(sql);

            // The last two columns go to OrderH; both are int NOT NULL with default 0.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'ExperienceFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [ExperienceFlag] int NOT NULL Default 0;

END;
";

            result.Add(sql);

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'PendingOrder' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [PendingOrder] int NOT NULL Default 0;

END;
";

            result.Add(sql);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            // SQLite ADD COLUMN has no IF NOT EXISTS form, so these statements carry no guard; the
            // AddColumn kind, table and column given to UpdateDbScript name what each one adds.
            var result = new List<UpdateDbScript>();

            //add column WasteInfo
            var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "WasteInfo");
            // nvarchar(100) maps to SQLite text, whose declared type sets no length limit.
            sql.script = @"
ALTER table OrderI add COLUMN WasteInfo text NULL;
";
            result.Add(sql);

            //add column OrderFrequency
            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "OrderFrequency");
            sql.script = @"
ALTER table OrderI add COLUMN OrderFrequency text NULL;
";
            result.Add(sql);

            //add column ItemFrequency
            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "ItemFrequency");
            sql.script = @"
ALTER table OrderI add COLUMN ItemFrequency text NULL;
";
            result.Add(sql);

            //add column PendingEndAt
            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "PendingEndAt");
            // PendingEndAt is datetime on SQL Server but declared text here.
            sql.script = @"
ALTER table OrderI add COLUMN PendingEndAt text NULL ;
";
            result.Add(sql);

            //add column PendingFlag
            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "PendingFlag");
            // SQLite refuses a NOT NULL added column without a non-null default, so DEFAULT 0 is
            // required; existing rows read 0.
            sql.script = @"
ALTER table OrderI add COLUMN PendingFlag integer NOT NULL DEFAULT 0;
";
            result.Add(sql);

            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "ExperienceFlag");
            sql.script = @"
ALTER table OrderH add COLUMN ExperienceFlag integer NOT NULL DEFAULT 0;
";
            result.Add(sql);

            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "PendingOrder");
            sql.script = @"
ALTER table OrderH add COLUMN PendingOrder integer NOT NULL DEFAULT 0;
";
            result.Add(sql);


            return result;
        }
    }
}
