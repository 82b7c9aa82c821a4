/*
 * Defines the migration at version 100.1202, whose one script adds an nvarchar(32) OnlineItemId
 * column to OrderI when that column is missing.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Repository.Migration;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_12_02MT : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 100.1202m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>
            {
                InitialMtOnlineOrderSQL(),
            };
        }

        private string InitialMtOnlineOrderSQL()
        {
            // No default is given, so existing OrderI rows carry NULL in the new column. The
            // column guard skips the change on later runs.
            return @" 
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'OnlineItemId' ) 
BEGIN 
	ALTER TABLE [dbo].[OrderI] add [OnlineItemId] nvarchar(32)
END

";
        }
    }
}
