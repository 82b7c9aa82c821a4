/*
 * Data holder for one order line in the warehouse export; it has properties only and no logic.
 */
using System;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// An order line (orderi) exported to the warehouse.
    /// </summary>
    public class WmsOrderItem
    {
        public int IDNo { get; set; }
        /// <summary>
        /// Matches WmsOrderHead.OrderNo; lines are fetched by these numbers.
        /// </summary>
        public string OrderNo { get; set; }
        public string ItemCode { get; set; }
        public string CategoryCode { get; set; }
        public int Condition { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public bool GiftFlag { get; set; }
        public string SpecialOrder { get; set; }
        /// <summary>
        /// Nullable times: a line may carry no creation or update time.
        /// </summary>
        public DateTime? CreateAt { get; set; }
        public DateTime? BuzUpdateAt { get; set; }
    }
}
