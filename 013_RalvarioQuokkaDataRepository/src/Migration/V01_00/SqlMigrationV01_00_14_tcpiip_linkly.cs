/*
 * Adds a nullable int EftPort column to EftMachinePair on SQL Server. An INFORMATION_SCHEMA check
 * guards the change, so running the script again alters nothing.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00
{
	public class SqlMigrationV01_00_14_tcpiip_linkly : ISqlMigration
	{
		public decimal GetCurrentVersion()
		{
			return 100.1411M;
		}

		public IList<string> GetSqlServerSql()
		{
			return new List<string> { Initial1014Second() };
		}

		private String Initial1014Second()
		{
			// No default is given, so existing rows get NULL in EftPort.
			return $@"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'EftPort' ) 
BEGIN 
	ALTER TABLE [dbo].[EftMachinePair] add [EftPort] int null
END
";
		}
	}
}
