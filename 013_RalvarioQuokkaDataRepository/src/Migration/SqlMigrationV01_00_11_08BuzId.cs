/*
 * Defines the migration at version 100.1108, which gives twelve older tables a BuzId column, an
 * identity PId primary key and a unique constraint on BuzId. InitOldBuzIdSql builds three scripts
 * from the table list in OldBuzIdTable, in a fixed order: add BuzId, add PId, then renumber BuzId
 * and make it unique. The last script reads both columns that the first two add, so the list order
 * must stay as it is.
 */
using System.Collections.Generic;


namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_11_08BuzId : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 100.1108m;
        }

        public IList<string> GetSqlServerSql()
        {
            return InitOldBuzIdSql();
        }

        private IList<string> InitOldBuzIdSql()
        {
            // All three scripts are built from this same list, so a table added to OldBuzIdTable
            // goes through every step.
            IList<string> tableNames = OldBuzIdTable();

            List<string> list = new List<string>();

            list.Add(InitOldBuzIdColSql(tableNames));

            list.Add(InitOldBuzIdPIdSql(tableNames));

            list.Add(InitOldBuzIdConstrantSql(tableNames));

            return list;
        }

        private IList<string> OldBuzIdTable()
        {
            List<string> list = new List<string>();

            list.Add("Profile");
            list.Add("PrintCondition");
            list.Add("PrinterDevice");
            list.Add("PresetNote");
            list.Add("channelpaymentactivity");
            list.Add("eftmerreceipt");
            list.Add("eftsettlement");
            list.Add("efttransactionactive");
            list.Add("tyroreconciliation");
            list.Add("tyroreconciltransaction");
            list.Add("menuitemrelation");
            list.Add("eftlog");

            return list;
        }

        /// <summary>
        /// Table names go straight into the SQL text through string.Format, so each one must be a
        /// plain name with no brackets or quotes.
        /// </summary>
        private string InitOldBuzIdColSql(IList<string> tableNames)
        {
            string sql = "";

            foreach (var item in tableNames)
            {
                sql += string.Format(@"
IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE [TABLE_NAME] = '{0}' AND [COLUMN_NAME] = 'BuzId')
BEGIN
	ALTER TABLE [{0}] add BuzId bigint NOT NULL DEFAULT(1)
END
", item);
            }
            return sql;
        }

        private string InitOldBuzIdPIdSql(IList<string> tableNames)
        {
            string sql = "";

            foreach (var item in tableNames)
            {
                // Adding an IDENTITY column gives each existing row its own value, starting at 1.
                // The key is named after the table, as in PK_Profile_PId_SS.
                sql += string.Format(@"
			IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE [TABLE_NAME] = '{0}' AND [COLUMN_NAME] = 'PId')
			begin
				ALTER TABLE {0} add PId bigint NOT NULL IDENTITY (1, 1)
				ALTER TABLE {0} ADD CONSTRAINT PK_{0}_PId_SS PRIMARY KEY CLUSTERED (PId)
			END", item);
            }
            return sql;
        }

        private string InitOldBuzIdConstrantSql(IList<string> tableNames)
        {
            string sql = "";

            foreach (var item in tableNames)
            {
                // HAVING with no GROUP BY treats the whole table as one group, so the UPDATE runs
                // only when the table holds more than one row. Rows that got BuzId from the
                // default all hold 1, and copying PId makes them distinct before the unique
                // constraint is added. For example, rows with PId 1, 2 and 3 get BuzId 1, 2 and 3.
                // A single-row table keeps BuzId 1. The index-name guard skips tables that already
                // have the constraint.
                sql += string.Format(@"
IF NOT EXISTS(SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID('{0}', N'U') and NAME = 'IX_{0}_BuzId')
BEGIN
	IF EXISTS(select 1 FROM {0} HAVING(count(*)>1))
	BEGIN
		UPDATE [{0}] SET BuzId = PId
	END
	ALTER TABLE [{0}] ADD CONSTRAINT IX_{0}_BuzId UNIQUE NONCLUSTERED(BuzId)
END", item);
            }
            return sql;
        }
    }
}
