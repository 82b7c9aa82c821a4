using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ralvario.Tests.Server
{
    public class ServerTests
    {
        [Fact]
        public void ServerStartsOnAFreshDatabaseAndAnswersFromIt()
        {
            // The built server, started with a profile on a free port and its database in a folder of its own.
            string built = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../027_RalvarioQuokkaApi/bin/Debug/net10.0"));
            string profile = Path.Combine(built, "profilesettings.json");
            string shipped = File.ReadAllText(profile);
            string dir = Directory.CreateTempSubdirectory("ralvario-server-").FullName;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(profile,
                $"{{\"ProfileSetting\":{{\"MerchantId\":\"M0001\",\"BranchId\":\"B0001\",\"DBType\":\"2\",\"DataSource\":\"{dir}\",\"InitialCatalog\":\"quokka.db\",\"HttplistenPrefixes\":\"http://127.0.0.1:{port}/\"}}}}");

            using var server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(built, "Ralvario.Quokka.Api.dll")) { WorkingDirectory = dir });
            try
            {
                using var http = new HttpClient();
                string answer = null;
                for (int i = 0; i < 120 && answer == null; i++)
                {
                    try { answer = http.GetStringAsync($"http://127.0.0.1:{port}/Status/Version").Result; }
                    catch (AggregateException) { Thread.Sleep(500); }
                }
                Assert.StartsWith("Server is running,", answer);
                // The staff list is read from the fresh database, where the start seeded its supervisor.
                Assert.Contains("\"UserName\":\"SUPERVISOR\"", http.GetStringAsync($"http://127.0.0.1:{port}/api/auth/usernames").Result);
                // A page: the sign-in view, compiled into the program.
                Assert.Contains("<input name=\"UserName\"", http.GetStringAsync($"http://127.0.0.1:{port}/Account/Login").Result);
                // Pictures answer without a token; a staff token from no licensed machine does not reach
                // the tracking centre's routes on a branch server.
                Assert.Contains("\"Code\":\"1000\"", http.GetStringAsync($"http://127.0.0.1:{port}/api/image/picture-metas/1").Result);
                var login = http.PostAsync($"http://127.0.0.1:{port}/api/auth/login", new StringContent("{\"LoginType\":0,\"UserName\":\"SUPERVISOR\",\"Password\":\"0000\",\"MachineType\":-1}", Encoding.UTF8, "application/json")).Result;
                string token = (string)JObject.Parse(login.Content.ReadAsStringAsync().Result)["Data"]["Token"];
                foreach (var path in new[] { "/api/tracking/list", "/api/data/commands" })
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{port}{path}");
                    request.Headers.Add("Token", token);
                    Assert.Contains("\"Code\":\"1401\"", http.Send(request).Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                server.Kill(true);
                File.WriteAllText(profile, shipped);
            }
        }
    }
}
