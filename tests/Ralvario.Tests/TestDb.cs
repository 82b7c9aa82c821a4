using System.IO;
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Kernel;

namespace Ralvario.Tests
{
    /// <summary>
    /// Points StaticConfig at one SQLite file for the whole run: the program's pool keeps a single
    /// connection string.
    /// </summary>
    public static class TestDb
    {
        public static readonly string File = Path.Combine(Path.GetTempPath(), $"ralvario-tests-{System.Environment.ProcessId}.db");

        private static readonly object LockObj = new object();
        private static bool programReady;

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

        /// <summary>
        /// Joins the program as the server's start does: the kernel of 014, the schema brought to
        /// the current version by the upgrade path, and the initial data seeded; once per run.
        /// Returns the kernel, with the request context set to merchant m1, branch b1.
        /// </summary>
        public static IKernel Program()
        {
            lock (LockObj)
            {
                Use();
                QuokkaStaticConfig.DeployType = DeployTypeEnum.Merchant;
                QuokkaStaticConfig.Settings ??= new QuokkaAppSetting { DatabaseType = DatabaseTypeEnum.Sqlite, ConnectionString = StaticConfig.Settings.ConnectionString, DeployType = DeployTypeEnum.Merchant };
                RequestContext.SetValue("m1", "b1");
                if (!programReady)
                {
                    // As the server's Startup does: the facade kernel, joined by the sync facade's bindings.
                    InjectUtility.CreateKernel();
                    Ralvario.Kangaroo.Sync.Facade.Kernel.InjectUtility.CreateKernel();
                    // As the server's start: GBK for printer and terminal text, and (UseEventBus) a
                    // data change clears the cached lists.
                    System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                    EventBus.Instance.Subscribe<CacheRelateDataChangedEvent>(StaticUtility.Kernel.Get<CleanCacheHandler>());
                    var upgrade = StaticUtility.Kernel.Get<UpgradeFacade>();
                    upgrade.UpgradeStructure();
                    upgrade.CheckInitialData();
                    programReady = true;
                }
                return StaticUtility.Kernel;
            }
        }
    }
}
