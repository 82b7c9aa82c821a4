using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 厨房屏上的一张订单卡：订单信息、时间（DueTime/EndDueTime 为 HH:mm 文本）和菜品行。
    /// OrderDate 为最早送厨时间，LastPrepareTime 为按订单类型算出的最晚出菜时间。
    /// </summary>
    public class KDSOrderDTO
    {
        public string OrderNo { get; set; }

        public string TableNo { get; set; }

        public string ServicePerson { get; set; }

        public OrderTypeEnum OrderType { get; set; }

        public string Notes { get; set; }

        public long? GuestId { get; set; }

        public string MemberCode { get; set; }

        public string DueTime { get; set; }

        public string EndDueTime { get; set; }

        public string HoldTime { get; set; }

        public DateTime OrderDate { get; set; }

        public DateTime DoneDateTime { get; set; }

        public DateTime LastPrepareTime { get; set; }

        public int ItemsCount { get; set; }

        /// <summary>
        /// Whether course ordering (COURSE_ENABLED) is on, so the screen shows course controls.
        /// </summary>
        public bool EnableCourse { get; set; }

        public List<KDSOrderItemDTO> Items { get; set; }
    }
}
