/*
 * Adds a SpecialChargeRate column to Payment and a SpecialCharge column to recvacct, orderh and
 * channelpaymentactivity. SQL Server receives them as guarded raw statements and SQLite as
 * AddColumn descriptors. Both paths make the four changes in the same order, each with a default
 * of 0.
 */
using Dapper;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_05_02 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 205.39m;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // Each SQL Server statement first looks the column up in INFORMATION_SCHEMA.COLUMNS
            // and skips the ALTER if it is found, so a rerun changes nothing. Adding a NOT NULL
            // column with DEFAULT 0 fills every existing row with 0.
            var cmd = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Payment' AND [COLUMN_NAME] = 'SpecialChargeRate' ) 
BEGIN 
    ALTER TABLE [dbo].[Payment] ADD [SpecialChargeRate] float NOT NULL Default 0;

END;
";
            sqlList.Add(cmd);

            cmd = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'recvacct' AND [COLUMN_NAME] = 'SpecialCharge' ) 
BEGIN 
    ALTER TABLE [dbo].[recvacct] ADD [SpecialCharge] float NOT NULL Default 0;

END;
";
            sqlList.Add(cmd);

            cmd = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderh' AND [COLUMN_NAME] = 'SpecialCharge' ) 
BEGIN 
    ALTER TABLE [dbo].[orderh] ADD [SpecialCharge] float NOT NULL Default 0;

END;
";
            sqlList.Add(cmd);

            cmd = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'channelpaymentactivity' AND [COLUMN_NAME] = 'SpecialCharge' ) 
BEGIN 
    ALTER TABLE [dbo].[channelpaymentactivity] ADD [SpecialCharge] float NOT NULL Default 0;

END;
";
            sqlList.Add(cmd);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqlList = new List<UpdateDbScript>();

            // The SQLite statements carry no existence check of their own; the table and column
            // names go into the descriptor instead. SQLite requires a non-null default when adding
            // a NOT NULL column, which DEFAULT 0 supplies. The value is stored as real, the
            // counterpart of the SQL Server float.
            var schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Payment", "SpecialChargeRate");
            schemaScript.script = @"
ALTER table Payment add COLUMN SpecialChargeRate real NOT NULL DEFAULT 0;
";
            sqlList.Add(schemaScript);


            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "recvacct", "SpecialCharge");
            schemaScript.script = @"
ALTER table recvacct add COLUMN SpecialCharge real NOT NULL DEFAULT 0;
";
            sqlList.Add(schemaScript);

            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "orderh", "SpecialCharge");
            schemaScript.script = @"
ALTER table orderh add COLUMN SpecialCharge real NOT NULL DEFAULT 0;
";
            sqlList.Add(schemaScript);

            schemaScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "channelpaymentactivity", "SpecialCharge");
            schemaScript.script = @"
ALTER table channelpaymentactivity add COLUMN SpecialCharge real NOT NULL DEFAULT 0;
";
            sqlList.Add(schemaScript);

            return sqlList;
        }
    }
}
