/*
 * Schema step for version 100.09 whose GetSqlServerSql returns one script adding six columns
 * across the menu, submenu, instruction, machine and printer tables. Each add sits behind an
 * INFORMATION_SCHEMA.COLUMNS existence check, so a repeat run skips it.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_09 : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.09m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>
        {
            InitialV109SQL()
        };
    }

    private string InitialV109SQL()
    {
        // Existing rows take the declared default for the NOT NULL columns: JobListCopies becomes
        // 1, and MinNumberOfChoice, MultiPrice and FixedJobListPrinter become 0. BorderColor and
        // IpAddress are nullable without a default, so they stay NULL on those rows.
        var sql = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'MenuItem' AND[COLUMN_NAME] = 'BorderColor')
BEGIN
	ALTER TABLE[MenuItem] add[BorderColor] nvarchar(32)
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'SubMenuLinkHead' AND[COLUMN_NAME] = 'MinNumberOfChoice')
BEGIN
	ALTER TABLE[SubMenuLinkHead] add[MinNumberOfChoice] int not null default(0)
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'InstructionLink' AND[COLUMN_NAME] = 'MultiPrice')
BEGIN
	ALTER TABLE[InstructionLink] add[MultiPrice] bit not null default(0)
END


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'IpAddress' ) 
BEGIN 
	ALTER TABLE [dbo].[machineid] add [IpAddress]  nvarchar(50) null
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'PrinterDeviceItem' AND [COLUMN_NAME] = 'JobListCopies' ) 
BEGIN 
	ALTER TABLE [dbo].[PrinterDeviceItem] add [JobListCopies] int not null default(1)
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'machineid' AND [COLUMN_NAME] = 'FixedJobListPrinter' ) 
BEGIN 
	ALTER TABLE [dbo].[machineid] add [FixedJobListPrinter] int not null default(0) 
END

";
        return sql;
    }
}
