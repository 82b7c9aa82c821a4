/*
 * Lists the discount columns for the shared base repository: order number, line ID, date, type,
 * points, member, voucher, flag, notes and amount. The base handles all reads and writes.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository
{
    public class OrderDiscountsRepository : BaseRepository<OrderDiscounts>, IOrderDiscountsRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { nameof(OrderDiscounts.OrderNo), nameof(OrderDiscounts.IDNo), nameof(OrderDiscounts.OrderDate), nameof(OrderDiscounts.DiscountType), nameof(OrderDiscounts.PointsUsed), nameof(OrderDiscounts.MemberCode), nameof(OrderDiscounts.VoucherID), nameof(OrderDiscounts.DiscountFlag), nameof(OrderDiscounts.Notes),nameof(OrderDiscounts.Amount) };
        }
    }
}
