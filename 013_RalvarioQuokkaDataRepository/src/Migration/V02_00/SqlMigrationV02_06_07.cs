/*
 * Supplies schema version 207.24, adding SoldOutSyncFlag to back_MenuItem and pre_MenuItem, the
 * same column that 207.23 added to MenuItem. Each table gets its own guarded SQL Server batch and
 * its own SQLite AddColumn entry.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 添加菜单备份表和预设菜单表的沽清同步字段
    /// </summary>
    public class SqlMigrationV02_06_07 : ISqlMigration
    {
        public decimal GetCurrentVersion() => new decimal(20724, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            List<string> scriptList = new List<string>();

            // 添加菜单备份表字段
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'SoldOutSyncFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[back_MenuItem] ADD [SoldOutSyncFlag] bit NULL Default 0;
END;
";
            scriptList.Add(script);
            // 添加预设菜单菜单字段
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'SoldOutSyncFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[pre_MenuItem] ADD [SoldOutSyncFlag] bit NULL Default 0;
END;
";
            scriptList.Add(script);
            return scriptList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "SoldOutSyncFlag");
            // NOT NULL with DEFAULT 0 is the form SQLite accepts for a non-null added column, and
            // existing rows in both tables read 0.
            updateScript.script = @"
ALTER table back_MenuItem add COLUMN SoldOutSyncFlag bit NOT NULL DEFAULT 0;
";
            list.Add(updateScript);

            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "SoldOutSyncFlag");
            updateScript.script = @"
ALTER table pre_MenuItem add COLUMN SoldOutSyncFlag bit NOT NULL DEFAULT 0;
";
            list.Add(updateScript);
            return list;
        }
    }
}
