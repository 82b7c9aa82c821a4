/*
 * Supplies the cancelled-sale line column list to its base repository and adds no queries of its
 * own.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;


namespace Ralvario.Quokka.Order.Repository;

public class CancelSalesItemRepository : BaseRepository<CancelSalesItem>, ICancelSalesItemRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "OrderNo", "ItemCode", "Qty", "Price", "PriceSelect", "DiscountRate", "Instruction", "ID",
            "Condition"
        };
    }
}
