/*
 * Reads schema text, catalog rows and table contents into strings and DataTables, choosing SQL
 * Server or SQLite queries by the configured database type. Every query runs on a fresh connection
 * that is disposed before the result is returned. GetSystemObject and GetSystemColumns query SQL
 * Server's sysobjects and syscolumns with no SQLite branch; the id of a table's sysobjects row is
 * the key GetSystemColumns takes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Kangaroo.Sync.Service.core.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository.core
{
    /// <summary>
    /// Reads table data and the column metadata that the backup insert scripts are built from:
    /// sysobjects/syscolumns on SQL Server, pragma_table_info on SQLite.
    /// </summary>
    public class DBScriptRepository : AbstractRepository, IDBScriptRepository
    {
        private DataTable LoadTable(string sql, object param = null)
        {
            // DataTable.Load reads the whole result while the connection is still open, so the
            // table stays usable after the using block closes it.
            using (IDbConnection conn = GetDbConnection())
            {
                DataTable dataTable = new DataTable();
                dataTable.Load(conn.ExecuteReader(sql, param));
                return dataTable;
            }
        }

        private static bool IsSqlite()
        {
            return StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite;
        }

        /// <summary>
        /// The CREATE statements of all user tables, one per line.
        /// </summary>
        public string ScriptDatabase()
        {
            using (IDbConnection conn = GetDbConnection())
            {
                if (IsSqlite())
                {
                    // sqlite_master also holds index, view and trigger statements; internal
                    // sqlite_ objects and entries with no SQL text are left out. Statements are
                    // joined by a semicolon and newline with a closing semicolon, so two
                    // statements A and B become A; on one line and B; on the next.
                    return string.Join(";" + Environment.NewLine, conn.Query<string>("select sql from sqlite_master where sql is not null and name not like 'sqlite_%'")) + ";";
                }
                var builder = new StringBuilder();
                // Only base tables, not views, are scripted; ordering by table and
                // ORDINAL_POSITION keeps each table's columns in their defined order through
                // GroupBy. The output carries names, types and nullability only.
                var columns = conn.Query("select TABLE_NAME, COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME in (select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_TYPE='BASE TABLE') order by TABLE_NAME, ORDINAL_POSITION");
                foreach (var table in columns.GroupBy(c => (string)c.TABLE_NAME))
                {
                    var defs = table.Select(c =>
                    {
                        string type = c.DATA_TYPE;
                        // A length of -1 stands for max: nvarchar with length 50 gives
                        // nvarchar(50), varchar with -1 gives varchar(max), decimal with precision
                        // 18 and scale 2 gives decimal(18,2), and int stays bare.
                        if (c.CHARACTER_MAXIMUM_LENGTH != null)
                            type += "(" + ((int)c.CHARACTER_MAXIMUM_LENGTH == -1 ? "max" : c.CHARACTER_MAXIMUM_LENGTH.ToString()) + ")";
                        else if (type == "decimal" || type == "numeric")
                            type += "(" + c.NUMERIC_PRECISION + "," + c.NUMERIC_SCALE + ")";
                        return "[" + c.COLUMN_NAME + "] " + type + ((string)c.IS_NULLABLE == "YES" ? " NULL" : " NOT NULL");
                    });
                    builder.AppendLine("CREATE TABLE [" + table.Key + "](" + string.Join(",", defs) + ");");
                }
                return builder.ToString();
            }
        }

        public DataTable GetSystemObject(string tableName)
        {
            return LoadTable("select * from sysobjects where name=@TableName and xtype='U'", new { TableName = tableName });
        }

        public DataTable GetSystemColumns(int id)
        {
            return LoadTable("select * from syscolumns where id=@Id order by colid", new { Id = id });
        }

        public DataTable GetDataTable(string tableName)
        {
            // A table name cannot be a parameter, so it is placed in the text.
            return LoadTable(string.Format("SELECT * FROM {0}", tableName));
        }

        public DataTable GetDataTableByQuery(string query)
        {
            // Runs the given text as is, without parameters.
            return LoadTable(query);
        }

        /// <summary>
        /// One row per column with its name and type.
        /// </summary>
        public DataTable GetTableColumns(string tableName)
        {
            // Both branches name the result columns name and type, so callers read one shape on
            // either database.
            if (IsSqlite())
            {
                return LoadTable("select name, type from pragma_table_info(@TableName)", new { TableName = tableName });
            }
            return LoadTable("select COLUMN_NAME as name, DATA_TYPE as type from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME=@TableName order by ORDINAL_POSITION", new { TableName = tableName });
        }
    }
}
