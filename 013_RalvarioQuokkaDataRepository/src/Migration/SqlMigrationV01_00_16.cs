/*
 * Supplies one schema migration step for a SQL Server database: a version number and two T-SQL
 * scripts returned in a fixed order. The first script adds columns to the kitchen screen, order
 * header, profile, access menu, table set, category and cancelled sales tables, and adds one Menu
 * row. The second adds a column to the order item table, resets the category visibility flags and
 * seeds rows in sysparameter. Every statement is wrapped in an existence check, so running either
 * script again on a database that already has the change leaves that part as it is.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// Implements ISqlMigration without any fields, so each call builds fresh strings and a fresh
    /// list and calls can be made in any order.
    /// </summary>
    public class SqlMigrationV01_00_16 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // The m suffix makes this a decimal literal, so it compares exactly with other steps'
            // versions (for example 100.161 in the cloud step) with no floating-point rounding.
            return 100.16m;
        }

        public IList<string> GetSqlServerSql()
        {
            // List order matters: the Category update in Initial1016Step2 names the five ShowOn
            // columns that Initial1016 adds, so the first string must be applied before the
            // second. SQL Server checks column names of an existing table when a batch compiles,
            // so those ALTER statements and that update could not share one batch.
            return new List<string> { Initial1016(), Initial1016Step2()};
        }

        /// <summary>
        /// Builds the first script; each block looks the column up in INFORMATION_SCHEMA.COLUMNS by
        /// table and column name and runs ALTER TABLE only when that lookup finds nothing.
        /// </summary>
        private string Initial1016()
        {
            // Columns added as NOT NULL with a default are filled with that default in existing
            // rows: 0 for most flags and SourceOrderType, 1 for the five ShowOn flags and
            // PrintCourseWhenCalled. The datetime columns and RalvarioTOTableLockName are nullable
            // with no default, so existing rows start as NULL. The Menu insert is keyed on
            // FieldName, matching the RalvarioTOTableLockMenu column added to AccessMenu just
            // before it, so at most one such Menu row is added however often the script runs.
            return @"

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'KitchenScreen' AND [COLUMN_NAME] = 'ShouldNotifyTime' ) 
BEGIN 
	ALTER TABLE [dbo].[KitchenScreen] add ShouldNotifyTime datetime
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'EndDueTime' ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] add EndDueTime datetime
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'HoldTime' ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] add HoldTime datetime
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnableDelivery' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add EnableDelivery bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'EnablePickUp' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add EnablePickUp bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'OrderTypeFirstChoice' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add OrderTypeFirstChoice bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'RalvarioTOTableLockMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[AccessMenu] add RalvarioTOTableLockMenu bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'TableSet' AND [COLUMN_NAME] = 'RalvarioTOTableLockName' ) 
BEGIN 
	ALTER TABLE [dbo].[TableSet] add RalvarioTOTableLockName nvarchar(50)
END;

if not exists(select 1 from menu where FieldName = 'RalvarioTOTableLockMenu')
begin
	insert into Menu(MenuName,FieldName) values('Ralvario-TO Table Lock Menu','RalvarioTOTableLockMenu')
end;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'ShowOnDineInMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[Category] add ShowOnDineInMenu bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'ShowOnTakeawayMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[Category] add ShowOnTakeawayMenu bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'ShowOnQuickSaleMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[Category] add ShowOnQuickSaleMenu bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'ShowOnDeliveryMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[Category] add ShowOnDeliveryMenu bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Category' AND [COLUMN_NAME] = 'ShowOnPickupMenu' ) 
BEGIN 
	ALTER TABLE [dbo].[Category] add ShowOnPickupMenu bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'PrintCourseItemVerbally' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add PrintCourseItemVerbally bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'PrintCourseAndSendIfNeed' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add PrintCourseAndSendIfNeed bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'PrintCourseWhenCalled' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add PrintCourseWhenCalled bit not null default(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'SourceOrderType' ) 
BEGIN 
	ALTER TABLE [dbo].[OrderH] add SourceOrderType int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CancelSalesHead' AND [COLUMN_NAME] = 'SourceOrderType' ) 
BEGIN 
	ALTER TABLE [dbo].[CancelSalesHead] add SourceOrderType int not null default(0)
END;

";
        }
        /// <summary>
        /// Builds the second script, which relies on Initial1016 having already added the Category
        /// ShowOn columns and the Profile and OrderH columns it does not touch.
        /// </summary>
        private string Initial1016Step2()
        {
            // The Category update sits inside the CoursePrintFlag block, so it runs only on the
            // pass that adds that column; where 1=1 makes it touch every row and set all five
            // ShowOn flags to 1. Each sysparameter row is inserted only when no row with the same
            // ParamCode and ParamType exists, so values already present are never overwritten, and
            // a row with the same code under another ParamType does not block the insert. Values
            // are stored as text, either 'false', '0' or an empty string, with ParamValueEx and
            // Notes always empty.
            return @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
							WHERE[TABLE_NAME] = 'OrderI' AND[COLUMN_NAME] = 'CoursePrintFlag')
BEGIN
	ALTER TABLE[dbo].[OrderI] add CoursePrintFlag bit not null default(0)
update Category set ShowOnDineInMenu=1,ShowOnDeliveryMenu=1,
	ShowOnPickupMenu=1,ShowOnQuickSaleMenu=1,ShowOnTakeawayMenu=1 where 1=1
END; 

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('HOLD_ENABLED','false','',5,'')
	END;
	
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='DISHES_PREPARE_TIMES' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('DISHES_PREPARE_TIMES','0','',5,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='DINE_IN_HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('DINE_IN_HOLD_ENABLED','false','',5,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='TAKE_AWAY_HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('TAKE_AWAY_HOLD_ENABLED','false','',5,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='QUICK_SALE_HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('QUICK_SALE_HOLD_ENABLED','false','',5,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='DELIVERY_HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('DELIVERY_HOLD_ENABLED','false','',5,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='PICK_UP_HOLD_ENABLED' and ParamType=5 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('PICK_UP_HOLD_ENABLED','false','',5,'')
	END;

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='TABLE_TIME_LIMIT_ENABLED' and ParamType=6 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('TABLE_TIME_LIMIT_ENABLED','false','',6,'')
	END;
	
	
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='TABLE_TIME_LIMIT' and ParamType=6 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('TABLE_TIME_LIMIT','0','',6,'')
	END;
	

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='PERSON_NECESSARY_ENABLED' and ParamType=7 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('PERSON_NECESSARY_ENABLED','false','',7,'')
	END;
	

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='KDS_DISCOLOR_ENABLED' and ParamType=8 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('KDS_DISCOLOR_ENABLED','false','',8,'')
	END;
	
	
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='FIRST_ALERT_START_PHASES' and ParamType=8 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('FIRST_ALERT_START_PHASES','','',8,'')
	END;
	
		
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='SECOND_ALERT_START_PHASES' and ParamType=8 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('SECOND_ALERT_START_PHASES','','',8,'')
	END;
	
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='THIRD_ALERT_START_PHASES' and ParamType=8 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('THIRD_ALERT_START_PHASES','','',8,'')
	END;
	

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ZIITO_EACH_ITEM_BALANCE_ENABLED' and ParamType=9 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ZIITO_EACH_ITEM_BALANCE_ENABLED','false','',9,'')
	END;

		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_DINING_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_DINING_TIME_ENABLED','false','',10,'')
	END;
	
	
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_DINE_IN_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_DINE_IN_TIME_ENABLED','false','',10,'')
	END;
	
		
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_TAKE_AWAY_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_TAKE_AWAY_TIME_ENABLED','false','',10,'')
	END;
	
	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_QUICK_SALE_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_QUICK_SALE_TIME_ENABLED','false','',10,'')
	END;
	
		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_DELIVERY_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_DELIVERY_TIME_ENABLED','false','',10,'')
	END;

		IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ASSIGN_PICK_UP_TIME_ENABLED' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ASSIGN_PICK_UP_TIME_ENABLED','false','',10,'')
	END;
	



";
        }
    }
}
