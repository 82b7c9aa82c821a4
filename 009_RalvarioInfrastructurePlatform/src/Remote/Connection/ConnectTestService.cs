/*
 * Probes the configured service URL by sending a parameterless GET to its connect-test endpoint,
 * and returns the reply as received without inspecting its code.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Platform.Remote.Connection
{
    public class ConnectTestService : IConnectTestService
    {
        public ResponseMessage ConnectTest()
        {
            var servUrl = StaticConfig.Settings.ServiceUrl;
            var path = $"{servUrl}/api/vs/connect-test/test";
            var http = new HttpHelper<string>();
            var resp = http.HTTPGet(path, null, null);

            return resp;
        }
    }
}
