/*
 * Adds two nullable varchar(96) columns, ChannelOrderDisplayId and Channel, to OrderH for SQL
 * Server and MySQL, each only when the information-schema check finds it absent. MySQL runs its
 * checks from a temporary procedure. Existing orders get NULL in both columns.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_03_00_Deliverect:ISqlMigration
    {
        /// <summary>
        /// Returns 204.11, which is above the 203.01 of SqlMigrationV02_03_00, so an ascending
        /// numeric ordering puts this migration later.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 204.11m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>() { InitialSqlServer230() };
        }

        public IList<string> GetMySqlSql()
        {
			return new List<string>() { InitialMysql230() };
		}

        private string InitialSqlServer230()
        {
            string _sql = @"
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'ChannelOrderDisplayId' ) 
BEGIN 
	ALTER TABLE [dbo].OrderH add ChannelOrderDisplayId varchar(96) 
END;
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'Channel' ) 
BEGIN 
	ALTER TABLE [dbo].OrderH add Channel varchar(96) 
END;

";
            return _sql;
        }
        /// <summary>
        /// Reuses the add_col_homework procedure name, so a copy left behind by any earlier failed
        /// run makes this CREATE fail as well.
        /// </summary>
        private string InitialMysql230()
        {
            string _sql = @"
CREATE PROCEDURE `add_col_homework`()
BEGIN 
 IF NOT EXISTS ( SELECT column_name FROM information_schema.columns 
				WHERE   table_schema = DATABASE() AND table_name = 'OrderH' AND column_name = 'ChannelOrderDisplayId' ) 
THEN
	ALTER TABLE `OrderH` add COLUMN `ChannelOrderDisplayId` varchar(96);
END IF;
 IF NOT EXISTS ( SELECT column_name FROM information_schema.columns 
				WHERE   table_schema = DATABASE() AND table_name = 'OrderH' AND column_name = 'Channel' ) 
THEN
	ALTER TABLE `OrderH` add COLUMN `Channel` varchar(96);
END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 


";
			return _sql;
		}
	}
}
