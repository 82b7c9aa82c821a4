/*
 * Relays text messages between websocket clients that share a machineId, and passes any
 * non-websocket request on to the next middleware. Each accepted socket is added to
 * WebsocketClientCollection, reads whole messages in a loop and sends each one to the other open
 * clients of its room. The socket leaves the collection when the loop ends, whether through a
 * close message, a socket error or an exception.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Api.Middleware
{
    /// <summary>
    /// Takes the websocket requests: each connection joins the room of its terminal (query
    /// "machineId") in WebsocketClientCollection, every text it sends goes to the other clients of
    /// that room, and it leaves the room when it closes. Other requests pass on.
    /// </summary>
    public class WebsocketHandlerMiddleware
    {
        private readonly RequestDelegate _next;

        public WebsocketHandlerMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                await _next(context);
                return;
            }

            // The id is a fresh GUID in "N" form (32 hex digits, no dashes) and keeps the sender
            // out of its own relay. A request without machineId gets an empty MachineId, which all
            // such clients share.
            var client = new WebsocketClient
            {
                Id = Guid.NewGuid().ToString("N"),
                MachineId = context.Request.Query["machineId"].ToString(),
                WebSocket = await context.WebSockets.AcceptWebSocketAsync()
            };
            // Adding here and removing in finally keeps membership exactly as long as this request
            // runs.
            WebsocketClientCollection.Add(client);
            try
            {
                // The 4096-byte buffer is reused. A longer message arrives in several chunks, and
                // they are appended until EndOfMessage.
                var buffer = new byte[4096];
                while (client.WebSocket.State == WebSocketState.Open)
                {
                    var message = new StringBuilder();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await client.WebSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        message.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    } while (!result.EndOfMessage);

                    // A close message is answered with NormalClosure and ends the loop without
                    // relaying anything.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await client.WebSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        break;
                    }

                    // Sends are awaited one after another, so a slow peer delays delivery to the
                    // rest of the room.
                    foreach (var other in WebsocketClientCollection.GetRoomClients(client.MachineId))
                    {
                        if (other.Id != client.Id && other.WebSocket.State == WebSocketState.Open)
                            await other.SendMessageAsync(message.ToString());
                    }
                }
            }
            catch (WebSocketException ex)
            {
                // A dropped connection, such as one without a close handshake, is logged and ends
                // the request. Other exceptions still propagate after finally runs.
                LogHelper.Info("websocket " + client.Id + " closed: " + ex.Message);
            }
            finally
            {
                WebsocketClientCollection.Remove(client);
            }
        }
    }
}
