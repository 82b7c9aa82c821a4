// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: it connects over TCP to
// the configured address (the terminal, e.g. stubs/PCEFTPOSTerminal) and exchanges messages in a small
// format of its own: one JSON object a line, UTF-8, whose "Type" is the message's class name
// (EFTTransactionRequest, EFTDisplayResponse, ...) beside that class's properties; enums go by name.
// The SSL flag of ConnectAsync is not used: the terminal stand-in speaks plain TCP. With nothing
// listening there, ConnectAsync answers false; a lost connection ends the read that waits on it.
using System.Net.Sockets;
using System.Text;
using System.Threading.Channels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Ralvario.Quokka.Common.PCEFTPOS.Model;

namespace Ralvario.Quokka.Common.PCEFTPOS
{
    public class EFTClientIPAsync : IEFTClientIPAsync
    {
        private static readonly EFTClientIPAsync instance = new EFTClientIPAsync();

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

        private readonly object lockObj = new object();
        private TcpClient client;
        private StreamWriter writer;
        private Channel<EFTResponse> responses = Channel.CreateUnbounded<EFTResponse>();

        /// <summary>
        /// One client for the process, as there is one terminal connection.
        /// </summary>
        public static IEFTClientIPAsync Instance()
        {
            return instance;
        }

        public bool IsConnected { get; private set; }

        public async Task<bool> ConnectAsync(string hostName, int hostPort, bool useSSL)
        {
            Disconnect(null);
            var tcp = new TcpClient();
            try
            {
                await tcp.ConnectAsync(hostName, hostPort);
            }
            catch (SocketException)
            {
                tcp.Dispose();
                return false;
            }
            var stream = tcp.GetStream();
            var channel = Channel.CreateUnbounded<EFTResponse>();
            lock (lockObj)
            {
                client = tcp;
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                responses = channel;
                IsConnected = true;
            }
            _ = Task.Run(() => ReadLoop(tcp, new StreamReader(stream, Encoding.UTF8), channel));
            return true;
        }

        public async Task<bool> WriteRequestAsync(EFTRequest request)
        {
            StreamWriter current;
            lock (lockObj)
            {
                current = IsConnected ? writer : null;
            }
            if (current == null || request == null)
            {
                return false;
            }
            var message = JObject.FromObject(request, serializer);
            message.AddFirst(new JProperty("Type", request.GetType().Name));
            try
            {
                await current.WriteLineAsync(message.ToString(Formatting.None));
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Disconnect(e);
                return false;
            }
        }

        public async Task<EFTResponse> ReadResponseAsync(CancellationToken cancellationToken)
        {
            Channel<EFTResponse> channel;
            lock (lockObj)
            {
                channel = responses;
            }
            try
            {
                return await channel.Reader.ReadAsync(cancellationToken);
            }
            catch (ChannelClosedException e) when (e.InnerException != null)
            {
                throw new IOException(e.InnerException.Message, e.InnerException);
            }
        }

        private async Task ReadLoop(TcpClient tcp, StreamReader reader, Channel<EFTResponse> channel)
        {
            Exception ended = null;
            try
            {
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    if (line.Trim().Length > 0)
                    {
                        channel.Writer.TryWrite(Parse(line));
                    }
                }
            }
            catch (Exception e)
            {
                ended = e;
            }
            lock (lockObj)
            {
                if (client != tcp)
                {
                    return;
                }
            }
            Disconnect(ended ?? new IOException("The terminal closed the connection."));
        }

        private static EFTResponse Parse(string line)
        {
            var message = JObject.Parse(line);
            var type = typeof(EFTResponse).Assembly.GetType(typeof(EFTResponse).Namespace + "." + (string)message["Type"]);
            if (type == null || !typeof(EFTResponse).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new InvalidDataException("Unknown message from the terminal: " + message["Type"]);
            }
            return (EFTResponse)message.ToObject(type, serializer);
        }

        /// <summary>
        /// Closes the connection; a read waiting on it ends with the reason.
        /// </summary>
        private void Disconnect(Exception reason)
        {
            lock (lockObj)
            {
                IsConnected = false;
                responses.Writer.TryComplete(reason ?? new IOException("The terminal connection was closed."));
                client?.Dispose();
                client = null;
                writer = null;
            }
        }
    }
}
