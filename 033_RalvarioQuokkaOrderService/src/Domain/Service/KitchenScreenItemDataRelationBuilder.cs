using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    /// <summary>
    /// Links kitchen screen rows to a print parent and a top-level dish within each order, as
    /// ScreenOrderItemVORelationBuilder does before the rows are sent.
    /// </summary>
    public class KitchenScreenItemDataRelationBuilder
    {
        /// <summary>
        /// An instruction prints under the nearest earlier non-instruction row of its order, and
        /// sub-menus and instructions belong to the nearest earlier main dish; rows without one
        /// point at themselves.
        /// </summary>
        public static void ResetParentLevelIDNo(IEnumerable<KitchenScreenItemDataVO> items)
        {
            foreach (var order in items.GroupBy(x => x.OrderNo))
            {
                var rows = order.OrderBy(x => x.ID).ToList();
                foreach (var row in rows)
                {
                    var earlier = rows.Where(x => x.ID < row.ID);
                    row.PrintParentID = row.ID;
                    row.TopLevelID = row.ID;
                    if (row.IsInstruction())
                    {
                        var parent = earlier.LastOrDefault(x => !x.IsInstruction());
                        if (parent != null)
                        {
                            row.PrintParentID = parent.ID;
                        }
                    }
                    if (row.IsInstruction() || row.IsSubMenu())
                    {
                        var top = earlier.LastOrDefault(x => !x.IsInstruction() && !x.IsSubMenu());
                        if (top != null)
                        {
                            row.TopLevelID = top.ID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same links for done rows; a row done several times keeps the same parent each time.
        /// </summary>
        public static void ResetDoneParentLevelIDNo(IEnumerable<KitchenDoneItemVO> items)
        {
            ResetParentLevelIDNo(items);
        }
    }
}
