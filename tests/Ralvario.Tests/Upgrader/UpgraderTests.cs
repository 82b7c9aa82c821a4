/*
 * Runs UpgraderExecutor against a temporary config folder and an install folder whose app.txt is
 * registered at version 1, with the new version's zip served by a local HttpListener. The first
 * test expects the zip's files to replace and extend the install folder and the registered version
 * to become 2 and 2.0. The second test keeps a process with the app's name running and expects
 * nothing to change. Install repoints StaticConfig.ConfigDirectory, so each test gets a fresh
 * config.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using Ralvario.ConsoleUpgrader;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.LocalConfig;
using Xunit;

namespace Ralvario.Tests.Upgrader
{
    public class UpgraderTests
    {
        [Fact]
        public void UpgradesTheInstallFolderFromAServedZip()
        {
            var install = Install("RalvarioTestApp");
            using (var server = Serve(out var url))
                new UpgraderExecutor().Excute(new[] { "RalvarioTestApp", "2", "2.0", url });

            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "app.txt")));
            Assert.True(File.Exists(Path.Combine(install, "lib", "extra.txt")));
            var item = ConfigManager.SetupConfig().SetupItems.Single();
            Assert.Equal(2, item.VersionValue);
            Assert.Equal("2.0", item.VersionName);
        }

        [Fact]
        public void RefusesWhileTheAppIsRunning()
        {
            var install = Install("sleep");
            // A running sleep process carries the registered name, so the upgrader finds the app
            // running.
            using (var sleep = Process.Start("sleep", "30"))
            using (var server = Serve(out var url))
            {
                new UpgraderExecutor().Excute(new[] { "sleep", "2", "2.0", url });

                // Checked before Kill, so the assert shows the upgrader left the running process
                // alone.
                Assert.False(sleep.HasExited);
                sleep.Kill();
            }
            Assert.Equal("old", File.ReadAllText(Path.Combine(install, "app.txt")));
            Assert.Equal(1, ConfigManager.SetupConfig().SetupItems.Single().VersionValue);
        }

        // A config folder of its own, registering the app at version 1 in an install folder.
        static string Install(string processName)
        {
            var root = Directory.CreateTempSubdirectory("upgrader").FullName;
            StaticConfig.ConfigDirectory = Path.Combine(root, "config");
            var install = Directory.CreateDirectory(Path.Combine(root, "install")).FullName;
            File.WriteAllText(Path.Combine(install, "app.txt"), "old");
            // Registers app.txt as the app's file; the first test expects the zip to unpack into
            // that file's folder.
            ConfigManager.RegisterNewApp(processName, SetupAppTypeEnum.NormalExe, Path.Combine(install, "app.txt"));
            var setupConfig = ConfigManager.SetupConfig();
            setupConfig.SetupItems[0].VersionValue = 1;
            setupConfig.SetupItems[0].VersionName = "1.0";
            ConfigManager.UpdateSetupConfig(setupConfig);
            return install;
        }

        // Serves a zip of the new version on 127.0.0.1 until disposed.
        static HttpListener Serve(out string url)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("app.txt").Open())) writer.Write("new");
                using (var writer = new StreamWriter(archive.CreateEntry("lib/extra.txt").Open())) writer.Write("extra");
            }
            // Port 0 picks a free port for the URL; the port is freed before HttpListener binds
            // it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/app.zip";
            port.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url.Replace("app.zip", ""));
            listener.Start();
            // Every request under the prefix gets the whole zip, until the listener stops.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    context.Response.ContentLength64 = zip.Length;
                    context.Response.OutputStream.Write(zip.ToArray());
                    context.Response.Close();
                }
            });
            return listener;
        }
    }
}
