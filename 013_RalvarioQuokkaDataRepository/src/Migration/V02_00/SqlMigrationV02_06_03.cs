/*
 * Declares migration 206.15, which widens OrderH.Notes on SQL Server to nvarchar(500) NULL unless
 * the column is already 500 characters wide; a rerun finds length 500 and skips, and Notes must
 * already exist.
 */
using System.Collections.Generic;
using Ralvario.Quokka.DataModel;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_06_03 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            //每一个发布的版本控制 一个连续的小数点两位小数
            return (decimal)206.15;
        }

        public IList<string> GetSqlServerSql()
        {
            var result = new List<string>();



            var sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'Notes' AND character_maximum_length = 500 ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] ALTER COLUMN [Notes] nvarchar(500) NULL;
END;
";
            result.Add(sql);
            return result;
        }

       
    }


}
