using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Service.core.Application
{
    /// <summary>
    /// Checks a client's version against the remote version service for the current merchant and
    /// branch.
    /// </summary>
    public  interface ISyncClientVersionService
    {

          /// <summary>
        /// 接收Pos 端版本更新通知
        /// </summary>
        /// <param name="versionValue"></param>
        /// <param name="clientName"></param>
        /// <param name="dependClient"></param>
        /// <param name="dependVersion"></param>
        /// <param name="forceUpgrade"></param>
        /// <returns></returns>
        RespMessage<ClientVersionResp> CheckVersion(string clientName, int versionValue , string dependClient, int dependVersion, bool forceUpgrade);
    }
}
