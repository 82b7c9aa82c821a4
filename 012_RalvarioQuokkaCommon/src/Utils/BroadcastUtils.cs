using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Common.Utils
{
    /// <summary>
    /// LAN discovery of the server: listens on a UDP port for JSON RespMessage&lt;string&gt;
    /// broadcasts (a terminal looking for the server sends code "100") and raises
    /// ReciveBroadcastEvent for each; SendBroadcast answers with code "101" and the text as data.
    /// </summary>
    public static class BroadcastUtils
    {
        public const int BroadcastPort = 18600;

        public static event EventHandler<RespMessage<string>> ReciveBroadcastEvent;

        private static UdpClient _receiver;

        public static void ReceiveBroadcast()
        {
            if (_receiver != null)
                return;
            // Shared with other servers on the same machine (a branch and its tracking centre).
            var receiver = new UdpClient { EnableBroadcast = true };
            receiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            receiver.Client.Bind(new IPEndPoint(IPAddress.Any, BroadcastPort));
            _receiver = receiver;
            Task.Run(async () =>
            {
                while (_receiver == receiver)
                {
                    try
                    {
                        var result = await receiver.ReceiveAsync();
                        var message = JsonConvert.DeserializeObject<RespMessage<string>>(Encoding.UTF8.GetString(result.Buffer));
                        if (message != null)
                            ReciveBroadcastEvent?.Invoke(null, message);
                    }
                    catch (ObjectDisposedException)
                    {
                        break;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("broadcast receive error", ex);
                    }
                }
            });
        }

        public static void StopReceiveBroadcast()
        {
            var receiver = _receiver;
            _receiver = null;
            receiver?.Dispose();
        }

        public static void SendBroadcast(string message)
        {
            using var sender = new UdpClient { EnableBroadcast = true };
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new RespMessage<string> { Code = "101", Data = message }));
            sender.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Broadcast, BroadcastPort));
        }
    }
}
