/*
 * Adds columns to menuitem, profile, channelpaymentactivity, recvacct and AccessMenu, seeds three
 * sysparameter rows and one Menu row, and widens the kitchen done-quantity columns to
 * decimal(18,4). It does this as two hand-written scripts, one for SQL Server and one for MySQL.
 * Each public method wraps one private script in a one-element list. Nothing ties the two scripts
 * together, so a change to one must be copied to the other by hand. Every change sits behind an
 * existence check, so a script that ran partly or fully can run again and apply only what is
 * missing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// Holds no state: each call builds the same strings again, so any instance gives the same
    /// result.
    /// </summary>
    public class SqlMigrationV02_02_00:ISqlMigration
    {
        /// <summary>
        /// Returns the fixed version 202.01 as a decimal, so comparing it with another migration's
        /// value, such as 203.01, is exact and has no floating-point rounding.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 202.01m;
        }

        /// <summary>
        /// Returns the T-SQL form of the upgrade. GetMySqlSql must make the same changes, or the
        /// two databases end up with different columns.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // The whole SQL Server script is a single list element. It has no GO separators and
            // declares variables inside a BEGIN block, so it is built to be sent as one batch.
            return new List<string>() { Initial220() };
        }

        public IList<string> GetMySqlSql()
        {
			// The procedure definition, its call, its drop and the parameter inserts travel
			// together in one string. There is no DELIMITER directive, so this works only if the
			// string reaches the server without being split on semicolons.
			return new List<string>() { InitialMysql220() };
		}

        /// <summary>
        /// Builds the T-SQL script. Each IF NOT EXISTS matches INFORMATION_SCHEMA.COLUMNS on table
        /// and column name only, so a same-named table in another schema also satisfies the check.
        /// A NOT NULL column added with a default fills existing rows with that default; for
        /// example, every current profile row gets PrintOnlineNoOnJobList = 1. The nvarchar columns
        /// that have no default start as NULL.
        /// </summary>
        private string Initial220()
        {
            // The kitchen changes sit inside the PrintPickNoOnCheckList branch, so they run only
            // on the run that adds that column. For each kitchen column, the bound default is
            // looked up through syscolumns.cdefault and dropped first, because ALTER COLUMN is
            // refused while a default depends on the column. If no default is bound, the name
            // stays NULL and the drop is skipped. The dropped defaults are not re-created. Each
            // select @name also returns a one-row result set. sysparameter rows are matched on
            // ParamCode and ParamType together, and the Menu row on FieldName alone.
            string _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'menuitem' AND [COLUMN_NAME] = 'StockControl' ) 
BEGIN 
	ALTER TABLE [dbo].menuitem add StockControl bit not null default(0)
END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'menuitem' AND [COLUMN_NAME] = 'StockQty' ) 
BEGIN 
	ALTER TABLE [dbo].menuitem add StockQty decimal(20,4) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'menuitem' AND [COLUMN_NAME] = 'DVersion' ) 
BEGIN 
	ALTER TABLE [dbo].menuitem add DVersion decimal(20,2) not null default(0)
END;


      IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintMembershipQrcodeOnBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintMembershipQrcodeOnBill bit not null default(0)
END;

  IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintMembershipDescriptionOnBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintMembershipDescriptionOnBill nvarchar(100)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='COUNTER_PAYMENT_ENABLED' and ParamType=13 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('COUNTER_PAYMENT_ENABLED','false','',13,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ORDER_CACHED_WHEN_LOCK_SCREEN' and ParamType=14 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ORDER_CACHED_WHEN_LOCK_SCREEN','false','',14,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='SEND_TO_KITCHEN_TIPS_ENABLED' and ParamType=14 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('SEND_TO_KITCHEN_TIPS_ENABLED','false','',14,'')
	END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'channelpaymentactivity' AND [COLUMN_NAME] = 'LinkRecvIDNo' ) 
BEGIN 
	ALTER TABLE [dbo].channelpaymentactivity add LinkRecvIDNo int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'channelpaymentactivity' AND [COLUMN_NAME] = 'LinkBuzId' ) 
BEGIN 
	ALTER TABLE [dbo].channelpaymentactivity add LinkBuzId bigint not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'channelpaymentactivity' AND [COLUMN_NAME] = 'Notes' ) 
BEGIN 
	ALTER TABLE [dbo].channelpaymentactivity add Notes nvarchar(100) 
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'recvacct' AND [COLUMN_NAME] = 'RelatedRecvID' ) 
BEGIN 
	ALTER TABLE [dbo].recvacct add RelatedRecvID int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'recvacct' AND [COLUMN_NAME] = 'PaymentActivityBuzId' ) 
BEGIN 
	ALTER TABLE [dbo].recvacct add PaymentActivityBuzId nvarchar(30)
END;

  IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'OrderItemNoteEnabled' ) 
BEGIN 
	ALTER TABLE [dbo].profile add OrderItemNoteEnabled bit not null default(0)
END;

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'OrderNoteEnabled' ) 
BEGIN 
	ALTER TABLE [dbo].profile add OrderNoteEnabled bit not null default(0)
END;

 IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintPickNoOnCheckList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintPickNoOnCheckList bit not null default(0)
declare @name varchar(50)
select  @name =b.name from sysobjects b join syscolumns a
on b.id = a.cdefault
where a.id = object_id('kitchenscreen')
and a.name ='DoneQty'
select @name
if (@name is not null)
begin
exec('alter table kitchenscreen drop constraint ' + @name)
end

ALTER TABLE kitchenscreen ALTER COLUMN
DoneQty decimal(18,4) not null

declare @name1 varchar(50)
select  @name1 =b.name from sysobjects b join syscolumns a
on b.id = a.cdefault
where a.id = object_id('kitchenscreen')
and a.name ='DonePrintedQty'
select @name1
if (@name1 is not null)
begin
exec('alter table kitchenscreen drop constraint ' + @name1)
end

ALTER TABLE kitchenscreen ALTER COLUMN
DonePrintedQty decimal(18,4) not null

declare @name2 varchar(50)
select  @name2 =b.name from sysobjects b join syscolumns a
on b.id = a.cdefault
where a.id = object_id('kitchendoneactivity')
and a.name ='DoneQty'
select @name2
if (@name2 is not null)
begin
exec('alter table kitchendoneactivity drop constraint ' + @name2)
end

ALTER TABLE KitchenDoneActivity ALTER COLUMN
DoneQty decimal(18,4) not null;
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintOnlineNoOnJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintOnlineNoOnJobList bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintOrderNoOnLableJobList' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintOrderNoOnLableJobList bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'profile' AND [COLUMN_NAME] = 'PrintOnlineNoOnInvoiceBill' ) 
BEGIN 
	ALTER TABLE [dbo].profile add PrintOnlineNoOnInvoiceBill bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'RalvarioOnlineOrderCancel' ) 
BEGIN 
	ALTER TABLE [dbo].[AccessMenu] add RalvarioOnlineOrderCancel bit not null default(0)
END;

if not exists(select 1 from menu where FieldName = 'RalvarioOnlineOrderCancel')
begin
	insert into Menu(MenuName,FieldName) values('Ralvario Online Order Cancel','RalvarioOnlineOrderCancel')
end;
";
            // The script opens no transaction of its own. After a failure, the existence checks
            // let a rerun skip whatever was already applied.
            return _sql;
        }
        /// <summary>
        /// MySQL allows IF only inside stored programs, so the column checks run from a temporary
        /// procedure that is created, called and dropped. If a run fails between create and drop,
        /// the procedure is left behind and the next CREATE PROCEDURE fails until it is dropped by
        /// hand. The information_schema checks filter on the current schema, so a same-named table
        /// in another schema on the server is not taken into account. MODIFY COLUMN restates
        /// the defaults of 0, unlike the SQL Server script; the kitchen changes run only with
        /// PrintPickNoOnCheckList. The parameter inserts sit outside the procedure and use INSERT
        /// ... SELECT ... WHERE NOT EXISTS to stay idempotent without IF.
        /// </summary>
        private string InitialMysql220()
        {
            // MySQL commits each ALTER TABLE implicitly, so a failure partway through leaves the
            // earlier columns in place, and the existence checks skip them on the next run. Notes
            // is added before LinkBuzId here, the reverse of the SQL Server script, so column
            // order differs between the two databases. SQL Server bit columns map to tinyint(1).
            // Unlike the sysparameter rows, the Menu insert runs inside the procedure under an IF.
            string _sql = @"
CREATE PROCEDURE `add_col_homework`()
BEGIN

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'StockControl')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `StockControl` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'StockQty')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `StockQty` decimal(20,4) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'menuitem' and column_name = 'DVersion')
THEN
ALTER TABLE `menuitem` 
ADD COLUMN `DVersion` decimal(20,2) not null default 0;
END IF;

		IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintMembershipQrcodeOnBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintMembershipQrcodeOnBill` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintMembershipDescriptionOnBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintMembershipDescriptionOnBill` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'channelpaymentactivity' and column_name = 'LinkRecvIDNo')
THEN
ALTER TABLE `channelpaymentactivity` 
ADD COLUMN `LinkRecvIDNo` int not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'channelpaymentactivity' and column_name = 'Notes')
THEN
ALTER TABLE `channelpaymentactivity` 
ADD COLUMN `Notes` varchar(100);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'channelpaymentactivity' and column_name = 'LinkBuzId')
THEN
ALTER TABLE `channelpaymentactivity` 
ADD COLUMN `LinkBuzId` bigint not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'recvacct' and column_name = 'RelatedRecvID')
THEN
ALTER TABLE `recvacct` 
ADD COLUMN `RelatedRecvID` int not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'recvacct' and column_name = 'PaymentActivityBuzId')
THEN
ALTER TABLE `recvacct` 
ADD COLUMN `PaymentActivityBuzId` VARCHAR(30);
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'OrderItemNoteEnabled')
THEN
ALTER TABLE `profile` 
ADD COLUMN `OrderItemNoteEnabled` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'OrderNoteEnabled')
THEN
ALTER TABLE `profile` 
ADD COLUMN `OrderNoteEnabled` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintPickNoOnCheckList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintPickNoOnCheckList` tinyint(1) not null default 0;

ALTER TABLE `kitchendoneactivity`
MODIFY COLUMN `DoneQty`  decimal(18,4) NOT NULL DEFAULT 0 COMMENT '完成数量';

ALTER TABLE `kitchenscreen`
MODIFY COLUMN `DoneQty`  decimal(18,4) NOT NULL DEFAULT 0 ,
MODIFY COLUMN `DonePrintedQty`  decimal(18,4) NOT NULL DEFAULT 0 ;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintOnlineNoOnJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintOnlineNoOnJobList` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintOrderNoOnLableJobList')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintOrderNoOnLableJobList` tinyint(1) not null default 0;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'profile' and column_name = 'PrintOnlineNoOnInvoiceBill')
THEN
ALTER TABLE `profile` 
ADD COLUMN `PrintOnlineNoOnInvoiceBill` tinyint(1) not null default 1;
END IF;

IF not EXISTS (SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() and table_name = 'AccessMenu' and column_name = 'RalvarioOnlineOrderCancel')
THEN
ALTER TABLE `AccessMenu` 
ADD COLUMN `RalvarioOnlineOrderCancel` tinyint(1) not null default 0;
END IF;

if not exists(select 1 from menu where FieldName = 'RalvarioOnlineOrderCancel')
THEN
	insert into Menu(MenuName,FieldName) values('Ralvario Online Order Cancel','RalvarioOnlineOrderCancel');
END IF;

END;
call add_col_homework();
drop PROCEDURE add_col_homework; 




insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'COUNTER_PAYMENT_ENABLED','false','',13,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='COUNTER_PAYMENT_ENABLED' and ParamType=13);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'ORDER_CACHED_WHEN_LOCK_SCREEN','false','',14,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='ORDER_CACHED_WHEN_LOCK_SCREEN' and ParamType=14);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'SEND_TO_KITCHEN_TIPS_ENABLED','false','',14,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='SEND_TO_KITCHEN_TIPS_ENABLED' and ParamType=14);
";
			// Each parameter insert selects from DUAL, which yields a single row. So exactly one
			// row is inserted when no row matches the ParamCode and ParamType pair, and none
			// otherwise.
			return _sql;
		}
	}
}
