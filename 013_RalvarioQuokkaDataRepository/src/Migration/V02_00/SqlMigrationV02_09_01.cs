/*
 * Creates the SelfServiceSetting table in both databases. On SQL Server, the CREATE runs only if
 * sysobjects holds no object of that name, and PId is an identity column with no primary key. On
 * SQLite, the table is created without a guard, with PID as an autoincrementing primary key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_01 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.40M;
        }

        public IList<string> GetSqlServerSql()
        {
            var sqlList = new List<string>();


            var _sql = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[SelfServiceSetting]'))
begin
	CREATE TABLE [dbo].[SelfServiceSetting](
        [PId] bigint IDENTITY(1,1) NOT NULL,
        [BuzId] bigint DEFAULT 1 NOT NULL,
        [EnableBeginMessage] bit DEFAULT 0 NOT NULL,
		[BeginMessage] nvarchar(max) NULL
	) 
end;
";
            sqlList.Add(_sql);


            return sqlList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqls = new List<UpdateDbScript>();

            // Tagged AddTable with an empty column name, since the script creates a whole table.
            var _sql = new UpdateDbScript(DBScriptTypeEnum.AddTable, "SelfServiceSetting", "");
            _sql.script = @"
CREATE TABLE 'SelfServiceSetting' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'BuzId' INTEGER NOT NULL DEFAULT 1,
  'EnableBeginMessage' INTEGER NOT NULL DEFAULT 0,
  'BeginMessage' TEXT NULL
);
";
            sqls.Add(_sql);


            return sqls;
        }
    }
}
