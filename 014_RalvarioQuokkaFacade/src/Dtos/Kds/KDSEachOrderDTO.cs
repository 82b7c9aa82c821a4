/*
 * One kitchen card for a single dish: the order number, order type, table, send time and latest
 * prepare time, with the dish's rows in Items.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 单菜卡片：一道主菜及其备注，带订单信息、送厨时间和最晚出菜时间。
    /// </summary>
    public class KDSEachOrderDTO
    {
        public string OrderNo { get; set; }

        public OrderTypeEnum OrderType { get; set; }

        public string TableNo { get; set; }

        public DateTime SendTime { get; set; }

        /// <summary>
        /// HH:mm
        /// </summary>
        public string DueTime { get; set; }

        public DateTime LastPrepareTime { get; set; }

        /// <summary>
        /// Items has no initializer, so it stays null until a caller sets it.
        /// </summary>
        public List<KDSEachItemDTO> Items { get; set; }
    }
}
