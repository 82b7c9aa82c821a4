/*
 * Groups done rows for one order. The constructor starts Items empty, and AddItem appends to it in
 * call order.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 已完成卡片：一次出菜的主菜及其备注。
    /// </summary>
    public class KitchenDoneDTO
    {
        public KitchenDoneDTO()
        {
            Items = new List<KitchenDoneDetailDTO>();
        }

        public string OrderNo { get; set; }

        public string TableNo { get; set; }

        public OrderTypeEnum OrderType { get; set; }

        /// <summary>
        /// DoneDateTime is DateTime.MinValue until it is set.
        /// </summary>
        public DateTime DoneDateTime { get; set; }

        public List<KitchenDoneDetailDTO> Items { get; set; }

        public void AddItem(KitchenDoneDetailDTO item)
        {
            Items.Add(item);
        }
    }
}
