/*
 * Adds the Profile.SplitPrintMultiOrdered flag on both SQL Server and SQLite, and on SQL Server
 * also changes CashDeclaration.ManualInputTotal to decimal(20,2).
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Data.Service;
using System.Data.Common;
using System.Collections;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_07_04 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 207.57M;
        }

        public IList<string> GetSqlServerSql()
        {
            var rt = new List<string>();
            var t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'SplitPrintMultiOrdered'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [SplitPrintMultiOrdered] bit not NULL default 0
END;
";
            rt.Add(t);

            // Runs only while no ManualInputTotal column with scale 2 exists, so a rerun after the
            // change is skipped. Changing the column to NOT NULL fails if any row holds NULL.
            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'ManualInputTotal'
				and NUMERIC_SCALE=2 ) 
BEGIN 
	ALTER TABLE [dbo].[CashDeclaration] ALTER COLUMN [ManualInputTotal] decimal(20,2) NOT NULL;
END;
";
            rt.Add(t);

            return rt;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var rt = new List<UpdateDbScript>();

            var t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "SplitPrintMultiOrdered");
            // SQLite needs a non-null default when ADD COLUMN declares NOT NULL. Its ADD COLUMN
            // has no IF NOT EXISTS form, so this script has no guard of its own.
            t.script = @"
ALTER table Profile add COLUMN SplitPrintMultiOrdered bit NOT NULL DEFAULT 0;
";
            rt.Add(t);
            return rt;
        }
    }
}
