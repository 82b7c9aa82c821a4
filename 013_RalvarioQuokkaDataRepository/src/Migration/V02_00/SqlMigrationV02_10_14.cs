/*
 * Declares schema step 317.00. It registers a ViewUserList row in Menu, adds a matching
 * ViewUserList flag to AccessMenu, and then sets that flag to 1 wherever it is 0 or NULL. The SQL
 * Server list uses guarded batches, apart from the final update. The SQLite list expresses the
 * insert and the update as ConditionUpdate entries, each paired with a count query, and puts the
 * column add between them. The update references the column, so it stays after the add.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_14 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return new decimal(31700, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // 1. Insert 'View User List' menu item if not exists
            var sql1 = @"
if not exists(select 1 from menu where FieldName = 'ViewUserList')
begin
	insert into Menu(MenuName,FieldName) values('View User List','ViewUserList')
end;
";
            sqlList.Add(sql1);

            // 2. Add ViewUserList column to AccessMenu if not exists
            var sql2 = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'ViewUserList'  ) 
BEGIN 
ALTER TABLE [dbo].[AccessMenu] ADD [ViewUserList] bit DEFAULT 1 NOT NULL;
END;
";
            // The column is added NOT NULL DEFAULT 1, so existing AccessMenu rows read 1 right
            // after the add.
            sqlList.Add(sql2);

            // 3. Update ViewUserList to 1 where it is 0 or NULL
            var sql3 = @"
UPDATE [dbo].[AccessMenu] SET [ViewUserList] = 1 WHERE [ViewUserList] = 0 OR [ViewUserList] IS NULL;
";
            // This batch has no guard and runs on every pass. It changes only rows holding 0 or
            // NULL, and it resets any 0 back to 1.
            sqlList.Add(sql3);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;

            // 1. Insert 'View User List' menu item if not exists
            updateDb = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "menu", "");
            // The condition counts existing ViewUserList rows in menu, the same test the SQL
            // Server batch makes with not exists. CheckCountBiggerThanZero is false here, the
            // opposite of the update entry below.
            updateDb.conditionUpdateScripts = new ConditionUpdateScript() {
                excuteScript = "insert into Menu(MenuName,FieldName) values('View User List','ViewUserList')", 
                conditions = new List<ConditionItem>() { 
                    new ConditionItem() { CheckCountBiggerThanZero = false, Condition = " select count(*) from menu where FieldName = 'ViewUserList' " } 
                } 
            };
            result.Add(updateDb);

            // 2. Add ViewUserList column to AccessMenu
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "ViewUserList");
            // bit becomes integer, and DEFAULT 1 NOT NULL lets SQLite add the column to a
            // populated table with every row reading 1.
            updateDb.script = @"
ALTER table AccessMenu add COLUMN ViewUserList integer NOT NULL DEFAULT 1;
";
            result.Add(updateDb);

            // 3. Update ViewUserList to 1 where it is 0 or NULL
            updateDb = new UpdateDbScript(DBScriptTypeEnum.ConditionUpdate, "AccessMenu", "");
            // With CheckCountBiggerThanZero true, the count query selects exactly the rows the
            // update would change.
            updateDb.conditionUpdateScripts = new ConditionUpdateScript() {
                excuteScript = "UPDATE AccessMenu SET ViewUserList = 1 WHERE ViewUserList = 0 OR ViewUserList IS NULL", 
                conditions = new List<ConditionItem>() { 
                    new ConditionItem() { CheckCountBiggerThanZero = true, Condition = " select count(*) from AccessMenu where ViewUserList = 0 OR ViewUserList IS NULL " } 
                } 
            };
            result.Add(updateDb);

            return result;
        }
    }
}
