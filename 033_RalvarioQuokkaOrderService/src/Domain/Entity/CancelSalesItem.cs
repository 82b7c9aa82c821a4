/*
 * Persisted line of a cancelled sale, keyed by the integer ID and tied to its CancelSalesHead
 * through OrderNo as ParentIdField. It records the item, quantity, price, price selection,
 * discount rate, condition and category.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("cancelsalesitem")]
    public class CancelSalesItem:AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; }

        [ParentIdField]
        public string OrderNo { get; set; }
        public string ItemCode { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public int PriceSelect { get; set; }
        public decimal DiscountRate { get; set; }

        public bool Instruction { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public string CategoryCode { get; set; }

    }
}
