/*
 * Adds a non-null RemoveSoldOutItemAndInstruction flag, defaulting to 0, to Profile in both
 * dialects, so existing rows take the default.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_18 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 321.07m;
        }

        public IList<string> GetSqlServerSql()
        {
            List<string> sqlList = new List<string>();

            // The guard matches INFORMATION_SCHEMA.COLUMNS by table and column name with no schema
            // filter, so a re-run skips the ALTER.
            string sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'RemoveSoldOutItemAndInstruction'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [RemoveSoldOutItemAndInstruction] bit DEFAULT 0 NOT NULL;
END;
";
            sqlList.Add(sql);
            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            UpdateDbScript dbscript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "RemoveSoldOutItemAndInstruction");
            // SQLite accepts a NOT NULL added column only when it has a non-null default, which
            // DEFAULT 0 supplies.
            dbscript.script = @"
ALTER table Profile add COLUMN RemoveSoldOutItemAndInstruction INTEGER DEFAULT 0 NOT NULL;
";
            list.Add(dbscript);
            return list;
        }
    }
}
