using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for the discounts of an order, keyed to it by OrderNo.
    /// </summary>
    public interface IOrderDiscountsRepository : IBaseRepository<OrderDiscounts>
    {
    }
}
