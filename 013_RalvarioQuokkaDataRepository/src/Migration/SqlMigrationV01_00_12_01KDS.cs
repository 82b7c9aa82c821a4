/*
 * Defines the migration at version 100.1201, whose one script adds an int DoneQty column to
 * KitchenScreen when that column is missing.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Repository.Migration;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_12_01KDS : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // As a decimal it sorts after 100.12 and before 100.1202.
            return 100.1201m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>
            {
                InitialKds102SQL(),
            };
        }

        private string InitialKds102SQL()
        {
            // NOT NULL with default 0 gives every existing KitchenScreen row a DoneQty of 0, and
            // the column guard skips the change on later runs.
            return @" 
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'DoneQty' ) 
BEGIN 
	ALTER TABLE [dbo].[KitchenScreen] add [DoneQty] int not null default(0)
END
";
        }
    }
}
