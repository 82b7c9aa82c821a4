/*
 * Supplies schema version 207.23, adding a SoldOutSyncFlag bit column to MenuItem in both
 * databases.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 菜品沽清同步标记 脚本
    /// </summary>
    public class SqlMigrationV02_06_06 : ISqlMigration
    {
        public decimal GetCurrentVersion() => new decimal(20723, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            List<string> scriptList = new List<string>();

            // The column is nullable and added without WITH VALUES, so existing SQL Server
            // MenuItem rows hold NULL and only new rows default to 0.
            string script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'SoldOutSyncFlag' ) 
BEGIN 
    ALTER TABLE [dbo].[MenuItem] ADD [SoldOutSyncFlag] bit NULL Default 0;
END;
";
            scriptList.Add(script);
            return scriptList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "SoldOutSyncFlag");
            // SQLite accepts an added NOT NULL column only with a non-null default, and existing
            // rows then read 0.
            updateScript.script = @"
ALTER table MenuItem add COLUMN SoldOutSyncFlag bit NOT NULL DEFAULT 0;
";
            list.Add(updateScript);
            return list;
        }
    }
}
