/*
 * Starts a built project from stubs/ as a child dotnet process on a free loopback port, then waits
 * until a GET of probePath succeeds. If 120 polls, 250 ms apart, all fail, it kills the process
 * tree and throws. Dispose kills the tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Ralvario.Tests
{
    /// <summary>
    /// A stand-in of stubs/ (the project named) as its own process on a free port, ready once
    /// probePath answers; it ends when disposed.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn(string project, string probePath, params string[] args)
        {
            Url = "http://127.0.0.1:" + FreePort();
            var start = new ProcessStartInfo("dotnet");
            // Climbs five folders from the test output to the repository's stubs folder, so the
            // stub's Debug build must already exist.
            start.ArgumentList.Add(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, $"../../../../../stubs/{project}/bin/Debug/net10.0/{project}.dll")));
            foreach (var arg in new[] { "--urls", Url, "--Logging:LogLevel:Default=Warning" }.Concat(args)) start.ArgumentList.Add(arg);
            process = Process.Start(start);
            using var http = new HttpClient();
            for (int i = 0; i < 120; i++)
            {
                try { http.GetStringAsync(Url + probePath).Wait(); return; }
                catch (AggregateException) { Thread.Sleep(250); }
            }
            process.Kill(true);
            throw new TimeoutException($"The {project} stand-in did not start.");
        }

        public string Url { get; }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding port 0 lets the OS choose a port; the port is freed again before return.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose() => process.Kill(true);
    }
}
