using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace Ralvario.Tests
{
    /// <summary>
    /// The built server (027) as its own process: a profile on a free port with its database in a
    /// folder of its own (with a merchant and branch where given), appsettings.json as the settings
    /// function makes it of the shipped one; ready once it answers. It ends, and the shipped files
    /// come back, when disposed.
    /// </summary>
    public class BuiltServer : IDisposable
    {
        private static readonly string Built = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../027_RalvarioQuokkaApi/bin/Debug/net10.0"));
        private readonly string profile = Path.Combine(Built, "profilesettings.json"), appsettings = Path.Combine(Built, "appsettings.json");
        private readonly string shippedProfile, shippedSettings;
        private Process process;

        public BuiltServer(string merchantId = null, string branchId = null, Func<string, string> settings = null)
        {
            (shippedProfile, shippedSettings) = (File.ReadAllText(profile), File.ReadAllText(appsettings));
            Dir = Directory.CreateTempSubdirectory("ralvario-server-").FullName;
            Url = "http://127.0.0.1:" + StandIn.FreePort();
            string ids = merchantId == null ? "" : $"\"MerchantId\":\"{merchantId}\",\"BranchId\":\"{branchId}\",";
            File.WriteAllText(profile, $"{{\"ProfileSetting\":{{{ids}\"DBType\":\"2\",\"DataSource\":\"{Dir}\",\"InitialCatalog\":\"quokka.db\",\"HttplistenPrefixes\":\"{Url}/\"}}}}");
            if (settings != null) File.WriteAllText(appsettings, settings(shippedSettings));
            Start();
        }

        public string Url { get; }

        /// <summary>The folder of its database, quokka.db.</summary>
        public string Dir { get; }

        /// <summary>Its appsettings.json, read again when the server restarts its host.</summary>
        public string Settings => appsettings;

        /// <summary>Ends the server and starts it again on the same files.</summary>
        public void Restart()
        {
            process.Kill(true);
            process.WaitForExit();
            Start();
        }

        private void Start()
        {
            process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(Built, "Ralvario.Quokka.Api.dll")) { WorkingDirectory = Dir });
            using var http = new HttpClient();
            for (int i = 0; i < 120; i++)
            {
                try { http.GetStringAsync(Url + "/Status/Version").Wait(); return; }
                catch (AggregateException) { Thread.Sleep(500); }
            }
        }

        public void Dispose()
        {
            process.Kill(true);
            File.WriteAllText(profile, shippedProfile);
            File.WriteAllText(appsettings, shippedSettings);
        }
    }
}
