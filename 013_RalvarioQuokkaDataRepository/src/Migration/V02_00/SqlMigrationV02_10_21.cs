/*
 * Both methods loop over the shared Tables array in the same order, so each dialect gets one entry
 * per listed table, and a name added to the array reaches both.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /**
     * 新增 BuffetControlled 列.
     *
     * 主表 Category / back_Category / pre_Category 都加.
     */
    public class SqlMigrationV02_10_21 : ISqlMigration
    {
        private static readonly string[] Tables = new string[] { "Category", "back_Category", "pre_Category" };

        public decimal GetCurrentVersion()
        {
            return 322.00m;
        }

        public IList<string> GetSqlServerSql()
        {
            List<string> sqlList = new List<string>();
            foreach (string t in Tables)
            {
                // The {0} placeholder fills both the guard and the ALTER, so each table is checked
                // and altered under its own name, and existing rows get 0.
                sqlList.Add(string.Format(@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = '{0}' AND [COLUMN_NAME] = 'BuffetControlled'  ) 
BEGIN 
ALTER TABLE [dbo].[{0}] ADD [BuffetControlled] bit DEFAULT 0 NOT NULL;
END;
", t));
            }
            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();
            foreach (string t in Tables)
            {
                // The AddColumn entry names the table and the column separately from the script
                // text.
                UpdateDbScript dbscript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, t, "BuffetControlled");
                dbscript.script = string.Format(
                    "ALTER table {0} add COLUMN BuffetControlled INTEGER DEFAULT 0 NOT NULL;", t);
                list.Add(dbscript);
            }
            return list;
        }
    }
}
