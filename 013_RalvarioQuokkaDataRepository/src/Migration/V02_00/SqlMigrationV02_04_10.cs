/*
 * Defines version 204.10, which splits the profile auto-print settings into separate take-away,
 * pick-up and delivery flags, adds a job-list copies flag, seeds PRINT_JOB_LIST_CONFIRM as 'true'
 * and indexes KitchenDoneActivity on OrderNo and ID. SQL Server and MySQL each get one script
 * string from a private helper. SQLite gets an empty UpdateDbScript list, so this version changes
 * nothing there. Each new flag column starts at 0 and is filled from an existing setting only in
 * the branch that creates it, so running the script again does not overwrite values edited later.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_10 : ISqlMigration
    {
        /// <summary>
        /// Held as a decimal, so 204.10 keeps its trailing zero and still compares equal to 204.1.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 204.10m;
        }
        public IList<string> GetSqlServerSql()
        {
            return new List<string>() { InitialSqlServer241() };
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>() { InitialMysql241() };
        }

        /// <summary>
        /// Each flag column is added NOT NULL with default(0), which fills existing profile rows
        /// with 0 before the copy runs. The index step looks up idx_o_i in sysindexes by the
        /// table's object id and the index name, so the index is created only once.
        /// </summary>
        string InitialSqlServer241()
        {
            // Each UPDATE is wrapped in EXEC because SQL Server compiles a batch before running it
            // and would reject a reference to a column that does not exist yet; EXEC compiles the
            // UPDATE only after the ALTER has run. Take-away job lists copy AutoPrintJobList,
            // pick-up and delivery job lists copy AutoPrintPhoneOrderJobList, and bills and
            // invoices copy AutoPrintBill and AutoPrintInvoice. For example, a row with
            // AutoPrintBill = 1 ends with 1 in all three new bill columns. PrintCopiesQtyOnJobList
            // gets no copy and stays 0.
            return @"
 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintTakeAwayJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintTakeAwayJobList bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintTakeAwayJobList = AutoPrintJobList');
END;

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintTakeAwayBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintTakeAwayBill bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintTakeAwayBill = AutoPrintBill');
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintTakeAwayInvoice' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintTakeAwayInvoice bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintTakeAwayInvoice = AutoPrintInvoice');
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintPickUpJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintPickUpJobList bit not null default(0);
    EXEC('UPDATE [dbo].profile SET AutoPrintPickUpJobList = AutoPrintPhoneOrderJobList')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintPickUpBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintPickUpBill bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintPickUpBill = AutoPrintBill');
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintPickUpInvoice' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintPickUpInvoice bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintPickUpInvoice = AutoPrintInvoice');
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintDeliveryJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintDeliveryJobList bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintDeliveryJobList = AutoPrintPhoneOrderJobList');
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintDeliveryBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintDeliveryBill bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintDeliveryBill = AutoPrintBill');
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'AutoPrintDeliveryInvoice' ) 
BEGIN 
	ALTER TABLE [dbo].profile add AutoPrintDeliveryInvoice bit not null default(0)
    EXEC('UPDATE [dbo].profile SET AutoPrintDeliveryInvoice = AutoPrintInvoice');
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintCopiesQtyOnJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintCopiesQtyOnJobList bit not null default(0);
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='PRINT_JOB_LIST_CONFIRM' and ParamType=18 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('PRINT_JOB_LIST_CONFIRM','true','',18,'')
	END;

IF NOT EXISTS(SELECT * FROM sysindexes WHERE id=object_id('KitchenDoneActivity') and name='idx_o_i')
BEGIN
create index idx_o_i on KitchenDoneActivity(OrderNo,ID)
END;

";
        }

        /// <summary>
        /// Mirrors the SQL Server script with tinyint(1) flags. The UPDATE can name the new column
        /// directly because statements inside a MySQL procedure are resolved when they execute,
        /// which is after the ALTER in the same branch.
        /// </summary>
        string InitialMysql241()
        {
            // Each copy sits in the THEN branch with its ALTER, so it runs only on the call that
            // creates the column. The procedure is created, called and dropped in that order, and
            // its name must be free when the script starts. The sysparameter row is inserted
            // through SELECT FROM DUAL WHERE NOT EXISTS. The index is created with no existence
            // check, so this script expects idx_o_i to be absent from kitchendoneactivity.
            return @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintTakeAwayJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintTakeAwayJobList` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintTakeAwayJobList = AutoPrintJobList;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintTakeAwayBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintTakeAwayBill` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintTakeAwayBill = AutoPrintBill;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintTakeAwayInvoice')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintTakeAwayInvoice` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintTakeAwayInvoice = AutoPrintInvoice;
END IF;


IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintPickUpJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintPickUpJobList` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintPickUpJobList = AutoPrintPhoneOrderJobList;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintPickUpBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintPickUpBill` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintPickUpBill = AutoPrintBill;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintPickUpInvoice')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintPickUpInvoice` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintPickUpInvoice = AutoPrintInvoice;
END IF;


IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintDeliveryJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintDeliveryJobList` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintDeliveryJobList = AutoPrintPhoneOrderJobList;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintDeliveryBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintDeliveryBill` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintDeliveryBill = AutoPrintBill;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'AutoPrintDeliveryInvoice')
THEN
ALTER TABLE `profile` 
ADD COLUMN `AutoPrintDeliveryInvoice` tinyint(1) not null default 0;
UPDATE profile SET AutoPrintDeliveryInvoice = AutoPrintInvoice;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintCopiesQtyOnJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintCopiesQtyOnJobList` tinyint(1) not null default 0;
END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'PRINT_JOB_LIST_CONFIRM','true','',18,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='PRINT_JOB_LIST_CONFIRM' and ParamType=18);

create index idx_o_i on kitchendoneactivity(OrderNo,ID);


";
        }

        /// <summary>
        /// An empty list, because this version makes no SQLite changes.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            return new List<UpdateDbScript>();
        }
    }
}
