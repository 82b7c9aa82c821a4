/*
 * Serves HTTP on a loopback port in place of a remote server, so a test can read what was sent and
 * choose each answer. A loop on the thread pool waits for one request, records it, hands the
 * recorded string to reply and writes the status and JSON back before it waits again, so requests
 * are answered one at a time. Dispose closes the listener; the pending wait then throws and the
 * loop returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Ralvario.Tests
{
    /// <summary>Stands in for a cloud server on 127.0.0.1: records each request (method, path, body, then a line per header) and answers with reply's status and JSON.</summary>
    public sealed class CloudStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();
        public string Url { get; }

        public CloudStandIn(Func<string, (int Status, string Json)> reply)
        {
            // Port 0 lets the system pick an unused port; the probe is stopped only to free that
            // number for the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext c;
                    try { c = await listener.GetContextAsync(); } catch { return; }
                    var request = c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " " + new StreamReader(c.Request.InputStream).ReadToEnd()
                        + string.Concat(c.Request.Headers.AllKeys.Select(k => $"\n{k}: {c.Request.Headers[k]}"));
                    // The loop adds from its own task while the test reads the list, hence the
                    // lock.
                    lock (Requests) Requests.Add(request);
                    var (status, json) = reply(request);
                    c.Response.StatusCode = status;
                    var bytes = Encoding.UTF8.GetBytes(json);
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }
}
