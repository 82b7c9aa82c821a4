/*
 * Declares schema step 314.00, which widens EftTransactionActive.ResultText to nvarchar(200) on
 * SQL Server only.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_11 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return new decimal(31400, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // The length test lets the ALTER run only while the declared length is under 200, so a
            // rerun, or a column already 200 or longer, leaves it unchanged.
            var sql = @"
IF EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE   [TABLE_NAME] = 'EftTransactionActive' AND [COLUMN_NAME] = 'ResultText' AND character_maximum_length < 200 )
BEGIN
	ALTER TABLE [dbo].[EftTransactionActive] ALTER COLUMN [ResultText] nvarchar(200) NULL;
END;
";
            sqlList.Add(sql);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            // This step has no SQLite part, so the list is returned empty.
            var result = new List<UpdateDbScript>();

            return result;
        }
    }
}
