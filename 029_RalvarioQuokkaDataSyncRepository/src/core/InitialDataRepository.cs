/*
 * Lists the user tables of the configured database and reads one table a page at a time into a
 * DataTable, with SQL chosen per DatabaseType among SQL Server, SQLite and an information_schema
 * dialect.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.DataSync.Service.Domain.Repository;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.DataSync.Repository.core
{
    /// <summary>
    /// 初始化同步仓储实现
    /// </summary>
    public class InitialDataRepository : AbstractRepository, IInitialDataRepository
    {
        /// <summary>
        /// 查询所有的表
        /// </summary>
        public IEnumerable<string> AllDBName()
        {
            using (var conn = GetDbConnection())
            {
                string sql = "";
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // Only user tables are listed: xtype 'U', with system-shipped objects
                    // excluded.
                    sql = "SELECT OBJECT_NAME (id) FROM sysobjects WHERE xtype = 'U' AND OBJECTPROPERTY (id, 'IsMSShipped') = 0";
                }
                else if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                {
                    sql = "select name from sqlite_master where type = 'table' and name not like 'sqlite_%'";
                }
                else
                {
                    sql = "select table_name from information_schema.tables where table_schema=@TableSchema";
                }
                // TableSchema is passed for every dialect, but only the information_schema query
                // refers to it.
                return conn.Query<string>(sql, new { TableSchema = QuokkaStaticConfig.TableSchema });
            }
        }
        /// <summary>
        /// 分页查询返回DataTabl
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="orderKey">排序字段</param>
        /// <param name="page">页</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns>数据结果集</returns>
        public DataTable ListSyncDataTable(string tableName, string orderKey, int page, int pageSize)
        {
            string sql = "";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                // page is zero-based. With pageSize 50, page 0 returns row numbers 1 to 50 and
                // page 2 returns 101 to 150. The result also carries the extra rownumber column.
                sql = $"select top {pageSize} * from (select row_number() over(order by {orderKey} asc) as rownumber,* from {tableName}) temp_row where rownumber>({page}*{pageSize})";
            }
            else
            {
                // Skips pageSize*page rows, then takes pageSize; page 2 with size 50 skips 100
                // rows, matching the SQL Server branch.
                sql = $"select * from {tableName} order by {orderKey} asc LIMIT {pageSize * page},{pageSize}";
            }

            using (var conn = GetDbConnection())
            {
                DataTable dt = new DataTable();
                // DataTable.Load reads the whole reader while the connection is still open.
                dt.Load(conn.ExecuteReader(sql));
                return dt;
            }
        }
    }
}
