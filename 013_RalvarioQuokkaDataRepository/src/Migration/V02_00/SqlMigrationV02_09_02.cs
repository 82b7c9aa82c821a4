/*
 * Gives SelfServiceSetting a primary key on PId in SQL Server, where SqlMigrationV02_09_01 created
 * PId without one. The guard joins sysobjects, sysindexes and sysindexkeys to find the columns of
 * any PK constraint on the table, and adds the key only when none exists, so a rerun does nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_02 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.44M;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();


            var _sql = @"
if not exists (select COL_NAME(object_id('SelfServiceSetting'),c.colid)
            from sysobjects a,sysindexes b, sysindexkeys c
            where a.name = b.name and b.id = c.id and b.indid = c.indid
            and a.xtype = 'PK' and a.parent_obj = object_id('SelfServiceSetting')
            and c.id = object_id('SelfServiceSetting'))
begin
     ALTER TABLE dbo.SelfServiceSetting ADD CONSTRAINT PK_SelfServiceSetting_PId_SS PRIMARY KEY(PId)
end
";
            sqlList.Add(_sql);




            return sqlList;
        }
    }
}
