/*
 * Version 100.21 adds nullable TenantCode and TenantName columns to EftMachinePair. Each column is
 * added only when the column check finds it missing, so rerunning the script leaves the table as
 * it is.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00;

public class SqlMigrationV01_00_20_mx51 : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        // Reports 100.21, which is numerically above the 100.201 step that also changes this
        // table.
        return 100.21M;
    }
    public IList<string> GetSqlServerSql()
    {
        return new List<string>() { Initial10201() };
    }

    private string Initial10201()
    {
        return @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'TenantCode' ) 
BEGIN 
	ALTER TABLE [dbo].EftMachinePair add TenantCode nvarchar(50) NULL
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'TenantName' ) 
BEGIN 
	ALTER TABLE [dbo].EftMachinePair add TenantName nvarchar(50) NULL
END;
  
";
    }


}
