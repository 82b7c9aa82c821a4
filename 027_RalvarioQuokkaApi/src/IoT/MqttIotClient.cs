/*
 * Wraps an MQTTnet client behind IMqttIotClient and re-raises its callbacks as this class's own
 * events. The constructor builds the client and its TLS connect options once and hooks the
 * library's received, connected and disconnected callbacks. After that, a caller connects,
 * subscribes to topics and listens on MessageReceived, while ConnectionStateChanged reports each
 * time the link goes up or down. ConnectAsync reuses the stored options, so every connect presents
 * the same certificate and trust chain.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using Ralvario.Quokka.Common.Iot;

namespace Ralvario.Quokka.Api.IoT
{
    /// <summary>
    /// MQTT over TLS to the broker, signed in with the device certificate (MQTTnet); the broker is
    /// trusted through the CA certificate the device was given at registration, when there is one.
    /// </summary>
    public class MqttIotClient : IMqttIotClient
    {
        private readonly IMqttClient _client;
        private readonly MqttClientOptions _options;

        public event EventHandler<MqttMessageReceivedEventArgs> MessageReceived;

        public event EventHandler<MqttConnectionStateChangedEventArgs> ConnectionStateChanged;

        public MqttIotClient(string host, int port, string clientId, X509Certificate2 certificate, string caCertificatePem = null)
        {
            _client = new MqttClientFactory().CreateMqttClient();
            // Options are built once here. When caCertificatePem is null or blank, no trust chain
            // is added and only the client certificate is configured.
            _options = new MqttClientOptionsBuilder()
                .WithTcpServer(host, port)
                .WithClientId(clientId)
                .WithTlsOptions(o =>
                {
                    o.UseTls().WithClientCertificates(new[] { certificate });
                    if (!string.IsNullOrWhiteSpace(caCertificatePem))
                    {
                        o.WithTrustChain(new X509Certificate2Collection(X509Certificate2.CreateFromPem(caCertificatePem)));
                    }
                })
                .Build();
            // Handlers are attached before any connect, so events reach subscribers from the first
            // connection on. The payload is handed on as a string, and the QoS enum is cast to its
            // level number, so AtLeastOnce becomes 1.
            _client.ApplicationMessageReceivedAsync += e =>
            {
                MessageReceived?.Invoke(this, new MqttMessageReceivedEventArgs
                {
                    Topic = e.ApplicationMessage.Topic,
                    Payload = e.ApplicationMessage.ConvertPayloadToString(),
                    Qos = (byte)e.ApplicationMessage.QualityOfServiceLevel
                });
                // Forwarding runs synchronously inside the library's callback, so a slow
                // subscriber holds up that callback.
                return Task.CompletedTask;
            };
            _client.ConnectedAsync += e =>
            {
                ConnectionStateChanged?.Invoke(this, new MqttConnectionStateChangedEventArgs { IsConnected = true });
                return Task.CompletedTask;
            };
            _client.DisconnectedAsync += e =>
            {
                // Reason is the library's disconnect reason enum turned into text; Exception is
                // passed on as the library reports it.
                ConnectionStateChanged?.Invoke(this, new MqttConnectionStateChangedEventArgs
                {
                    IsConnected = false,
                    Reason = e.Reason.ToString(),
                    Exception = e.Exception
                });
                return Task.CompletedTask;
            };
        }

        public async Task<bool> ConnectAsync()
        {
            var result = await _client.ConnectAsync(_options);
            // Any result code other than Success gives false instead of true.
            return result.ResultCode == MqttClientConnectResultCode.Success;
        }

        public async Task<bool> SubscribeAsync(string topic, int qos)
        {
            var result = await _client.SubscribeAsync(new MqttClientSubscribeOptionsBuilder()
                .WithTopicFilter(f => f.WithTopic(topic).WithQualityOfServiceLevel((MqttQualityOfServiceLevel)qos))
                .Build());
            // MQTT subscribe codes 0, 1 and 2 are the granted QoS levels, and refusal codes such
            // as 0x80 are higher. The result is therefore true only when every topic filter was
            // granted some QoS level.
            return result.Items.All(x => (int)x.ResultCode <= (int)MqttClientSubscribeResultCode.GrantedQoS2);
        }

        public Task DisconnectAsync()
        {
            return _client.DisconnectAsync();
        }
    }
}
