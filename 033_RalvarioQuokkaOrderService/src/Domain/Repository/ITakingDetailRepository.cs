using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for the per-tender lines of a takings record, keyed to it by BatchId.
    /// </summary>
    public interface ITakingDetailRepository : IBaseRepository<TakingDetail>
    {
    }
}
