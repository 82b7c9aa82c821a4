using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Platform.Remote.AppVersion
{
    /// <summary>
    /// Asks the service server for the newest version of a client.
    /// </summary>
    public interface IClientVersionService
    {
        RespMessage<ClientVersionResp> CheckVersion(string clientName, int versionValue, string dependClient, int dependVersion, bool forceUpgrade);
    }
}
