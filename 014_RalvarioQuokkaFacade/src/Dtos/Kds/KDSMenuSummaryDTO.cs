/*
 * Builds the per-dish kitchen summary as a tree. AddOrder appends an order that holds the dish,
 * and AddInstructionItem appends a note row that is itself a KDSMenuSummaryDTO. A note row can
 * therefore carry its own orders and its own notes.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 按菜品汇总的厨房屏行：菜品、数量、包含它的订单和它的备注项。LastPrepareTime 为
    /// DateTime.MinValue 表示尚未设置。
    /// </summary>
    public class KDSMenuSummaryDTO
    {
        public KDSMenuSummaryDTO()
        {
            OrderList = new List<OrderInMenuSummaryDTO>();
            // Both lists start empty, so AddOrder and AddInstructionItem can append without null
            // checks. If either list is later set to null through its setter, those methods will
            // throw.
            InstructionItems = new List<KDSMenuSummaryDTO>();
        }

        public int IDNo { get; set; }

        public string ItemCode { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string SubDescription { get; set; }

        public string SpecialOrder { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public decimal Qty { get; set; }

        public decimal DoneQty { get; set; }

        public bool Finished { get; set; }

        public bool TimeConsumingItem { get; set; }

        public DateTime EarliestOrderTime { get; set; }

        public DateTime LastPrepareTime { get; set; }

        public List<OrderInMenuSummaryDTO> OrderList { get; set; }

        public List<KDSMenuSummaryDTO> InstructionItems { get; set; }

        /// <summary>
        /// Appends with no duplicate check, so adding the same order twice lists it twice.
        /// </summary>
        public void AddOrder(OrderInMenuSummaryDTO order)
        {
            OrderList.Add(order);
        }

        public void AddInstructionItem(KDSMenuSummaryDTO instructionItem)
        {
            InstructionItems.Add(instructionItem);
        }
    }
}
