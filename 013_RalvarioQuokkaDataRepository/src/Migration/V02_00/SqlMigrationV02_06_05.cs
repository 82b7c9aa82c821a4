/*
 * Supplies schema version 207.22, adding the OrderOpRecord table for SQL Server, where it is
 * created only when absent, and for SQLite.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 订单操作记录 脚本
    /// </summary>
    public class SqlMigrationV02_06_05 : ISqlMigration
    {
        public decimal GetCurrentVersion() => new decimal(20722, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            List<string> scriptList = new List<string>();

            // OperateType, OperateDate and OperateBy are NOT NULL with a NULL default, so every
            // insert must supply them or SQL Server rejects the row. OrderNo and IDNo fall back to
            // '' and 0.
            string script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OrderOpRecord]'))
begin
	CREATE TABLE [dbo].[OrderOpRecord](
	    [OrderNo] [nvarchar](20) NOT NULL default(''),
		[IDNo] [smallint] default(0),
        [PId] bigint IDENTITY(1,1) NOT NULL,
		[OperateType] [nvarchar](20) NOT NULL default(null),
		[OperateDate] [datetime] NOT NULL default(null),
		[OperateBy] [nvarchar](100) NOT NULL default(null)
	) 
end;
";
            scriptList.Add(script);
            return scriptList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "OrderOpRecord", "");
            // Here the three operation columns default to '' instead, OperateDate is stored as
            // text, and an oor_no index on OrderNo is created in the same script.
            updateScript.script = @"CREATE TABLE ""OrderOpRecord"" (
  ""OrderNo"" text NOT NULL DEFAULT '',
  ""IDNo"" integer,
  ""PId"" integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  ""OperateType"" text NOT NULL DEFAULT '',
  ""OperateDate"" text NOT NULL DEFAULT '',
  ""OperateBy"" text NOT NULL DEFAULT ''
);

CREATE INDEX ""oor_no"" ON ""OrderOpRecord"" (
  ""OrderNo"" ASC
);";
            list.Add(updateScript);
            return list;
        }
    }
}
