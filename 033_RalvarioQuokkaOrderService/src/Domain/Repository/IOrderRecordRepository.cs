using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for order history rows.
    /// </summary>
    public interface IOrderRecordRepository : IBaseRepository<OrderRecord>
    {
    }
}
