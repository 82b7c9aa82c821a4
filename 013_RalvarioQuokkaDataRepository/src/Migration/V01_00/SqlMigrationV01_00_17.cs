/*
 * Brings a SQL Server database to migration version 100.17 by returning two T-SQL scripts. The
 * scripts add columns to MenuItem, Profile, AccessMenu, Attendance and OrderI, and they seed rows
 * in sysparameter. Each change sits behind an IF NOT EXISTS check on INFORMATION_SCHEMA.COLUMNS or
 * on sysparameter, so running the scripts again on a database that already has them alters
 * nothing. The column checks match on table name only, not on schema, while the ALTER statements
 * target dbo.
 */
namespace Ralvario.Quokka.Data.Repository.Migration.V01_00;

using System.Collections.Generic;

internal class SqlMigrationV01_00_17 : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        // The version this step reports. As a decimal, 100.17 sorts above 100.1611 and below
        // 100.20.
        return 100.17M;
    }
    public IList<string> GetSqlServerSql()
    {
        // Initial1017 comes first in the list and Initial1016Step2 second. Neither script reads
        // what the other writes: the second only inserts sysparameter rows with codes the first
        // does not touch.
        return new List<string>() { Initial1017(), Initial1016Step2() };
    }

    private string Initial1017()
    {
        // AccessMenu.StaffCode is added as nullable and then filled through exec. The batch is
        // compiled before the ALTER runs, so a direct UPDATE naming the new column would fail to
        // compile. newid() is evaluated per row, so each existing row gets its own 36-character
        // GUID text, which fits in nvarchar(50). When a NOT NULL column is added with a default,
        // existing rows receive that default, so LastUpdatedTime on old rows becomes datetime 0,
        // which is 1900-01-01.
        return @"

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'MaximumQty' ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] add MaximumQty decimal(6, 2) not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'TimeConsumingItem' ) 
BEGIN 
	ALTER TABLE [dbo].[MenuItem] add TimeConsumingItem int not null default(0)
END;

	IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='AUTO_TO_CHECKOUT_ENABLED' and ParamType=11 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('AUTO_TO_CHECKOUT_ENABLED','false','',11,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'PrintConsolidatedItemsOnInvoiceBill' ) 
BEGIN 
	ALTER TABLE [dbo].[Profile] add PrintConsolidatedItemsOnInvoiceBill int not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'StaffCode' ) 
BEGIN 
 ALTER TABLE [dbo].[AccessMenu] add StaffCode nvarchar(50) null
 exec('UPDATE [dbo].[AccessMenu] set StaffCode = newid() where StaffCode is null');
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'LastUpdatedTime' ) 
BEGIN 
 ALTER TABLE [dbo].[AccessMenu] add LastUpdatedTime datetime not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'FirstName' ) 
BEGIN 
 ALTER TABLE [dbo].[AccessMenu] add FirstName nvarchar(32) not null default('')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'LastName' ) 
BEGIN 
 ALTER TABLE [dbo].[AccessMenu] add LastName nvarchar(32) not null default('')
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'Attendance' AND [COLUMN_NAME] = 'StaffCode' ) 
BEGIN 
 ALTER TABLE [dbo].[Attendance] add StaffCode nvarchar(50) not null default(newid())
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'Attendance' AND [COLUMN_NAME] = 'BuzId' ) 
BEGIN 
 ALTER TABLE [dbo].[Attendance] add BuzId bigint NOT NULL DEFAULT(1)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'Attendance' AND [COLUMN_NAME] = 'Type' ) 
BEGIN 
 ALTER TABLE [dbo].[Attendance] add Type int NOT NULL DEFAULT(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'Attendance' AND [COLUMN_NAME] = 'TimeSheetBuzId' ) 
BEGIN 
 ALTER TABLE [dbo].[Attendance] add TimeSheetBuzId bigint NOT NULL DEFAULT(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'ServiceName' ) 
BEGIN 
 ALTER TABLE [dbo].[OrderI] add ServiceName nvarchar(16) null
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
    WHERE   [TABLE_NAME] = 'OrderI' AND [COLUMN_NAME] = 'ServiceCode' ) 
BEGIN 
 ALTER TABLE [dbo].[OrderI] add ServiceCode nvarchar(50) null
END;
";
    }

    /// <summary>
    /// Seeds five sysparameter rows. Each row is inserted only when no row has the same ParamCode
    /// and ParamType pair, so a row with the same code but another type does not block the insert.
    /// All values are stored as text, for example 'false', 'true' or '5'.
    /// </summary>
    private string Initial1016Step2()
    {
        return @"IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='ATTENDANCE_ENABLED' and ParamType=12 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('ATTENDANCE_ENABLED','false','',12,'')
	END;
	
IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='RELATE_DEPUTY_ENABLED' and ParamType=12 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('RELATE_DEPUTY_ENABLED','false','',12,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='INPUT_TABLE_NO_ENABLED' and ParamType=13 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('INPUT_TABLE_NO_ENABLED','false','',13,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='LOCK_SCREEN_TIME_ENABLE' and ParamType=14 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('LOCK_SCREEN_TIME_ENABLE','true','',14,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='LOCK_SCREEN_TIME' and ParamType=14 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('LOCK_SCREEN_TIME','5','',14,'')
	END;

            ";
    }
}
