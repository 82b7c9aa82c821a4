/*
 * Version 100.201 adds a nullable StationId column to eftmachinepair if it is missing. No default
 * is given, so existing rows hold NULL there. As a decimal, 100.201 sorts between 100.20 and
 * 100.21.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00;


public class SqlMigrationV01_00_20_01windcave : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.201M;
    }
    public IList<string> GetSqlServerSql()
    {
        return new List<string>() { Initial10201() };
    }

    private string Initial10201()
    {
        return @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'eftmachinepair' AND [COLUMN_NAME] = 'StationId' ) 
BEGIN 
	ALTER TABLE eftmachinepair add StationId  nvarchar(50)
END;
  
";
    }


}
