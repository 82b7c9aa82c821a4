/*
 * Adds OrderH.DropFraction to both databases: decimal(20,2) on SQL Server and real on SQLite. Each
 * is NOT NULL with default 0, so existing orders read 0.
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Data.Service;
using System.Data.Common;
using System.Collections;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_08_02 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.11M;
        }

        public IList<string> GetSqlServerSql()
        {
            var rt = new List<string>();
            // The INFORMATION_SCHEMA.COLUMNS guard makes a rerun skip the ALTER; the SQLite script
            // below has no such guard.
            var t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'DropFraction'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [DropFraction] decimal(20, 2) not NULL default 0
END;
";
            rt.Add(t);



            return rt;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var rt = new List<UpdateDbScript>();

            var t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "DropFraction");
            t.script = @"
ALTER table OrderH add COLUMN DropFraction real NOT NULL DEFAULT 0;
";
            rt.Add(t);

            return rt;
        }
    }
}
