using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for held order headers, keyed by hold number.
    /// </summary>
    public interface IHoldHeadRepository : IBaseRepository<HoldHead>
    {
    }
}
