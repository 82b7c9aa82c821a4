using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Ralvario.Tests.Payments
{
    /// <summary>
    /// The payment web services' stand-in (stubs/PaymentServices) as its own process on a free port,
    /// for the tests of one class.
    /// </summary>
    public sealed class PaymentStandIn : IDisposable
    {
        private readonly Process process;

        public PaymentStandIn()
        {
            Url = "http://127.0.0.1:" + FreePort();
            var start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/PaymentServices/bin/Debug/net10.0/PaymentServices.dll")));
            foreach (var arg in new[] { "--urls", Url, "--Logging:LogLevel:Default=Warning" }) start.ArgumentList.Add(arg);
            process = Process.Start(start);
            using var http = new HttpClient();
            for (int i = 0; i < 120; i++)
            {
                try { http.GetStringAsync(Url + "/api/vs/eft/callback/none/display").Wait(); return; }
                catch (AggregateException) { Thread.Sleep(250); }
            }
            process.Kill(true);
            throw new TimeoutException("The payment stand-in did not start.");
        }

        public string Url { get; }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill(true);
            process.Dispose();
        }
    }
}
