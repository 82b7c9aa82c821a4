/*
 * Wraps one connected WebSocket together with its client id and a machine id that groups clients.
 * SendMessageAsync encodes the text as UTF-8 and sends it as one complete text message with no
 * cancellation.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvario.Quokka.Api
{
    public class WebsocketClient
    {
        public WebSocket WebSocket { get; set; }

        public string Id { get; set; }

        public string MachineId { get; set; }

        public Task SendMessageAsync(string message)
        {
            byte[] msgBytes = Encoding.UTF8.GetBytes(message);
            return WebSocket.SendAsync(new ArraySegment<byte>(msgBytes, 0, msgBytes.Length), WebSocketMessageType.Text, true, CancellationToken.None);
        }
    }
}
