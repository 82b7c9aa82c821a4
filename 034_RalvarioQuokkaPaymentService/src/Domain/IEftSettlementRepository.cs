using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    /// <summary>
    /// Storage for terminal settlements; only the BaseRepository members are used.
    /// </summary>
    public interface IEftSettlementRepository : IBaseRepository<EftSettlement>
    {
    }
}
