/*
 * One order listed under a dish summary. Its InstructionItems reuse KDSMenuSummaryDTO, so an
 * order's notes have the same shape as the dish rows. The constructor starts that list empty so
 * AddInstructionItem can append right away.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 菜品汇总中的一张订单：订单信息、该菜品在此订单中的数量和备注项。
    /// </summary>
    public class OrderInMenuSummaryDTO
    {
        public OrderInMenuSummaryDTO()
        {
            InstructionItems = new List<KDSMenuSummaryDTO>();
        }

        public string OrderNo { get; set; }

        /// <summary>
        /// 厨房屏记录 ID
        /// </summary>
        public int IDNo { get; set; }

        public decimal Qty { get; set; }

        public string TableNo { get; set; }

        public OrderTypeEnum OrderType { get; set; }

        public DateTime OrderDate { get; set; }

        public string ServicePerson { get; set; }

        public DateTime LastPrepareTime { get; set; }

        public List<KDSMenuSummaryDTO> InstructionItems { get; set; }

        /// <summary>
        /// Appends in call order, with no check for duplicates or null.
        /// </summary>
        public void AddInstructionItem(KDSMenuSummaryDTO instructionItem)
        {
            InstructionItems.Add(instructionItem);
        }
    }
}
