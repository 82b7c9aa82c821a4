/*
 * Adds three print or consolidation flags to profile, a RefundGst amount to ChannelPaymentActivity
 * and a PayMode code to orderh, in SQL Server and MySQL forms. Each public method wraps one
 * private script in a one-element list. Every column is added only when an information-schema
 * lookup finds it missing, so running the script again changes nothing.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_03_00:ISqlMigration
    {
        /// <summary>
        /// Returns 203.01, which is greater than the 202.01 of SqlMigrationV02_02_00, so an
        /// ascending numeric ordering places this upgrade after that one.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 203.01m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>() { InitialSqlServer230() };
        }

        public IList<string> GetMySqlSql()
        {
			return new List<string>() { InitialMysql230() };
		}

        /// <summary>
        /// All five columns are NOT NULL with default 0, so existing profile,
        /// ChannelPaymentActivity and orderh rows read 0 after the upgrade. The checks match on
        /// table and column name with no schema filter.
        /// </summary>
        private string InitialSqlServer230()
        {
            string _sql = @"
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintConsolidatedInstructionsOnJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintConsolidatedInstructionsOnJobList bit not null default(0)
END;

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintConsolidatedInstructionsOnInvoiceBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintConsolidatedInstructionsOnInvoiceBill bit not null default(0)
END;
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'NotConsolidateForEachInsOnDifferentDockect' ) 
BEGIN 
	ALTER TABLE [dbo].profile add NotConsolidateForEachInsOnDifferentDockect bit not null default(0)
END;


 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'ChannelPaymentActivity' AND [COLUMN_NAME] = 'RefundGst' ) 
BEGIN 
	ALTER TABLE [dbo].ChannelPaymentActivity add RefundGst decimal(20,2)  not null default (0)
END;

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderh' AND [COLUMN_NAME] = 'PayMode' ) 
BEGIN 
	ALTER TABLE [dbo].orderh add PayMode int not null default(0)
END;

";
            return _sql;
        }
        /// <summary>
        /// Uses the same temporary procedure name, add_col_homework, as the 2.2 script. If two such
        /// scripts run at once in one database, the second CREATE fails, and a copy left behind by
        /// either one blocks the other. PayMode is smallint(1) here but int on SQL Server; the (1)
        /// is only a display width. Values outside -32768 to 32767 therefore fit only on SQL
        /// Server.
        /// </summary>
        private string InitialMysql230()
        {
            string _sql = @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintConsolidatedInstructionsOnJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintConsolidatedInstructionsOnJobList` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintConsolidatedInstructionsOnInvoiceBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintConsolidatedInstructionsOnInvoiceBill` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'NotConsolidateForEachInsOnDifferentDockect')
THEN
ALTER TABLE `profile` 
ADD COLUMN `NotConsolidateForEachInsOnDifferentDockect` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'ChannelPaymentActivity' and column_name = 'RefundGst')
THEN
ALTER TABLE `ChannelPaymentActivity` 
ADD COLUMN `RefundGst` decimal(20,2) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'orderh' and column_name = 'PayMode')
THEN
ALTER TABLE `orderh` 
ADD COLUMN `PayMode` smallint(1) not null default 0;
END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 


";
			return _sql;
		}
	}
}
