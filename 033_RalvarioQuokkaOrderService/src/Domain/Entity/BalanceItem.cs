/*
 * Incoming order line that pairs with BalanceHead and is turned into an OrderItem by one of two
 * static helpers. CopyPropertyToOrdrItem overwrites the fields of an existing OrderItem, while
 * MapToOrdrItem builds a new one. The two behave differently. The copy keeps the target's
 * WasteInfo, OrderFrequency and ItemFrequency when the incoming value is null, and it leaves
 * PendingFlag untouched. The map copies those three strings as they are, nulls included, and does
 * set PendingFlag. Neither helper transfers PendingEndAt.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    public class BalanceItem
    {
        /// <summary>
        /// Alias for IDNo: reading or writing PId reads or writes the same stored value, so the two
        /// names always agree.
        /// </summary>
        public int PId { get { return IDNo; } set { IDNo = value; } }

        /// <summary>
        /// Line number that becomes OrderItem.IDNo in both helpers.
        /// </summary>
        public int IDNo { get; set; }

        public string SerialNo { get; set; }
        public string ParentSerialNo { get; set; }
        public string ParentItemCode { get; set; }

        /// <summary>
        /// The Required annotation makes validation reject a line that has no item code.
        /// </summary>
        [Required]
        public string ItemCode { get; set; }
        public ItemConditionEnum Condition { get; set; }

        public string CourseCode { get; set; }
        public bool CourseSendFlag { get; set; }
        public int PriceSelect { get; set; }
        public string SeatNumber { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }

        public decimal PackagePrice { get; set; }
        public decimal Discount { get; set; }
        public decimal TaxRate { get; set; }

        public string VoidReason { get; set; }

        public bool VoidFlag { get; set; }

        public string PresetDiscountCode { get; set; }

        public bool ManuallyEnterWeight { get; set; }


        public bool RedeemItem { get; set; }
        public decimal RedeemPoints { get; set; }
        public bool OtherChargeItem { get; set; }
        public string SpecialOrder { get; set; }

        public string OnlineItemId { get; set; }
        public string BatchNumber { get; set; }

        public string ServiceName { get; set; }
        public string ServiceCode { get; set; }

        public string CategoryCode { get; set; }
        public bool GiftFlag { get; set; }
        public bool AllowGift { get; set; }
        public bool Scalable { get; set; }
        public decimal TareWeight { get; set; }
        public ItemPendingStatus PendingFlag { get; set; }
        public DateTime? PendingEndAt { get; set; }
        public string WasteInfo { get; set; }
        public string OrderFrequency { get; set; }
        public string ItemFrequency { get; set; }
        public int SourceIdNo { get; set; }
        public decimal PointsRedeemItemQty { get; set; }

        /// <summary>
        /// Updates an OrderItem that already exists, field by field, with the incoming values. Both
        /// arguments are dereferenced without a null check, so passing null throws
        /// NullReferenceException. PendingFlag is not copied, so the target keeps its current
        /// pending state.
        /// </summary>
        public static void CopyPropertyToOrdrItem(BalanceItem entity, OrderItem target)
        {
            target.IDNo = entity.IDNo;
            target.SerialNo = entity.SerialNo;
            target.ParentSerialNo = entity.ParentSerialNo;
            target.ParentItemCode = entity.ParentItemCode;
            target.SeatNumber = entity.SeatNumber;
            target.TaxRate = entity.TaxRate;
            target.VoidReason = entity.VoidReason;
            target.VoidFlag = entity.VoidFlag;
            target.PresetDiscountCode = entity.PresetDiscountCode;
            target.ManuallyEnterWeight = entity.ManuallyEnterWeight;
            target.RedeemItem = entity.RedeemItem;
            target.RedeemPoints = entity.RedeemPoints;

            target.CourseSendFlag = entity.CourseSendFlag;
            target.OtherChargeItem = entity.OtherChargeItem;
            target.OnlineItemId = entity.OnlineItemId;
            target.BatchNumber = entity.BatchNumber;
            target.ServiceName = entity.ServiceName;
            target.ServiceCode = entity.ServiceCode;

            target.CategoryCode = entity.CategoryCode;
            target.ItemCode = entity.ItemCode;
            target.Qty = entity.Qty;
            target.Price = entity.Price;
            target.PackagePrice = entity.PackagePrice;
            target.Discount = entity.Discount;
            target.Condition = entity.Condition;
            target.CourseCode = entity.CourseCode;
            target.PriceSelect = entity.PriceSelect;
            target.SpecialOrder = entity.SpecialOrder;
            target.GiftFlag = entity.GiftFlag;
            target.AllowGift = entity.AllowGift;
            target.Scalable = entity.Scalable;
            target.TareWeight = entity.TareWeight;
            target.SourceIdNo = entity.SourceIdNo;
            // When the incoming value is null, the stored one is kept, so a partial update does
            // not erase waste info. The two frequency strings below follow the same rule.
            target.WasteInfo = entity.WasteInfo ==null?target.WasteInfo: entity.WasteInfo;
            target.OrderFrequency = entity.OrderFrequency == null ? target.OrderFrequency : entity.OrderFrequency;
            target.ItemFrequency = entity.ItemFrequency == null ? target.ItemFrequency : entity.ItemFrequency;
            target.PointsRedeemItemQty = entity.PointsRedeemItemQty;
        }

        /// <summary>
        /// Builds a fresh OrderItem with an object initializer. With no earlier value to preserve,
        /// null strings pass straight through, and PendingFlag is taken from the incoming line.
        /// </summary>
        public static OrderItem MapToOrdrItem(BalanceItem entity)
        {
            var target = new OrderItem()
            {
                IDNo = entity.IDNo,
            SerialNo = entity.SerialNo,
            ParentSerialNo = entity.ParentSerialNo,
            ParentItemCode = entity.ParentItemCode,
            SeatNumber = entity.SeatNumber,
            TaxRate = entity.TaxRate,
            VoidReason = entity.VoidReason,
            VoidFlag = entity.VoidFlag,
            PresetDiscountCode = entity.PresetDiscountCode,
            ManuallyEnterWeight = entity.ManuallyEnterWeight,
            RedeemItem = entity.RedeemItem,
            RedeemPoints = entity.RedeemPoints,

           CourseSendFlag = entity.CourseSendFlag,
            OtherChargeItem = entity.OtherChargeItem,
            OnlineItemId = entity.OnlineItemId,
            BatchNumber = entity.BatchNumber,
            ServiceName = entity.ServiceName,
            ServiceCode = entity.ServiceCode,

            CategoryCode = entity.CategoryCode,
            ItemCode = entity.ItemCode,
            Qty = entity.Qty,
            Price = entity.Price,
            PackagePrice = entity.PackagePrice,
            Discount = entity.Discount,
            Condition = entity.Condition,

            CourseCode = entity.CourseCode,
            PriceSelect = entity.PriceSelect,
            SpecialOrder = entity.SpecialOrder,
            GiftFlag = entity.GiftFlag,
            AllowGift = entity.AllowGift,
            Scalable = entity.Scalable,
            TareWeight = entity.TareWeight,
            SourceIdNo = entity.SourceIdNo,
            WasteInfo = entity.WasteInfo,
            OrderFrequency = entity.OrderFrequency,
            ItemFrequency = entity.ItemFrequency,
            PendingFlag = entity.PendingFlag,
            PointsRedeemItemQty = entity.PointsRedeemItemQty,
            };
            return target;
        }
    }
}
