/*
 * Backfills EnableRewardPoints to 1 in back_MenuItem, MenuItem and pre_MenuItem wherever it is
 * NULL on SQL Server. Those NULLs remain on rows that existed when SqlMigrationV02_10_05 added the
 * column as nullable. The SQLite list is empty.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
	public class SqlMigrationV02_10_06 : ISqlMigration
	{
		public decimal GetCurrentVersion()
		{
			return 308.00M;
		}

		public IList<string> GetSqlServerSql()
		{
			List<string> sqls = new List<string>();

			// The IF EXISTS check skips a table that lacks the column. Only NULL rows change, so
			// an explicit 0 is kept.
			var sql = $@"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    
    UPDATE [dbo].[back_MenuItem] 
    SET [EnableRewardPoints] = 1 
    WHERE [EnableRewardPoints] IS NULL;

END;
";
			sqls.Add(sql);

			sql = $@"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    UPDATE [dbo].[MenuItem] 
    SET [EnableRewardPoints] = 1 
    WHERE [EnableRewardPoints] IS NULL;

END;
";
			sqls.Add(sql);

			sql = $@"
IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'EnableRewardPoints' )
BEGIN
    UPDATE [dbo].[pre_MenuItem] 
    SET [EnableRewardPoints] = 1 
    WHERE [EnableRewardPoints] IS NULL;

END;
";
			sqls.Add(sql);

			return sqls;
		}

		public IList<UpdateDbScript> GetSqliteSql()
		{
			// The empty SQLite list reflects that SQLite added the column as NOT NULL DEFAULT 1,
			// which leaves no NULLs to fill.
			return new List<UpdateDbScript>();
		}
	}
}
