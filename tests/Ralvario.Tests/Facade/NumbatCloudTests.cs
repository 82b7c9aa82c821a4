using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Enums;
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

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process StandIn(out string url)
        {
            url = "http://127.0.0.1:" + FreePort();
            var start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/NumbatServer/bin/Debug/net10.0/NumbatServer.dll")));
            foreach (var arg in new[] { "--urls", url, "--Broker:Port=" + FreePort(), "--Logging:LogLevel:Default=Warning" }) start.ArgumentList.Add(arg);
            var process = Process.Start(start);
            for (int i = 0; i < 120; i++)
            {
                try { Http.GetStringAsync(url + "/headoffice/storage").Wait(); break; }
                catch (AggregateException) { Thread.Sleep(250); }
            }
            // The settings as the server's profile and appsettings give them.
            QuokkaStaticConfig.Settings.NumbatServiceUrl = url;
            QuokkaStaticConfig.MerchantId = "m1";
            QuokkaStaticConfig.BranchId = "b1";
            return process;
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
            using var cloud = StandIn(out string url);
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
                cloud.Kill(true);
            }
        }

        [Fact]
        public void AMenuVersionPublishedByTheHeadOfficeIsFoundStagedAndConfirmed()
        {
            var kernel = TestDb.Program();
            using var cloud = StandIn(out string url);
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
                cloud.Kill(true);
            }
        }
    }
}
