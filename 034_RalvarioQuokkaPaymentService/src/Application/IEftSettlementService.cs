using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Service.Application
{
    /// <summary>
    /// Service for terminal settlements; only the BaseService members are used.
    /// </summary>
    public interface IEftSettlementService : IBaseService<EftSettlement>
    {
    }
}
