/*
 * One row on a kitchen-screen order card, with only settable fields and no logic. ItemSendTime is
 * kept per row, so rows on the same card can carry different send times.
 */
using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 厨房屏上的一行菜品。IDNo 为厨房屏记录的 ID。
    /// </summary>
    public class KDSOrderItemDTO
    {
        public string OrderNo { get; set; }

        public int IDNo { get; set; }

        public string ItemCode { get; set; }

        public decimal Qty { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string Description4 { get; set; }

        public string SubDescription { get; set; }

        public string SpecialOrder { get; set; }

        public ItemConditionEnum Condition { get; set; }

        /// <summary>
        /// PrintParentID and TopLevelID are ints that default to 0 when nothing sets them, so a 0
        /// here cannot be told apart from an unset value.
        /// </summary>
        public int PrintParentID { get; set; }

        public int TopLevelID { get; set; }

        public bool Finished { get; set; }

        public bool TimeConsumingItem { get; set; }

        /// <summary>
        /// 送厨时间
        /// </summary>
        public DateTime ItemSendTime { get; set; }

        public int ItemColor { get; set; }

        public string CourseCode { get; set; }

        public bool OnCall { get; set; }
    }
}
