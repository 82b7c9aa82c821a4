/*
 * Builds SQL Server statements that give the OrderHDraft, OrderIDraft and OrderOpRecord tables a
 * PId identity column. Where a table has no primary key yet, they then make PId its primary key.
 * Both templates are filled by String.Format with the table name, and every statement is guarded,
 * so a rerun changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Quokka.Data.Service;
using System.Data.Common;
using System.Collections;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_07_03 : ISqlMigration
    {
        /// <summary>
        /// Adds PId as bigint IDENTITY(1,1), which numbers existing rows as it is added. It fails
        /// if the table already has another identity column, since SQL Server allows one per table.
        /// </summary>
        private string existSqlFormat = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = '{0}' AND [COLUMN_NAME] = 'PId'
				) 
BEGIN 
	ALTER TABLE [dbo].[{0}] ADD [PId] bigint IDENTITY(1,1) NOT NULL
END
";

        /// <summary>
        /// Checks the sysobjects, sysindexes and sysindexkeys views for any primary key on the
        /// table, so a table already keyed on another column is left alone.
        /// </summary>
        private string pkSqlFormat = @"
if not exists (select COL_NAME(object_id('{0}'),c.colid)
                        from sysobjects a,sysindexes b, sysindexkeys c
                         where a.name = b.name and b.id = c.id and b.indid = c.indid
                        and a.xtype = 'PK' and a.parent_obj = object_id('{0}')
                        and c.id = object_id('{0}'))
begin
     ALTER TABLE dbo.{0} ADD CONSTRAINT PK_{0}_PId_SS PRIMARY KEY(PId)
end
";

        public decimal GetCurrentVersion()
        {
            return 207.32M;
        }

        public IList<string> GetSqlServerSql()
        {
            var rt = new List<string>();
            var tbname = "OrderHDraft";
            // Any literal brace added to either template must be doubled, or String.Format throws
            // a FormatException.
            var t = String.Format(existSqlFormat, tbname);
            rt.Add(t);
            
            tbname = "OrderIDraft";
            t = String.Format(existSqlFormat, tbname);
            rt.Add(t);

            tbname = "OrderOpRecord";
            t = String.Format(existSqlFormat, tbname);
            rt.Add(t);

            // The key statements come after all three column statements because PRIMARY KEY(PId)
            // needs the column to exist.
            tbname = "OrderHDraft";
            t = String.Format(pkSqlFormat, tbname);
            rt.Add(t);

            tbname = "OrderIDraft";
            t = String.Format(pkSqlFormat, tbname);
            rt.Add(t);

            tbname = "OrderOpRecord";
            t = String.Format(pkSqlFormat, tbname);
            rt.Add(t);

            return rt;
        }

    }
}
