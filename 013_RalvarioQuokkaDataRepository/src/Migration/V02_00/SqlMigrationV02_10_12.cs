/*
 * Declares schema step 315.00, adding one OrderH index on BillKind, Credit and OrderDate
 * descending to both databases. On SQL Server the index is guarded by a sys.indexes check.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_12 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return new decimal(31500, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            // The column order fits queries that match BillKind and Credit and read OrderDate
            // newest first.
            var sql = @"
IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes
    WHERE name = 'idx_odh_bill_credit_date'
      AND object_id = OBJECT_ID('dbo.OrderH')
)
BEGIN
CREATE NONCLUSTERED INDEX [idx_odh_bill_credit_date]
ON [dbo].[OrderH] (
  [BillKind],
  [Credit],
  [OrderDate] DESC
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

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "OrderH", "idx_odh_bill_credit_date");
            // Unlike the SQL Server batch, this script has no existence check.
            updateDb.script = @"
CREATE INDEX ""main"".""idx_odh_bill_credit_date""
ON ""OrderH"" (
  ""BillKind"",
  ""Credit"",
  ""OrderDate"" DESC
);
";
            result.Add(updateDb);

            return result;
        }
    }
}
