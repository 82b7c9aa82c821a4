using System.Collections.Generic;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Sales exported to the warehouse for one time window: the order heads, the lines of those
    /// orders, and the orders cancelled in the window.
    /// </summary>
    public class WmsOrderInfo
    {
        public IEnumerable<WmsOrderHead> OrderHeads { get; set; }
        public IEnumerable<WmsOrderItem> OrderItems { get; set; }
        public IEnumerable<WmsCanceledOrder> CanceledOrders { get; set; }
    }
}
