/*
 * Holds process-wide configuration as static state and creates database connections from it.
 */
using System.Security.Authentication;
using log4net.Core;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.SqlClient;
using Ralvario.Infrastructure.Common.Enums;
using System.Data.SQLite;

namespace Ralvario.Infrastructure.Common.Config
{
    public class StaticConfig
    {
        public static AppSetting Settings { get; set; }

        public static string AppConfigName;

        public static string ConfigDirectory;

        public static Level LogLevel = Level.Debug;

        /// <summary>
        /// Stays None until set; None counts as not QA in every environment check shown.
        /// </summary>
        public static RunEnvironmentTypeEnum Environment = RunEnvironmentTypeEnum.None;

        /// <summary>
        /// Settings must be assigned first; it is read on every call.
        /// </summary>
        public static IDbConnection GetDbConnection()
        {
            return GetDbConnection(Settings.DatabaseType, Settings.ConnectionString);
        }

        /// <summary>
        /// SqlServer and MySql get a new connection on each call, while Sqlite borrows from the
        /// shared pool and must be disposed to return it; any other type yields null.
        /// </summary>
        public static IDbConnection GetDbConnection(DatabaseTypeEnum dbType, string conString)
        {
            IDbConnection cn = null;
            if (dbType == DatabaseTypeEnum.SqlServer)
            {
                cn = new SqlConnection(conString);
            }
            else if (dbType == DatabaseTypeEnum.MySql)
            {
                cn = new MySqlConnection(conString);
            }
            else if(dbType == DatabaseTypeEnum.Sqlite)
            {
                cn = HostSqliteConnectPool.GetConnection(conString);
            }
            return cn;
        }
    }
}
