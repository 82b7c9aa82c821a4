/*
 * Contract for checking a client's version, given its name and numeric version, the client and
 * version it depends on, and a force-upgrade flag.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;


namespace Ralvario.Kangaroo.Sync.Service.core.Application
{
    public interface IClientVersionService   
    {
        Ralvario.Infrastructure.Common.Entities.RespMessage<Ralvario.Kangaroo.Sync.Service.Domain.Entity.ClientVersionResp> CheckVersion(string clientName, int versionValue, string dependClient, int dependVersion, bool forceUpgrade);
    }
}
