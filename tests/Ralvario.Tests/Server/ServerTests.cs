using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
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
            }
            finally
            {
                server.Kill(true);
                File.WriteAllText(profile, shipped);
            }
        }
    }
}
