using System;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One order line as shown on the order panel: the stored line fields, plus menu fields
    /// (descriptions, category, discount and gift flags) and kitchen progress that the caller fills
    /// in after mapping.
    /// </summary>
    public class OrderItemDTO
    {
        public int IDNo { get; set; }

        public string OrderNo { get; set; }

        public string SerialNo { get; set; }

        public string ParentSerialNo { get; set; }

        public string ParentItemCode { get; set; }

        public string TopLevelSerialNo { get; set; }

        public int LevelNo { get; set; }

        /// <summary>
        /// 菜品代码
        /// </summary>
        public string ItemCode { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public string CourseCode { get; set; }

        public bool CourseSendFlag { get; set; }

        public bool CoursePrintFlag { get; set; }

        public int PriceSelect { get; set; }

        public string SeatNumber { get; set; }

        public decimal Qty { get; set; }

        /// <summary>
        /// 草稿数量
        /// </summary>
        public decimal DraftQty { get; set; }

        public decimal OriginalQty { get; set; }

        public decimal PaidQty { get; set; }

        public decimal Price { get; set; }

        public decimal OriginalPrice { get; set; }

        public decimal PackagePrice { get; set; }

        /// <summary>
        /// 折扣百分比 0-100
        /// </summary>
        public decimal Discount { get; set; }

        public decimal TaxRate { get; set; }

        public bool PrintFlag { get; set; }

        public bool SentToKitchen { get; set; }

        public string VoidReason { get; set; }

        public bool VoidFlag { get; set; }

        public bool AutoFlag { get; set; }

        public string OrderOperator { get; set; }

        public string PresetDiscountCode { get; set; }

        /// <summary>
        /// 折扣描述
        /// </summary>
        public string PresetDiscountCodeName { get; set; }

        public bool ManuallyEnterWeight { get; set; }

        public bool RedeemItem { get; set; }

        public decimal RedeemPoints { get; set; }

        public decimal PointsRedeemItemQty { get; set; }

        public bool OtherChargeItem { get; set; }

        public bool UsedMemberPrice { get; set; }

        public string SpecialOrder { get; set; }

        public int OrderIndex { get; set; }

        public string OnlineItemId { get; set; }

        public string BatchNumber { get; set; }

        public string ServiceName { get; set; }

        public string ServiceCode { get; set; }

        public string CategoryCode { get; set; }

        /// <summary>
        /// 菜品分类名称
        /// </summary>
        public string Category { get; set; }

        public bool GiftFlag { get; set; }

        public bool AllowGift { get; set; }

        public bool Scalable { get; set; }

        public decimal TareWeight { get; set; }

        public ItemPendingStatus PendingFlag { get; set; }

        public DateTime? PendingEndAt { get; set; }

        public DateTime? CreateAt { get; set; }

        public bool PromotionItem { get; set; }

        public bool AllowDiscount { get; set; }

        public bool CanBeRedeemItem { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string CultureDescription { get; set; }

        /// <summary>
        /// 所选价格的子描述
        /// </summary>
        public string SubDescription { get; set; }

        /// <summary>
        /// 厨房已完成数量
        /// </summary>
        public decimal DoneQty { get; set; }

        public bool Finished { get; set; }

        /// <summary>
        /// Copies the stored line fields by name; the menu and kitchen fields stay at their
        /// defaults for the caller to set. A null line gives null.
        /// </summary>
        public static OrderItemDTO Map(OrderItem entity)
        {
            return EntityUtils.Mapper<OrderItem, OrderItemDTO>(entity);
        }
    }
}
