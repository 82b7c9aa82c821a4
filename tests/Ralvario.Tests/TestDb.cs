using System.IO;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Tests
{
    /// <summary>
    /// Points StaticConfig at one SQLite file for the whole run: the program's pool keeps a single
    /// connection string.
    /// </summary>
    public static class TestDb
    {
        public static readonly string File = Path.Combine(Path.GetTempPath(), $"ralvario-tests-{System.Environment.ProcessId}.db");

        public static void Use(DeployTypeEnum deployType = DeployTypeEnum.Merchant)
        {
            StaticConfig.Settings = new AppSetting
            {
                DatabaseType = DatabaseTypeEnum.Sqlite,
                ConnectionString = $"Data Source={File}",
                DeployType = deployType
            };
        }

        public static void Exec(string sql)
        {
            Use();
            using var cn = StaticConfig.GetDbConnection();
            if (cn.State != System.Data.ConnectionState.Open) cn.Open();
            using var cmd = cn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
    }
}
