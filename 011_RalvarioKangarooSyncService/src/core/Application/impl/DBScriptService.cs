/*
 * Generates INSERT statements that reproduce the current rows of a table, choosing a builder by
 * the configured database type; any other type yields an empty list. Both builders read the
 * table's rows and column metadata through IDBScriptRepository. GenerateColumnFactory turns each
 * row into key/value entries, which are joined into one statement per row. Values are concatenated
 * exactly as the factory returns them, so any quoting or formatting comes from the factory.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using Ralvario.Kangaroo.Sync.Service.Domain;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.core.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.Domain.Factory;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Service.core.Application.impl
{
    /// <summary>
    /// 脚本服务
    /// </summary>
    public class DBScriptService : IDBScriptService
    {
        [Ninject.Inject]
        public IBusinessDataRepository BusinessDataRepository { get; set; }

        [Ninject.Inject]
        public IDBScriptRepository DBScriptRepository { get; set; }

        
        /// <summary>
        /// This factory is created with the service rather than injected, and it is shared by every
        /// call on this instance.
        /// </summary>
        public GenerateColumnFactory generateColumnFactory = new GenerateColumnFactory();
        
        /// <summary>
        /// 生成脚本
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GenerateScript(string tableName)
        {
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType ==Ralvario.Infrastructure.Common.Enums.DatabaseTypeEnum.SqlServer)
            {
                return createSqlServerTableScript(tableName);
            }
            else if (Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DatabaseType ==Ralvario.Infrastructure.Common.Enums.DatabaseTypeEnum.Sqlite)
            {
                return createSqliteTableScript(tableName);
            }

            return new List<string>();
        }

        /// <summary>
        /// 脚本生成
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
 
        public List<string> createSqliteTableScript(string tableName)
        {

            List<string> insertQuery = new List<string>();

            // Each item of keyPairs stands for one row and is iterated as a list of entries with
            // Key as the column name and Value as the text to insert.
            List<KeyPairGeneric> keyPairs = generateColumnFactory.GetSqliteKeyPair(
                                    DBScriptRepository.GetDataTable(tableName), DBScriptRepository.GetTableColumns(tableName));

            string query = string.Empty;

            query = "insert into " + tableName + "(";

            keyPairs.ForEach(p =>
            {
                p.ForEach(q =>
                {
                    // The comma is left out for the entry that equals the list's last one; for
                    // example, keys A, B and C give "A,B,C".
                    query += q.Key + (q != p.Last() ? "," : string.Empty);
                });

                query += ") values(";

                p.ForEach(q =>
                {
                    query += q.Value + ( q != p.Last() ? "," : string.Empty);
                });

                query += ");";

                insertQuery.Add(query);
                // The buffer is reset so the next row starts a fresh statement.
                query = "insert into " + tableName + "(";

            }); 

            if (insertQuery.Count() == 1)
            {
                insertQuery.Clear();

            }
            return insertQuery;
            
        }

        public List<string> createSqlServerTableScript(string tableName)
        {
            
 
            List<string> insertQuery = new List<string>();
            // The system-object lookup supplies the table's numeric id, which is needed to fetch
            // its column definitions. When there is no match the method returns null rather than
            // an empty list.
            DataTable dt = DBScriptRepository.GetSystemObject(tableName);
            if (dt != null && dt.Rows.Count > 0)
            {

                string query = string.Empty;
                // Only the first matching row's id column is used.
                int id = dt.Rows[0].Field<int>("id");
               

                List<KeyPairGeneric> keyPairs = generateColumnFactory.GetKeyPair(
                                        DBScriptRepository.GetDataTable(tableName), DBScriptRepository.GetSystemColumns(id));

                if (keyPairs != null && keyPairs.Count() > 0)
                {
                    // identity_insert ON lets the following statements write explicit values into
                    // an identity column, and it comes before every insert.
                    insertQuery.Add("set identity_insert " + tableName + " ON;");
                }

                query = "insert into " + tableName + "(";

                keyPairs.ForEach(p =>
                {
                    p.ForEach(q =>
                    {
                        query += q.Key + (q != p.Last() ? "," : string.Empty);
                    });

                    query += ") values(";

                    p.ForEach(q =>
                    {
                        query +=  q.Value + ( q != p.Last() ? "," : string.Empty);
                    });

                    query += ");";

                    insertQuery.Add(query);
                    // The buffer is reset so the next row starts a fresh statement.
                    query = "insert into " + tableName + "(";

                });

                // With at least one row the list holds the ON line plus the inserts, so OFF is
                // appended to close it. With no rows the list is emptied.
                if (insertQuery.Count() > 1)
                {
                    insertQuery.Add("set identity_insert " + tableName + " OFF;");
                }
                else
                {
                    insertQuery.Clear();
                }
            }
            else
            {
                return null;
            }

            return insertQuery;
        }
    }
}
