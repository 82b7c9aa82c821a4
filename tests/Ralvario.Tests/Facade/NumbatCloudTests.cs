using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Facade.MenuSync;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Xunit;

namespace Ralvario.Tests.Facade
{
    /// <summary>
    /// The branch config and cloud menu jobs of 014 against the management cloud stand-in
    /// (stubs/NumbatServer), started on free ports and pointed at through NumbatServiceUrl.
    /// </summary>
    public class NumbatCloudTests
    {
        private static readonly HttpClient Http = new HttpClient();

        private static StandIn Cloud(out string url)
        {
            var cloud = new StandIn("NumbatServer", "/headoffice/storage", "--Broker:Port=" + StandIn.FreePort());
            url = cloud.Url;
            // The settings as the server's profile and appsettings give them.
            QuokkaStaticConfig.Settings.NumbatServiceUrl = url;
            QuokkaStaticConfig.MerchantId = "m1";
            QuokkaStaticConfig.BranchId = "b1";
            return cloud;
        }

        private static string Send(HttpMethod method, string url, object body)
        {
            var r = Http.Send(new HttpRequestMessage(method, url) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") });
            var text = r.Content.ReadAsStringAsync().Result;
            Assert.True(r.IsSuccessStatusCode, (int)r.StatusCode + " " + text);
            return text;
        }

        [Fact]
        public void PushedConfigComesBackByTheSyncWithTheHeadOfficeChange()
        {
            var kernel = TestDb.Program();
            using var cloud = Cloud(out string url);
            try
            {
                // As the server's start: the branch's organization setting.
                OrgSettingManager.AddOrgSetting("m1", "b1", "token-b1", SysDeployModelEnum.LocalServerNormal);
                var methods = kernel.Get<IPaymentMethodRepository>();
                var code = methods.ListAll().First().Code;
                var facade = kernel.Get<SyncCloudConfigFacade>();
                facade.PushLocalConfigToCloud();

                // The head office renames one of the payment methods the branch pushed.
                var payments = (JArray)JObject.Parse(Http.GetStringAsync(url + "/headoffice/m1/b1/config").Result)["data"]["PaymentMethods"];
                payments.First(p => (string)p["Code"] == code)["Payment"] = "HQ CASH";
                Send(HttpMethod.Patch, url + "/headoffice/m1/b1/config", new { PaymentMethods = payments });

                SyncCloudConfigFacade.LastExcuteTime = 0;
                facade.SyncCloudData();
                Assert.Equal("HQ CASH", methods.GetById(code).Payment);
            }
            finally
            {
                cloud.Dispose();
            }
        }

        [Fact]
        public void TheTrackingCentreAppliesABranchsConfigToThatBranchsRowsAlone()
        {
            // The head office sets branch m1/b1's table sets, payment methods and (applied last, with
            // the other settings) default menu deals, taken from the cloud.
            using var cloud = new StandIn("NumbatServer", "/headoffice/storage", "--Broker:Port=" + StandIn.FreePort());
            Send(HttpMethod.Patch, cloud.Url + "/headoffice/m1/b1/config", new { BranchConfigType = 1, TableSets = new[] { new { TableNo = "C1", Description = "Cloud", PageFlag = 1 } }, PaymentMethods = new[] { new { Code = "CP1", Payment = "Cloud pay" } }, DefaultMenuDeals = new[] { new { MenuItemCode = "D1" } } });

            // The centre: the built server with DeployType Cloud and its scheduler on, on a free
            // port and a database of its own, its management cloud the stand-in.
            using var centre = Centre(cloud);
            using var db = new SQLiteConnection($"Data Source={Path.Combine(centre.Dir, "quokka.db")}");
            // The branch's setting, with no local server, and rows the centre received from it and
            // from branch m2/b2.
            db.Execute("INSERT INTO organizationsetting(MerId,BranId,EncryptSystemToken,Live,SysDeployModel,EnableServer) VALUES('m1','b1',@Token,1,2,1)", new { Token = DesHelper.DesEncrypt("token-b1") });
            db.Execute("INSERT INTO tableset(TableNo,Description,PageFlag,TMerchantId,TBranchId) VALUES('R1','Received',1,'m1','b1'),('O1','Other branch',1,'m2','b2')");
            db.Execute("INSERT INTO payment(Code,Payment,TMerchantId,TBranchId) VALUES('OP1','Other pay','m2','b2')");
            // Started again, the centre knows the branch and runs SyncCloudConfigJob at once.
            centre.Restart();
            for (int i = 0; i < 120 && db.QueryFirst<int>("SELECT count(*) FROM DefaultMenuDeal") == 0; i++) Thread.Sleep(500);
            Assert.Equal(new[] { "C1 m1 b1", "O1 m2 b2" }, db.Query<string>("SELECT TableNo||' '||TMerchantId||' '||TBranchId FROM tableset ORDER BY TableNo"));
            Assert.Equal(new[] { "CP1 m1 b1", "OP1 m2 b2" }, db.Query<string>("SELECT Code||' '||TMerchantId||' '||TBranchId FROM payment ORDER BY Code"));
            Assert.Equal(new[] { "D1 m1 b1" }, db.Query<string>("SELECT MenuItemCode||' '||TMerchantId||' '||TBranchId FROM DefaultMenuDeal"));
        }

        // A tracking centre (DeployType Cloud) with its scheduler on, its management cloud the stand-in.
        static BuiltServer Centre(StandIn cloud) => new BuiltServer(settings: shipped => shipped.Replace("\"DeployType\": \"Merchant\"", "\"DeployType\": \"Cloud\"").Replace("\"EnableScheduler\": false", "\"EnableScheduler\": true").Replace("http://127.0.0.1:9004", cloud.Url));

        [Fact]
        public void EachBranchWithoutALocalServerTakesItsOwnConfigTypeOnTheCentre()
        {
            // The head office holds branch m1/b1's config; m2/b2, which took the cloud's config
            // before, has none held now.
            using var cloud = new StandIn("NumbatServer", "/headoffice/storage", "--Broker:Port=" + StandIn.FreePort());
            Send(HttpMethod.Patch, cloud.Url + "/headoffice/m1/b1/config", new { BranchConfigType = 1, TableSets = new[] { new { TableNo = "C1", Description = "Cloud", PageFlag = 1 } } });
            using var centre = Centre(cloud);
            using var db = new SQLiteConnection($"Data Source={Path.Combine(centre.Dir, "quokka.db")}");
            db.Execute("INSERT INTO organizationsetting(MerId,BranId,EncryptSystemToken,Live,SysDeployModel,EnableServer,ConfigType) VALUES('m1','b1',@Token,1,2,1,0),('m2','b2',@Token,1,2,1,1)", new { Token = DesHelper.DesEncrypt("token") });
            // Started again, the centre runs SyncCloudConfigJob for both branches at once.
            centre.Restart();
            string Seen() => string.Join(", ", db.Query<string>("SELECT BranId||' '||ConfigType FROM organizationsetting ORDER BY BranId").Concat(db.Query<string>("SELECT TableNo||' '||TBranchId FROM tableset")));
            for (int i = 0; i < 120 && Seen() != "b1 1, b2 0, C1 b1"; i++) Thread.Sleep(500);
            Assert.Equal("b1 1, b2 0, C1 b1", Seen());
        }

        [Fact]
        public void AMenuVersionPublishedByTheHeadOfficeIsFoundStagedAndConfirmed()
        {
            var kernel = TestDb.Program();
            using var cloud = Cloud(out string url);
            try
            {
                // Due in an hour, so the job stages it and the confirm is left to the admin.
                var menu = JObject.FromObject(new CloudMenuContainer
                {
                    EffectiveTime = DateTime.Now.AddHours(1),
                    CategoryList = new List<MenuCategory> { new MenuCategory { Code = "NB", Category = "Cloud", Version = 1 } },
                    MenuItemList = new List<MenuItem> { new MenuItem { ItemCode = "NB1", Description1 = "Cloud soup", Price1 = 9.5m, Active = true, Version = 1 } },
                    CategoryMenuItemList = new List<CategoryMenuItem> { new CategoryMenuItem { Category = "NB", ItemCode = "NB1", Version = 1 } }
                });
                menu["VersionName"] = "Winter";
                var version = (string)JObject.Parse(Send(HttpMethod.Post, url + "/headoffice/m1/b1/menus", menu))["data"];

                var facade = kernel.Get<MenuSyncDealFacade>();
                facade.checkMenuProcess(false);
                var listed = facade.List().First();
                Assert.Equal((version, "Winter", false), (listed.MenuVersion, listed.VersionName, listed.IsActive));
                Assert.Equal(version, facade.hasNewVersion().MenuVersion);
                Assert.Null(kernel.Get<IMenuItemRepository>().GetById("NB1"));

                facade.confirmMenuUpdate();
                Assert.True(facade.List().First().IsActive);
                Assert.Equal("Cloud soup", kernel.Get<IMenuItemRepository>().GetById("NB1").Description1);
            }
            finally
            {
                cloud.Dispose();
            }
        }

        // The head office publishes a menu of one item, due in an hour.
        static void Publish(string url, string code, string name) => Send(HttpMethod.Post, url + "/headoffice/m1/b1/menus", JObject.FromObject(new CloudMenuContainer
        {
            EffectiveTime = DateTime.Now.AddHours(1),
            CategoryList = new List<MenuCategory> { new MenuCategory { Code = "N" + code, Category = "Cloud", Version = 1 } },
            MenuItemList = new List<MenuItem> { new MenuItem { ItemCode = code, Description1 = name, Price1 = 9.5m, Active = true, Version = 1 } },
            CategoryMenuItemList = new List<CategoryMenuItem> { new CategoryMenuItem { Category = "N" + code, ItemCode = code, Version = 1 } }
        }));

        // The branch's menu sync row as before any cloud menu, for the stand-in's versions 1, 2, ….
        static ICloudMenuSyncRepository NoCloudMenuYet(IKernel kernel)
        {
            var sync = kernel.Get<ICloudMenuSyncRepository>();
            var row = sync.GetMenu();
            (row.CurrentVersion, row.NextVersion) = ("0", "");
            sync.UpdateById(row, row.PId.ToString());
            return sync;
        }

        [Fact]
        public void AVersionThatCannotBeDownloadedIsNotMergedFromTheFileOfTheVersionBefore()
        {
            var kernel = TestDb.Program();
            using var cloud = Cloud(out string url);
            var sync = NoCloudMenuYet(kernel);
            var facade = kernel.Get<MenuSyncDealFacade>();
            // Version 1 is downloaded and staged; version 2 is found before 1 is due.
            Publish(url, "NS1", "Spring soup");
            facade.checkMenuProcess(false);
            Publish(url, "NS2", "Spring salad");
            facade.queryCloudVersion();

            // The update is forced while the cloud is down.
            cloud.Dispose();
            facade.checkMenuProcess(true);
            Assert.NotEqual("2", sync.GetMenu().CurrentVersion);
            Assert.Null(kernel.Get<IMenuItemRepository>().GetById("NS1"));
        }

        [Fact]
        public void AForcedUpdateOfAStageLeftUnmarkedKeepsTheDroppedItemInactive()
        {
            var kernel = TestDb.Program();
            using var cloud = Cloud(out string url);
            var sync = NoCloudMenuYet(kernel);
            var facade = kernel.Get<MenuSyncDealFacade>();
            Publish(url, "NR1", "Summer soup");
            facade.checkMenuProcess(false);
            facade.confirmMenuUpdate();

            // Version 2 drops the soup; its merge stops once the menu is staged, before the deal
            // methods are marked.
            Publish(url, "NR2", "Summer salad");
            facade.queryCloudVersion();
            var menu = JsonConvert.DeserializeObject<CloudMenuContainer>(File.ReadAllText(facade.DownloadCloudMenu(sync.GetMenu())), new DateTimeJsonConverter());
            menu.mapVersion();
            facade.backupMenus();
            facade.addPrepareMenus(menu);

            facade.checkMenuProcess(true);
            Assert.Equal("2", sync.GetMenu().CurrentVersion);
            Assert.Equal(false, kernel.Get<IMenuItemRepository>().GetById("NR1")?.Active);
        }

        [Fact]
        public void AMenuDateWrittenWithTheMenuDateConverterReadsBackTheSame()
        {
            var due = new DateTime(2024, 5, 1, 12, 30, 15, DateTimeKind.Local);
            var json = JsonConvert.SerializeObject(new CloudMenuContainer { EffectiveTime = due }, new DateTimeJsonConverter());
            Assert.Equal(due, JsonConvert.DeserializeObject<CloudMenuContainer>(json, new DateTimeJsonConverter()).EffectiveTime);
        }
    }
}
