/*
 * Adds columns and indexes for SQLite only; the SQL Server list is empty, so that database gets no
 * change from this migration. Each SQLite change is one UpdateDbScript that carries its kind,
 * table and object name next to the statement, and the changes are added in the order they appear.
 */
using Dapper;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_04_32 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 204.24m;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();
            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqlList = new List<UpdateDbScript>();

            //引入枚举类型控制者，用于控制不同系统
            //不同数据库的升级脚本
            //新建 AccessMenu 的字段 GiftCardSales
            var colScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "AccessMenu", "GiftCardSales");

            // GiftCardSales is added as a nullable integer, so existing AccessMenu rows read NULL
            // until they are written.
            colScript.script = @"ALTER table AccessMenu
add COLUMN GiftCardSales integer null;";

            sqlList.Add(colScript);

            //新建orderH 的字段 SourceType
            colScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "SourceType");

            // SQLite rejects adding a NOT NULL column without a non-null default, so default 0 is
            // what fills SourceType on existing rows. The script spells the table Orderh, and
            // because SQLite table names are case-insensitive it reaches the same table as the
            // descriptor's OrderH.
            colScript.script = @"ALTER table Orderh
add COLUMN SourceType integer not null default 0;";

            sqlList.Add(colScript);

            //新建Profile 的字段 ShopID
            colScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "ShopID");

            colScript.script = @"ALTER table Profile
add Column ShopID text null;";

            sqlList.Add(colScript);

            //新建Profile 的字段 Token
            colScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "Token");

            colScript.script = @"ALTER table Profile
add Column Token text null;";

            sqlList.Add(colScript);

            //新建Profile 的字段 MerchantId
            colScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "Profile", "MerchantId");

            colScript.script = @"ALTER table Profile
add Column MerchantId text null;";

            sqlList.Add(colScript);

            // Three plain single-column indexes on RecvAcct in the main schema, over OrderNo,
            // PaidAmount and IDNo in that order.
            var idxScript = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_odno");
            idxScript.script = @"CREATE INDEX ""main"".""idx_recv_odno""
ON ""RecvAcct"" (
  ""OrderNo""
);
";
            sqlList.Add(idxScript);


            idxScript = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_accdate");
            idxScript.script = @"
CREATE INDEX ""main"".""idx_recv_accdate""
ON ""RecvAcct"" (
  ""PaidAmount""
);

";
            sqlList.Add(idxScript);


            idxScript = new UpdateDbScript(DBScriptTypeEnum.AddIndex, "RecvAcct", "idx_recv_accdate");
            idxScript.script = @"
CREATE INDEX ""main"".""idx_recv_idno""
ON ""RecvAcct"" (
  ""IDNo""
);
";
            sqlList.Add(idxScript);

            return sqlList;
        }


    }
}
