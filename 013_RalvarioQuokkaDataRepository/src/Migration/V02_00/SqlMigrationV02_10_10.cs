/*
 * Declares schema step 313.00, which adds lookup indexes. On SQL Server, each of the four batches
 * looks up the index name for its table in sys.indexes before creating it, so a rerun creates
 * nothing twice. The SQLite list carries the same BusinessNo and SyncTableLog indexes. It also
 * adds indexes on CategoryMenuItem and InstructionLink and a switch to write-ahead logging, which
 * the SQL Server list has no counterpart for.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_10_10 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // 31300 at scale 2 is 313.00.
            return new decimal(31300, 0, 0, false, 2);
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();

            var sql = @"
IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes
    WHERE name = 'idx_pj_bn'
      AND object_id = OBJECT_ID('dbo.printjob')
)
BEGIN
CREATE NONCLUSTERED INDEX [idx_pj_bn]
ON [dbo].[printjob] (
  [BusinessNo]
);
END;
";
            sqlList.Add(sql);

            sql = @"
IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes
    WHERE name = 'idx_printertask_bn'
      AND object_id = OBJECT_ID('dbo.printertask')
)
BEGIN
CREATE NONCLUSTERED INDEX [idx_printertask_bn]
ON [dbo].[printertask] (
  [BusinessNo]
);
END;
";
            sqlList.Add(sql);

            sql = @"
IF NOT EXISTS (
    SELECT 1 FROM sys.indexes
    WHERE name = 'idx_synctablelog_pending'
      AND object_id = OBJECT_ID('dbo.SyncTableLog')
)
BEGIN
    CREATE NONCLUSTERED INDEX [idx_synctablelog_pending]
    ON [dbo].[SyncTableLog] ([SyncStatus], [FailCount], [TableName], [id]);
END;
";
            // The pending index leads with SyncStatus and then FailCount, so it serves queries
            // that filter on those leading columns; TableName and id follow them.
            sqlList.Add(sql);

            sql = @"
IF NOT EXISTS (
    SELECT 1 FROM sys.indexes
    WHERE name = 'idx_synctablelog_synced'
      AND object_id = OBJECT_ID('dbo.SyncTableLog')
)
BEGIN
    CREATE NONCLUSTERED INDEX [idx_synctablelog_synced]
    ON [dbo].[SyncTableLog] ([SyncStatus], [SyncAt]);
END;
";
            // The synced index pairs SyncStatus with SyncAt, for filters on status and time
            // together.
            sqlList.Add(sql);

            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var result = new List<UpdateDbScript>();
            UpdateDbScript updateDb;

            // The first two SQLite scripts qualify the index with the main schema and omit IF NOT
            // EXISTS; the later ones include it.
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printjob", "idx_pj_bn");
            updateDb.script = @"
CREATE INDEX ""main"".""idx_pj_bn""
ON ""printjob"" (
  ""BusinessNo""
);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "printertask", "idx_printertask_bn");
            updateDb.script = @"
CREATE INDEX ""main"".""idx_printertask_bn""
ON ""printertask"" (
  ""BusinessNo""
);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.Other, "", "");
            updateDb.script = "PRAGMA journal_mode = WAL;";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "SyncTableLog", "idx_synctablelog_pending");
            updateDb.script = @"
CREATE INDEX IF NOT EXISTS idx_synctablelog_pending
ON SyncTableLog (SyncStatus, FailCount, TableName, id);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "SyncTableLog", "idx_synctablelog_synced");
            updateDb.script = @"
CREATE INDEX IF NOT EXISTS idx_synctablelog_synced
ON SyncTableLog (SyncStatus, SyncAt);
";
            result.Add(updateDb);

            // The CategoryMenuItem and InstructionLink indexes appear only in this SQLite list.
            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "CategoryMenuItem", "idx_cate_menu_c");
            updateDb.script = @"
CREATE INDEX IF NOT EXISTS idx_cate_menu_c
ON CategoryMenuItem (
  Category
);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "CategoryMenuItem", "idx_cate_menu_i");
            updateDb.script = @"
CREATE INDEX IF NOT EXISTS idx_cate_menu_i
ON CategoryMenuItem (
  ItemCode
);
";
            result.Add(updateDb);

            updateDb = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "InstructionLink", "idx_ins_i_code");
            updateDb.script = @"
CREATE INDEX IF NOT EXISTS idx_ins_i_code
ON InstructionLink (
  ItemCode
);

";
            result.Add(updateDb);

            return result;
        }
    }
}
