using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for the items of cancelled orders, keyed to their head by OrderNo.
    /// </summary>
    public interface ICancelSalesItemRepository : IBaseRepository<CancelSalesItem>
    {
    }
}
