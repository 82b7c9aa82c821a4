/*
 * Reads and writes the schema version kept in the DBVersion table, opening a fresh connection from
 * StaticConfig for each call and disposing it afterwards.
 */
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Data.Repository.dbStructrue
{
    public class BaseUpdateStructure
    {

        public static IDbConnection GetDbConnection()
        {
            return StaticConfig.GetDbConnection();
        }

        /// <summary>
        /// 更新数据库版本
        /// </summary>
        /// <param name="version"></param>
        public static void UpdateDBVersion(decimal version)
        {
            var versionRead = $@"select DVersion from DBVersion";

            var insert = @"insert into DBVersion(DVersion) VALUES(@version)";

            var update = @"update DBVersion SET DVersion = @version";


            using (IDbConnection DB = GetDbConnection())
            {
                // QueryFirstOrDefault yields null when the table has no rows, which selects the
                // insert path. A row whose DVersion is NULL also yields null, so in that case a
                // second row is inserted.
                var res = DB.QueryFirstOrDefault<decimal?>(versionRead);
                if (res != null)
                {
                    LogHelper.Info("UpdateDBVersion " + update + ", version=" + version);
                    // The update has no WHERE clause, so it overwrites DVersion on every row.
                    DB.Execute(update, new { version });
                }
                else
                {
                    DB.Execute(insert, new { version });
                }
            }
        }

        /// <summary>
        /// Returns 0 when the table is empty, when the first value is NULL, or when any exception
        /// occurs, such as a missing table or a failed connection, because the catch swallows all
        /// errors.
        /// </summary>
        public static decimal GetDBVersionName()
        {
            try
            {
                var versionRead = $@"select DVersion from DBVersion";

                using (IDbConnection DB = GetDbConnection())
                {
                    var res = DB.Query<decimal?>(versionRead, buffered: true).FirstOrDefault();
                    if (res != null)
                    {
                        return res.Value;
                    }
                }
            }
            catch
            {

            }
            return 0;
        }
    }
}
