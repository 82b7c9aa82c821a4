using System;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Events;
using Ralvario.Quokka.Facade.Kernel;

namespace Ralvario.Quokka.Admin.Desktop
{
    static class Program
    {
        /// <summary>
        /// Start of the admin desk: STAFF_NAME PASSWORD of an enabled account. The database is the
        /// one named in profilesettings.json beside the program, as for the server.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var profile = QuokkaProfileSetting.Load()?.ProfileSetting;
            if (profile == null)
            {
                MessageBox.Show("profilesettings.json is missing beside the program.");
                return;
            }
            // The desk works on the site's own database, as the local server does (Merchant).
            QuokkaStaticConfig.DeployType = DeployTypeEnum.Merchant;
            StaticConfig.Settings = new AppSetting
            {
                DatabaseType = profile.DatabaseType,
                ConnectionString = profile.BuildConnectionString(),
                DeployType = DeployTypeEnum.Merchant
            };
            QuokkaStaticConfig.TableSchema = profile.InitialCatalog;
            // The site's merchant and branch, which every repository reads on this (the UI) thread.
            RequestContext.SetValue(profile.MerchantId, profile.BranchId);
            InjectUtility.CreateKernel();
            // As the server's UseEventBus: a data change clears the cached lists.
            EventBus.Instance.Subscribe<CacheRelateDataChangedEvent>(StaticUtility.Kernel.Get<CleanCacheHandler>());

            // The desk shows the rights of the signed-in account, so it opens only for one.
            if (args.Length < 2 || !StaticUtility.Kernel.Get<AdminAuthFacade>().Login(args[0], args[1]))
            {
                MessageBox.Show("Start with the staff name and password of an enabled account.");
                return;
            }
            DeskUtility.LoginUserName = args[0];
            Application.Run(StaticUtility.Kernel.Get<FrmAdminDesk>());
            HostSqliteConnectPool.StopPool();
        }
    }
}
