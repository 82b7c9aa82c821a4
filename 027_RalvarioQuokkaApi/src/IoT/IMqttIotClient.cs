using System;
using System.Threading.Tasks;
using Ralvario.Quokka.Common.Iot;

namespace Ralvario.Quokka.Api.IoT
{
    /// <summary>
    /// A connection of this device to the IoT broker.
    /// </summary>
    public interface IMqttIotClient
    {
        event EventHandler<MqttMessageReceivedEventArgs> MessageReceived;

        event EventHandler<MqttConnectionStateChangedEventArgs> ConnectionStateChanged;

        Task<bool> ConnectAsync();

        Task<bool> SubscribeAsync(string topic, int qos);

        Task DisconnectAsync();
    }
}
