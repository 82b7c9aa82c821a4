using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Infrastructure.Platform.Remote.Connection
{
    /// <summary>
    /// Tests whether the service server can be reached.
    /// </summary>
    public interface IConnectTestService
    {
        ResponseMessage ConnectTest();
    }
}
