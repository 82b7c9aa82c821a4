/*
 * Merges matching order items for job-list printing. Quantities from later duplicates are added
 * onto the earliest matching row, the duplicates are flagged as removed, and a new list without
 * flagged rows is returned. ConsolideSameItem merges top-level rows together with their sub-items,
 * while ConsolideSameInstructionItem merges duplicate sub-items under one parent. Both decide
 * equality with IsSameItemForJobList and sum counters with ConsolidatedItem, so the input items
 * themselves are changed.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.JobList;

public class OrderItemConsolide
{
    
    /// <summary>
    /// 合并同项
    /// </summary>
    public IList<OrderItem> ConsolideSameItem(IList<OrderItem> orderItems, bool comparePrice)
    {
        foreach (var curItem in orderItems)
        {
            // Already-merged rows and "----" separator rows never absorb other rows.
            if (curItem.IsRemoved() || curItem.ItemCode == "----")
            {
                continue;
            }

            if (curItem.Condition != ItemConditionEnum.Normal && curItem.Condition != ItemConditionEnum.Cancel)
            {
                //非正常菜品不给合并
                continue;
            }

            foreach (var otherItem in orderItems)
            {
                // Only rows at or after curItem, ordered by OrderIndex then IDNo, can merge into
                // it, so quantities collect on the earliest row. curItem itself passes this test
                // but is rejected by the Equals check in IsSameItemForJobList.
                if (otherItem.OrderIndex < curItem.OrderIndex ||
                    (otherItem.OrderIndex == curItem.OrderIndex && otherItem.IDNo < curItem.IDNo))
                {
                    continue;
                }

                // A "----" row from a later OrderIndex ends the scan for curItem, so rows that
                // come after it in the list are not merged into it.
                if (otherItem.ItemCode == "----" && otherItem.OrderIndex > curItem.OrderIndex)
                {
                    break;
                }

                if (IsSameItemForJobList(curItem, otherItem, comparePrice))
                {
                    // Sub-items are rows whose ParentSerialNo points to the item, excluding the
                    // item itself and any row whose Condition is Normal or Cancel.
                    var currSubItem = orderItems
                        .Where(x => x.ParentSerialNo == curItem.SerialNo
                                    && x.SerialNo != curItem.SerialNo
                                    //正常
                                    && x.Condition != ItemConditionEnum.Normal
                                    //取消
                                    && x.Condition != ItemConditionEnum.Cancel)
                        .ToList();
                    var otherSubItems = orderItems
                        .Where(x => x.ParentSerialNo == otherItem.SerialNo
                                    && x.SerialNo != otherItem.SerialNo
                                    //正常
                                    && x.Condition != ItemConditionEnum.Normal
                                    //取消
                                    && x.Condition != ItemConditionEnum.Cancel)
                        .ToList();
                    
                    
                    //没有主菜带subitem使用统一计算 
                    if (currSubItem.Count() == 0 && otherSubItems.Count() == 0)
                    {
                        // Neither row has sub-items, so the plain rows are merged directly.
                        ConsolidatedItem(curItem, otherItem);
                        //这里仅设置移除标识，后续去掉移除项
                        otherItem.MarkRemoved();
                    }
                    //主菜带subitem需要进行额外逻辑判断
                    else if (currSubItem.Count() == otherSubItems.Count())
                    {
                        // Two checks decide sameness. First, every sub-item of otherItem must
                        // match some sub-item of curItem. Then each sub-item of curItem must claim
                        // a distinct unpaired partner, so duplicates are counted. For example,
                        // current [A, B] against other [A, A] passes the first check but fails
                        // pairing, because B finds no partner.
                        var isSame = true;
                        foreach (var otherSubItem in otherSubItems)
                        {
                            if (!currSubItem.Any(x => IsSameItemForJobList(x, otherSubItem, comparePrice)))
                            {
                                isSame = false;
                                break;
                            }                            
                        }

                        if (isSame)
                        {
                            var unpairedSubItems = otherSubItems.ToList();
                            foreach (var curSubItem in currSubItem)
                            {
                                var pairedSubItem = unpairedSubItems
                                    .FirstOrDefault(x => IsSameItemForJobList(x, curSubItem, comparePrice));
                                if (pairedSubItem == null)
                                {
                                    isSame = false;
                                    break;
                                }
                                unpairedSubItems.Remove(pairedSubItem);
                            }
                        }
                        
                        if (isSame)
                        {
                            ConsolidatedItem(curItem, otherItem);
                            foreach (var curSubItem in currSubItem)
                            {
                                // Taking the first match not yet removed gives each current
                                // sub-item its own partner, because ConsolidatedItem flags that
                                // partner after summing it.
                                var otherSubItem = otherSubItems
                                    .FirstOrDefault(x => !x.IsRemoved()
                                                         && IsSameItemForJobList(x, curSubItem, comparePrice));
                                ConsolidatedItem(curSubItem, otherSubItem);
                            }
                        }
                    }
                }
            }
        }
        //移除的项目，返回结果处理
        return orderItems
            .Where(x => !x.IsRemoved())
            .ToList();
    }

    /// <summary>
    /// Rows match when they are distinct, the other is not removed, neither is voided, and code,
    /// condition, price level, discount and special order agree; course and special order also
    /// count as equal when both are blank. A Scalable curItem never matches. Two instruction rows
    /// must also share Qty unless sameMain is true, and when comparePrice is set their GetRealPrice
    /// values must be equal.
    /// </summary>
    private bool IsSameItemForJobList(OrderItem curItem, OrderItem otherItem, bool comparePrice, bool sameMain = false)
    {
        //套餐不允许合并
        if (curItem.Scalable)
        {
            return false;
        }
        
        bool result = false;
        if (!curItem.Equals(otherItem)
            && !otherItem.IsRemoved()
            && curItem.ItemCode == otherItem.ItemCode
            && curItem.Condition == otherItem.Condition
            && curItem.PriceSelect == otherItem.PriceSelect // 选择的价格等级不一样则不合并
            && !curItem.VoidFlag && !otherItem.VoidFlag
            && (curItem.CourseCode == otherItem.CourseCode ||
                (string.IsNullOrWhiteSpace(curItem.CourseCode) &&
                 string.IsNullOrWhiteSpace(otherItem.CourseCode))) //出品区域一样或者为空时可以合并
            // 20220509 特殊加上折扣做判断
            && (curItem.SpecialOrder == otherItem.SpecialOrder ||
                (string.IsNullOrWhiteSpace(curItem.SpecialOrder) &&
                 string.IsNullOrWhiteSpace(otherItem.SpecialOrder)))
            && ((!curItem.IsInstruction() && !otherItem.IsInstruction())
                || (curItem.IsInstruction() && otherItem.IsInstruction() &&
                    (curItem.Qty == otherItem.Qty
                    && !sameMain || sameMain)))
            && curItem.Discount == otherItem.Discount)

        {
            result = true;
        }

        if (result && comparePrice)
        {
            result = curItem.GetRealPrice() == otherItem.GetRealPrice();
        }
        

        return result;
    }

    /// <summary>
    /// Adds otherItem's Qty, PaidQty, OriginalQty and SeatNumber onto curItem (for example, Qty 2
    /// and 3 become 5), then flags otherItem so the final filter drops it.
    /// </summary>
    private void ConsolidatedItem(OrderItem curItem, OrderItem otherItem)
    {
        curItem.Qty += otherItem.Qty;
        curItem.PaidQty += otherItem.PaidQty;
        curItem.OriginalQty += otherItem.OriginalQty;
        curItem.SeatNumber += otherItem.SeatNumber;
        //这里仅设置移除标识，后续去掉移除项
        otherItem.MarkRemoved();
    }

    /// <summary>
    /// For each eligible main item that has sub-items, merges matching sub-items of that same
    /// parent into the earliest one.
    /// </summary>
    public IList<OrderItem> ConsolideSameInstructionItem(IList<OrderItem> orderItems, bool comparePrice)
    {
        foreach (var curItem in orderItems)
        {
            if (curItem.IsRemoved() || curItem.ItemCode == "----")
            {
                continue;
            }

            if (curItem.Condition != ItemConditionEnum.Normal && curItem.Condition != ItemConditionEnum.Cancel)
            {
                //非正常菜品不给合并
                continue;
            }

            // currSubItem and currSubItems are deferred queries with the same filter, so each
            // enumeration re-reads the list and still yields flagged rows, which the removed
            // checks below skip.
            var currSubItem = orderItems
                .Where(x => x.ParentSerialNo == curItem.SerialNo
                            && x.SerialNo != curItem.SerialNo
                            //正常
                            && x.Condition != ItemConditionEnum.Normal
                            //取消
                            && x.Condition != ItemConditionEnum.Cancel);

            if (currSubItem.Count() == 0)
            {
                continue;
            }
            
            var currSubItems = orderItems
                .Where(x => x.ParentSerialNo == curItem.SerialNo
                            && x.SerialNo != curItem.SerialNo
                            //正常
                            && x.Condition != ItemConditionEnum.Normal
                            //取消
                            && x.Condition != ItemConditionEnum.Cancel);
            foreach (var subItem in currSubItem)
            {
                var sameMain = false;
                foreach (var otherSubItem in currSubItems)
                {
                    // sameMain is true for every comparison here, so two instruction sub-items
                    // merge even when their Qty differs.
                    sameMain = true;
                    // Only sub-items at or after subItem, ordered by OrderIndex then IDNo, are
                    // merged into it.
                    if (otherSubItem.OrderIndex < subItem.OrderIndex ||
                        (otherSubItem.OrderIndex == subItem.OrderIndex && otherSubItem.IDNo < subItem.IDNo))
                    {
                        continue;
                    }

                    if (!otherSubItem.IsRemoved() && !subItem.IsRemoved() &&
                        IsSameItemForJobList(subItem, otherSubItem, comparePrice, sameMain))
                    {
                        ConsolidatedItem(subItem, otherSubItem);
                        otherSubItem.MarkRemoved();
                    }
                }
            }
        }
        //移除的项目，返回结果处理
        return orderItems
            .Where(x => !x.IsRemoved())
            .ToList();
    }
}
