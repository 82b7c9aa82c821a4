/*
 * Adds OperateAt and Reason columns to cancelsaleshead on SQL Server and SQLite. On SQL Server,
 * OperateAt is also backfilled from CreateAt for existing rows.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
	public class SqlMigrationV02_10_07 : ISqlMigration
	{
		public decimal GetCurrentVersion()
		{
			return 309.00M;
		}

		public IList<string> GetSqlServerSql()
		{
			List<string> sqls = new List<string>();
			// The UPDATE runs through exec so it compiles only after the ALTER has added
			// OperateAt. A direct reference in the same batch fails to compile because the column
			// does not exist yet. The backfill sits inside the guard, so it runs only once, when
			// the column is first added.
			var sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                WHERE   [TABLE_NAME] = 'cancelsaleshead' AND [COLUMN_NAME] = 'OperateAt'  ) 
BEGIN 
ALTER TABLE [dbo].[cancelsaleshead] ADD [OperateAt] datetime NULL;
exec('update cancelsaleshead set OperateAt=CreateAt where OperateAt is null')
END;
";
			sqls.Add(sql);

			sql = $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                WHERE   [TABLE_NAME] = 'cancelsaleshead' AND [COLUMN_NAME] = 'Reason'  ) 
BEGIN 
ALTER TABLE [dbo].[cancelsaleshead] ADD [Reason] nvarchar(255) NULL;
END;
";
			sqls.Add(sql);
			return sqls;
		}

		public IList<UpdateDbScript> GetSqliteSql()
		{
			List<UpdateDbScript> sqls = new List<UpdateDbScript>();
			var sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "cancelsaleshead", "OperateAt");
			// SQLite has no datetime type, so OperateAt is stored as TEXT. No backfill follows, so
			// existing SQLite rows keep NULL.
			sql.script = $@"
ALTER table cancelsaleshead add COLUMN OperateAt TEXT;
";
			sqls.Add(sql);

			sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "cancelsaleshead", "Reason");
			sql.script = $@"
ALTER table cancelsaleshead add COLUMN Reason TEXT;
";
			sqls.Add(sql);
			return sqls;
		}
	}
}
