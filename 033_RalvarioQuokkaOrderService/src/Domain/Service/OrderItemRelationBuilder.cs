using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    /// <summary>
    /// Links the items of one order to a print parent and a top-level dish by IDNo order, as
    /// ScreenOrderItemVORelationBuilder does for screen items.
    /// </summary>
    public class OrderItemRelationBuilder
    {
        /// <summary>
        /// Recomputes PrintParentID and TopLevelID of every item, since IDNos may have changed: an
        /// instruction prints under the nearest earlier non-instruction item, and sub-menus and
        /// instructions belong to the nearest earlier main dish; anything without one points at
        /// itself.
        /// </summary>
        public static void ResetParentLevelIDNo(IEnumerable<OrderItem> orderItems)
        {
            var items = orderItems.OrderBy(x => x.IDNo).ToList();
            foreach (var orderItem in items)
            {
                var earlier = items.Where(x => x.IDNo < orderItem.IDNo);
                orderItem.PrintParentID = orderItem.IDNo;
                orderItem.TopLevelID = orderItem.IDNo;
                if (orderItem.IsInstruction())
                {
                    var parent = earlier.LastOrDefault(x => !x.IsInstruction());
                    if (parent != null)
                    {
                        orderItem.PrintParentID = parent.IDNo;
                    }
                }
                if (orderItem.IsInstruction() || orderItem.IsSubMenu())
                {
                    var top = earlier.LastOrDefault(x => !x.IsInstruction() && !x.IsSubMenu());
                    if (top != null)
                    {
                        orderItem.TopLevelID = top.IDNo;
                    }
                }
            }
        }
    }
}
