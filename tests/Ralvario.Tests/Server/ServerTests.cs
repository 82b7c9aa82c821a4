using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ralvario.Tests.Server
{
    public class ServerTests
    {
        /// <summary>
        /// The built server on a fresh database; once it answers, check gets its address and the server ends.
        /// </summary>
        private static void WithServer(Action<string> check)
        {
            using var server = new BuiltServer("M0001", "B0001");
            check(server.Url);
        }

        [Fact]
        public void ServerStartsOnAFreshDatabaseAndAnswersFromIt()
        {
            WithServer(url =>
            {
                using var http = new HttpClient();
                Assert.StartsWith("Server is running,", http.GetStringAsync(url + "/Status/Version").Result);
                // The staff list is read from the fresh database, where the start seeded its supervisor.
                Assert.Contains("\"UserName\":\"SUPERVISOR\"", http.GetStringAsync(url + "/api/auth/usernames").Result);
                // A page: the sign-in view, compiled into the program.
                Assert.Contains("<input name=\"UserName\"", http.GetStringAsync(url + "/Account/Login").Result);
                // Pictures answer without a token; a staff token from no licensed machine does not reach
                // the tracking centre's routes on a branch server.
                Assert.Contains("\"Code\":\"1000\"", http.GetStringAsync(url + "/api/image/picture-metas/1").Result);
                var login = http.PostAsync(url + "/api/auth/login", new StringContent("{\"LoginType\":0,\"UserName\":\"SUPERVISOR\",\"Password\":\"0000\",\"MachineType\":-1}", Encoding.UTF8, "application/json")).Result;
                string token = (string)JObject.Parse(login.Content.ReadAsStringAsync().Result)["Data"]["Token"];
                foreach (var path in new[] { "/api/tracking/list", "/api/data/commands" })
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, url + path);
                    request.Headers.Add("Token", token);
                    Assert.Contains("\"Code\":\"1401\"", http.Send(request).Content.ReadAsStringAsync().Result);
                }
            });
        }

        [Fact]
        public void RestartStartAndReloadDbAnswerOnlyASignedInMerchant()
        {
            using var cloud = new StandIn("KangarooServer", "/api/vs/connect-test/test");
            using var server = new BuiltServer("M0001", "B0001", shipped => shipped.Replace("http://127.0.0.1:9006", cloud.Url));
            using var http = new HttpClient();
            foreach (var path in new[] { "/Status/Restart", "/Status/Start", "/Status/ReloadDb" })
                Assert.Equal("NOT ALLOW", http.GetStringAsync(server.Url + path).Result);
            // Signed in at /Account/Login with the merchant's cloud account, the same client's cookie
            // reaches them (Start leaves the running server as it is).
            http.PostAsync(server.Url + "/Account/Login", new FormUrlEncodedContent(new Dictionary<string, string> { ["UserName"] = "demo@example.com", ["Password"] = "demo123" })).Result.EnsureSuccessStatusCode();
            Assert.Equal("Start", http.GetStringAsync(server.Url + "/Status/Start").Result);
        }

        [Fact]
        public void AServerStartedBeforeItsDeployTypeUpgradesItsDatabaseWhenInstalledAndRestarted()
        {
            using var server = new BuiltServer("M0001", "B0001", shipped => shipped.Replace("\"DeployType\": \"Merchant\"", "\"DeployType\": \"None\""));
            using var http = new HttpClient();
            File.WriteAllText(server.Settings, File.ReadAllText(server.Settings).Replace("\"DeployType\": \"None\"", "\"DeployType\": \"Merchant\""));
            // Saving the install page's profile restarts the host in the same process.
            http.PostAsync(server.Url + "/Install/SaveSetting", new FormUrlEncodedContent(new Dictionary<string, string> { ["MerchantId"] = "M0001", ["BranchId"] = "B0001", ["SystemToken"] = "T1", ["DBType"] = "2", ["DataSource"] = server.Dir, ["InitialCatalog"] = "quokka.db", ["HttplistenPrefixes"] = server.Url + "/" })).Result.EnsureSuccessStatusCode();
            string staff = "";
            for (int i = 0; i < 60 && !staff.Contains("SUPERVISOR"); i++, Thread.Sleep(500))
                try { staff = http.GetStringAsync(server.Url + "/api/auth/usernames").Result; } catch (AggregateException) { }
            // The restart upgraded the database and seeded its supervisor.
            Assert.Contains("\"UserName\":\"SUPERVISOR\"", staff);
        }

        [Fact]
        public void TheTerminalHubAnswersOnlyTheTillThatAsked()
        {
            WithServer(url =>
            {
                // Two tills on the hub, as the terminal pages open it (SignalR's JSON protocol over long polling).
                using var http = new HttpClient();
                var first = new HubTill(http, url, "POS1");
                var second = new HubTill(http, url, "POS2");
                first.Send("ASK-1");
                Assert.Contains("commandCode:ASK-1", Assert.Single(first.Receive()));
                second.Send("ASK-2");
                Assert.Contains("commandCode:ASK-2", Assert.Single(second.Receive()));
            });
        }

        /// <summary>
        /// A till's connection to the /efthub hub, as _EftScript.cshtml opens it.
        /// </summary>
        private class HubTill
        {
            private readonly HttpClient http;
            private readonly string url;
            private readonly string machineId;

            public HubTill(HttpClient http, string server, string machineId)
            {
                this.http = http;
                this.machineId = machineId;
                var negotiated = JObject.Parse(http.PostAsync(server + "/efthub/negotiate?MachineId=" + machineId, null).Result.Content.ReadAsStringAsync().Result);
                url = server + "/efthub?MachineId=" + machineId + "&id=" + Uri.EscapeDataString((string)negotiated["connectionId"]);
                http.GetAsync(url).Result.EnsureSuccessStatusCode();
                Post(new { protocol = "json", version = 1 });
            }

            private void Post(object message) =>
                http.PostAsync(url, new StringContent(JsonConvert.SerializeObject(message) + "\u001e")).Result.EnsureSuccessStatusCode();

            /// <summary>A command of the terminal page, to which the server answers.</summary>
            public void Send(string commandCode) =>
                Post(new { type = 1, target = "SendMessage", arguments = new object[] { "", "", machineId, commandCode, "{}", 1 } });

            /// <summary>The messages of the first poll that brings any.</summary>
            public List<string> Receive()
            {
                for (int i = 0; i < 10; i++)
                {
                    var messages = http.GetStringAsync(url).Result.Split('\u001e', StringSplitOptions.RemoveEmptyEntries)
                        .Select(JObject.Parse).Where(m => (int?)m["type"] == 1 && (string)m["target"] == "addMessage")
                        .Select(m => (string)m["arguments"][2]).ToList();
                    if (messages.Count > 0) return messages;
                }
                return new List<string>();
            }
        }
    }
}
