/*
 * Declares a migration that adds NotifyStatus and NotifyAt to OrderH, giving both SQL Server
 * script text and SQLite UpdateDbScript entries under version 206.06.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    using System.Collections.Generic;

    public class SqlMigrationV02_06_00_ADS : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            //每一个发布的版本控制 一个连续的小数点两位小数
            return (decimal)206.06;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();

            //add columns NotifyStatus and NotifyAt
            var sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'NotifyStatus' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [NotifyStatus] bit NULL Default 0;
END;
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'NotifyAt' ) 
BEGIN 
    ALTER TABLE [dbo].[OrderH] ADD [NotifyAt] datetime NULL;
END;
";
            // Both guarded statements share one list entry; NotifyStatus is nullable and the ADD
            // has no WITH VALUES, so existing OrderH rows keep NULL and only later inserts get 0.
            result.Add(sql);
            return result;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            //add column NotifyStatus
            var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "NotifyStatus");
            // In SQLite existing rows read an added column's default, so old orders show 0 here;
            // the datetime type name gives NotifyAt numeric affinity.
            sql.script = @"
ALTER table OrderH add COLUMN NotifyStatus integer NULL DEFAULT 0;
";
            result.Add(sql);

            sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "NotifyAt");
            sql.script = @"
ALTER table OrderH add COLUMN NotifyAt datetime NULL;
";
            result.Add(sql);

            return result;
        }
    }

}
