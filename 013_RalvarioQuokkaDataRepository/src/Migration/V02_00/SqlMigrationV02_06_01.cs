/*
 * Declares migration 206.07, which adds a DoNotAutoEnterSubmenuPage flag defaulting to 0 to
 * MenuItem, back_MenuItem and pre_MenuItem, and on SQL Server also sets OrderH.CustomerName to
 * nvarchar(60) NULL. The three menu tables receive the same column definition in both script
 * lists, keeping their shapes alike.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_06_01 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            //每一个发布的版本控制 一个连续的小数点两位小数
            return (decimal)206.07;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();

            var sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'DoNotAutoEnterSubmenuPage' ) 
BEGIN 
    ALTER TABLE [dbo].[MenuItem] ADD [DoNotAutoEnterSubmenuPage] bit  NOT NULL Default 0;

END;
";
            // bit NOT NULL with default 0 fills every existing menu row with 0; a rerun skips the
            // ALTER through the column check.
            result.Add(sql);

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'DoNotAutoEnterSubmenuPage' ) 
BEGIN 
    ALTER TABLE [dbo].[back_MenuItem] ADD [DoNotAutoEnterSubmenuPage] bit  NOT NULL Default 0;

END;
";
            result.Add(sql);

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'DoNotAutoEnterSubmenuPage' ) 
BEGIN 
    ALTER TABLE [dbo].[pre_MenuItem] ADD [DoNotAutoEnterSubmenuPage] bit  NOT NULL Default 0;

END;
";
            result.Add(sql);

            // The guard tests width rather than existence: it matches only when CustomerName is
            // already 60 characters wide, so any other width, such as 40 or 100, triggers the
            // ALTER, and a rerun afterwards finds 60 and skips. CustomerName must already exist
            // for ALTER COLUMN to succeed.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'CustomerName' AND character_maximum_length = 60 ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] ALTER COLUMN [CustomerName] nvarchar(60) NULL;
END;
";
            result.Add(sql);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();

            //add column DoNotAutoEnterSubmenuPage
            var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "DoNotAutoEnterSubmenuPage");
            // SQLite stores the flag as integer and needs DEFAULT 0 to add it as NOT NULL.
            sql.script = @"
            ALTER table MenuItem add COLUMN DoNotAutoEnterSubmenuPage integer NOT NULL DEFAULT 0;
";
            result.Add(sql);

            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "DoNotAutoEnterSubmenuPage");
            sql.script = @"
            ALTER table back_MenuItem add COLUMN DoNotAutoEnterSubmenuPage integer NOT NULL DEFAULT 0;
";
            result.Add(sql);

            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "DoNotAutoEnterSubmenuPage");
            sql.script = @"
            ALTER table pre_MenuItem add COLUMN DoNotAutoEnterSubmenuPage integer NOT NULL DEFAULT 0;
";
            result.Add(sql);
            return result;
        }
    }


}
