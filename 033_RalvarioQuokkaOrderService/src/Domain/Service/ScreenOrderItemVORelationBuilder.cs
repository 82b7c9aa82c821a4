/*
 * Fills in two links on kitchen-screen order lines whose values are zero or negative.
 * PrintParentID is the line an item prints under, and TopLevelID is the main dish it belongs to.
 * Items that already hold positive values are left as they are, and the items are changed in
 * place. Candidates are found with LastOrDefault over lines with a smaller IDNo. That returns the
 * last match in sequence order, which is the nearest earlier line only when the items are sorted
 * by IDNo.
 */
using System.Linq;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    public class ScreenOrderItemVORelationBuilder
    {
        public static void ResetParentLevelIDNo(IEnumerable<ScreenOrderItemVO> orderItems)
        {
            foreach (var orderItem in orderItems)
            {
                // Only an unset print link is filled in.
                if (orderItem.PrintParentID <= 0)
                {
                    if (orderItem.IsInstruction())
                    {
                        var parent = orderItems.Where(x => x.OrderNo == orderItem.OrderNo
                            && !x.IsInstruction() && x.IDNo < orderItem.IDNo).LastOrDefault();
                        if (parent != null)
                        {
                            orderItem.PrintParentID = parent.IDNo;
                            orderItem.KitchenScreen1 = parent.KitchenScreen1;
                            orderItem.KitchenScreen2 = parent.KitchenScreen2;
                            orderItem.KitchenScreen3 = parent.KitchenScreen3;
                            orderItem.KitchenScreen4 = parent.KitchenScreen4;
                        }
                        else
                        {                           
                            // With no earlier line in the order, the instruction becomes its own
                            // print parent and keeps its own screens.
                            orderItem.PrintParentID = orderItem.IDNo;                                            
                        }                    
                    }
                    else
                    {
                        // Normal and sub-menu lines print under themselves.
                        orderItem.PrintParentID = orderItem.IDNo;
                    }
                }
                if (orderItem.TopLevelID <= 0)
                {
                    // Sub-menus and instructions climb to earlier items until a main dish is reached
                    // or no parent is found. The loop ends because each step
                    // lowers the ID.
                    if (orderItem.IsSubMenu() || orderItem.IsInstruction())
                    {
                        // Starting from the item's own ID makes the first search look below it,
                        // and if nothing is found the item stays its own top level.
                        orderItem.TopLevelID = orderItem.IDNo;
                        while (true)
                        {
                            ScreenOrderItemVO parent = null;
                            if (orderItem.IsInstruction())
                            { 
                                parent = orderItems.Where(x => !x.IsInstruction() && x.IDNo < orderItem.TopLevelID).LastOrDefault();
                            }
                            else
                            {
                                parent = orderItems.Where(x => !x.IsInstruction() && !x.IsSubMenu() 
                                && x.IDNo < orderItem.TopLevelID).LastOrDefault();
                            }
                            if (parent == null)
                            {
                                break;
                            }
                            else
                            {
                                orderItem.TopLevelID = parent.IDNo;
                                // Stop at the first normal line, because landing on a sub-menu
                                // means continuing to climb from its ID.
                                if (!parent.IsSubMenu())
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        orderItem.TopLevelID = orderItem.IDNo;
                    }
                }
            }
        }
    }
}
