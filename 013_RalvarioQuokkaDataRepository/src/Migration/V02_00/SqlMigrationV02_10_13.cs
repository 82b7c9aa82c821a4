/*
 * Declares schema step 316.00, adding two KitchenScreen indexes to both databases, one on
 * SentDateTime and one on (OrderNo, ID).
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_13 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return new decimal(31600, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // Both guarded CREATE statements travel in one string, so the SQL Server list has a
            // single entry. Each statement has its own sys.indexes check, so one index already
            // existing does not stop the other being created.
            var sql = @"
IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes
    WHERE name = 'idx_ks_sentdatetime'
      AND object_id = OBJECT_ID('dbo.KitchenScreen')
)
BEGIN
CREATE NONCLUSTERED INDEX [idx_ks_sentdatetime]
ON [dbo].[KitchenScreen] (
  [SentDateTime] ASC
);
END;

IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes
    WHERE name = 'idx_ks_orderno_id'
      AND object_id = OBJECT_ID('dbo.KitchenScreen')
)
BEGIN
CREATE NONCLUSTERED INDEX [idx_ks_orderno_id]
ON [dbo].[KitchenScreen] (
  [OrderNo] ASC,
  [ID] ASC
);
END;
";
            sqlList.Add(sql);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;

            // SQLite gets one entry per index. ASC is dropped because ascending is the default
            // order, and these scripts have no IF NOT EXISTS.
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "KitchenScreen", "idx_ks_sentdatetime");
            updateDb.script = @"
CREATE INDEX ""main"".""idx_ks_sentdatetime""
ON ""KitchenScreen"" (
  ""SentDateTime""
);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "KitchenScreen", "idx_ks_orderno_id");
            updateDb.script = @"
CREATE INDEX ""main"".""idx_ks_orderno_id""
ON ""KitchenScreen"" (
  ""OrderNo"",
  ""ID""
);
";
            result.Add(updateDb);

            return result;
        }
    }
}
