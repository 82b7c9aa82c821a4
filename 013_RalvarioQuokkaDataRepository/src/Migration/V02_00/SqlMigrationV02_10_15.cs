/*
 * Declares schema step 318.00, adding two Profile flags to both databases: RemoveInstructionIcons
 * defaulting to 0 and PrintInstructionIcons defaulting to 1. Each SQL Server batch checks
 * INFORMATION_SCHEMA.COLUMNS before adding its column. Each SQLite entry is an AddColumn script
 * naming the table and the column.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_15 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return new decimal(31800, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // 1. Add RemoveInstructionIcons column to Profile if not exists
            var sql1 = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'RemoveInstructionIcons'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [RemoveInstructionIcons] bit DEFAULT 0 NOT NULL;
END;
";
            // Because the column is NOT NULL with a default, SQL Server fills every existing
            // Profile row with that default, here 0, when adding it.
            sqlList.Add(sql1);

            // 2. Add PrintInstructionIcons column to Profile if not exists
            var sql2 = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'PrintInstructionIcons'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [PrintInstructionIcons] bit DEFAULT 1 NOT NULL;
END;
";
            // Existing Profile rows receive 1 for PrintInstructionIcons, the opposite starting
            // value to RemoveInstructionIcons.
            sqlList.Add(sql2);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;

            // 1. Add RemoveInstructionIcons column to Profile
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "RemoveInstructionIcons");
            // SQLite has no bit type, so the flags are INTEGER. ADD COLUMN with NOT NULL is
            // accepted only because a non-null default is given.
            updateDb.script = @"
ALTER table Profile add COLUMN RemoveInstructionIcons INTEGER DEFAULT 0 NOT NULL;
";
            result.Add(updateDb);

            // 2. Add PrintInstructionIcons column to Profile
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "PrintInstructionIcons");
            // Existing rows read 1 here, matching the SQL Server default.
            updateDb.script = @"
ALTER table Profile add COLUMN PrintInstructionIcons INTEGER DEFAULT 1 NOT NULL;
";
            result.Add(updateDb);

            return result;
        }
    }
}
