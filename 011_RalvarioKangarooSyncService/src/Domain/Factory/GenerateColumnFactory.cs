/*
 * Turns the rows of a DataTable into lists of pairs, one KeyPairGeneric per row, each pair holding
 * a column name and an SQL literal, for SQL Server or SQLite. Each public method reads a schema
 * table into a dictionary from column name to whether the column is numeric. It then emits a pair
 * for each schema column that the source row also has. Text is quoted with single quotes doubled,
 * numbers stay bare, booleans in numeric columns become 0 or 1, and missing values become NULL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Factory
{
    public class GenerateColumnFactory
    {
        /// <summary>
        /// SQL Server 数据类型
        /// </summary>
        private static readonly int[] NumericTypes = { 48, 52, 56, 62, 104, 106, 108, 127 };

        /// <summary>
        /// Sqlite 数据类型
        /// </summary>
        private static readonly string[] SqliteNumericTypes = { "real", "integer" };

        /// <summary>
        /// 取出 Sqlite 的 KeyPair
        /// </summary>
        public List<KeyPairGeneric> GetSqliteKeyPair(DataTable source,
            DataTable columns)
        {
            List<KeyPairGeneric> list = new List<KeyPairGeneric>();

            // 取得数据列的数字属性
            Dictionary<string, bool> columnsProperties = GetSqliteColumnsProperties(columns);

            foreach (DataRow sr in source.Rows)
            {
                KeyPairGeneric kpg = new KeyPairGeneric();
                foreach (KeyValuePair<string, bool> kvp in columnsProperties)
                {
                    // Schema columns that the source lacks are skipped, so a row can hold fewer
                    // pairs than the schema has columns.
                    if (source.Columns.Contains(kvp.Key))
                    {
                        KeyPair kp = new KeyPair();
                        kp.Key = kvp.Key;

                        // Examples: the text O'Brien becomes 'O''Brien', a numeric 12.5 stays
                        // 12.5, and a DBNull becomes empty here and NULL below.
                        string val = sr.IsNull(kvp.Key) ? "" : !kvp.Value ?
                            "'" + sr[kvp.Key]?.ToString()?.Replace("'", "''") + "'" : sr[kvp.Key]?.ToString() ?? "";

                        // Only numeric columns are affected; a text column holding True has
                        // already been quoted as 'True' and keeps that value.
                        val = (kvp.Value && val == "False") ? "0" :
                            (kvp.Value && val == "True") ? "1" : val;

                        // Sqlite Nullable类型插入 NULL 值，不能直接 ''
                        if (String.IsNullOrEmpty(val))
                        {
                            // A text column holding an empty string gives '' and keeps it, because
                            // quoting made it non-empty; only nulls and empty numeric values reach
                            // this line.
                            val = "NULL";
                        }

                        kp.Value = val;
                        kpg.Add(kp);
                    }
                }
                list.Add(kpg);
            }
            return list;
        }

        /// <summary>
        /// 取出 SQL Server 的 KeyPair
        /// </summary>
        public List<KeyPairGeneric> GetKeyPair(DataTable source,
            DataTable columns)
        {
            List<KeyPairGeneric> list = new List<KeyPairGeneric>();

            // 取得数据列的数字属性
            Dictionary<string, bool> columnsProperties = GetColumnsProperties(columns);

            foreach (DataRow sr in source.Rows)
            {
                KeyPairGeneric kpg = new KeyPairGeneric();
                foreach (KeyValuePair<string, bool> kvp in columnsProperties)
                {
                    if (source.Columns.Contains(kvp.Key))
                    {
                        KeyPair kp = new KeyPair();
                        kp.Key = kvp.Key;

                        // These are the same literal rules as in the SQLite path; the two methods
                        // differ only in how they read the schema.
                        string val = sr.IsNull(kvp.Key) ? "" : !kvp.Value ?
                            "'" + sr[kvp.Key]?.ToString()?.Replace("'", "''") + "'" : sr[kvp.Key]?.ToString() ?? "";

                        val = (kvp.Value && val == "False") ? "0" :
                            (kvp.Value && val == "True") ? "1" : val;

                        // NUll 值，全部插入 null 值
                        if (String.IsNullOrEmpty(val))
                        {
                            val = "NULL";
                        }

                        kp.Value = val;
                        kpg.Add(kp);
                    }
                }
                list.Add(kpg);
            }
            return list;
        }

        /// <summary>
        /// 取得指定表的列名字典
        /// </summary>
        private Dictionary<string, bool> GetColumnsProperties(DataTable columns)
        {
            Dictionary<string, bool> columnProperties = new Dictionary<string, bool>();

            foreach (DataRow row in columns.Rows)
            {
                // Reads each schema row's name and its byte xtype; a repeated column name makes
                // Dictionary.Add throw ArgumentException.
                columnProperties.Add(row.Field<string>("name"),
                    NumericTypes.Contains(
                        int.Parse(row.Field<byte>("xtype").ToString())
                    ));
            }
            return columnProperties;
        }

        /// <summary>
        /// 取得指定表的列名字典
        /// </summary>
        private Dictionary<string, bool> GetSqliteColumnsProperties(DataTable columns)
        {
            Dictionary<string, bool> columnProperties = new Dictionary<string, bool>();

            foreach (DataRow row in columns.Rows)
            {
                // Reads the declared type text; a repeated name throws here, as in the SQL Server
                // variant.
                columnProperties.Add(row.Field<string>("name"),
                    SqliteNumericTypes.Contains(
                        row.Field<string>("type").ToString().ToLower()
                    ));
            }
            return columnProperties;
        }
    }
}
