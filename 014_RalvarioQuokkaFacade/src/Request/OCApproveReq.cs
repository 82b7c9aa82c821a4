/*
 * Carries an order header and its lines for approval. The header covers identity and timing, table
 * and booking, party size, amounts and charges, GST settings, discounts and points, vouchers and
 * gift cards, customer and online-channel details, and pay mode. The lines are OCApproveItem
 * entries. Nullable fields such as BuzUpdateAt, DueTime, HoldTime, PayAfterDinner and
 * SyncPerformance can be left unset.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    
    /// <summary>
    /// One order line, keyed by IDNo, with item code, quantity, a void flag and a pending status.
    /// </summary>
    public class OCApproveItem
    {
        public int IDNo { get; set; }
        public string ItemCode { get; set; }
        public decimal Qty { get; set; }
        public bool VoidFlag { get; set; }
        public ItemPendingStatus PendingFlag { get; set; }
    }

    public class OCApproveReq 
    {
        /// <summary>
        /// OrderNo is the only field here that carries the IdField attribute.
        /// </summary>
        [IdField]
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string TableNo { get; set; }
        public string BookingNo { get; set; }
        public bool Credit { get; set; }

        /// <summary>
        /// Nullable, so a request can omit the last business update time entirely.
        /// </summary>
        public DateTime? BuzUpdateAt { get; set; }
        
        public DateTime? CheckoutCompleteTime { get; set; }
        public bool OrderPrinted { get; set; }
        public decimal Tips { get; set; }
        public int Persons { get; set; }
        public int Kids { get; set; }
        public string ServicePerson { get; set; }

        public decimal Amount { get; set; }
        public decimal GST { get; set; }
        public decimal PaidAmount { get; set; }

        public string InvoiceNo { get; set; }
        public int VIPNo { get; set; }
        public string OpName { get; set; }
        public decimal ServiceCharge { get; set; }
        public decimal ServiceChargeRate { get; set; }
        /// <summary>
        /// ManualServiceChargeRate is nullable and kept apart from ServiceChargeRate, so an unset
        /// manual rate differs from a rate of zero.
        /// </summary>
        public decimal? ManualServiceChargeRate { get; set; }
        public decimal Surcharge { get; set; }
        public decimal SpecialCharge { get; set; }
        public string MachineID { get; set; }
        public BillKindEnum BillKind { get; set; }
        public SourceKindEnum SourceKind { get; set; }
        public DateTime? DueTime { get; set; }
        public DateTime? EndDueTime { get; set; }
        public bool Delivery { get; set; }
        public decimal OtherCharge { get; set; }
        public decimal OtherChargeRate { get; set; }
        public decimal PackageCharge { get; set; }
        public bool PriceIncludesGST { get; set; }
        public decimal CurrentGSTRate { get; set; }
        public bool SplitBill { get; set; }
        public string CustomerName { get; set; }

        /// <summary>
        /// DollarDiscount and DiscountKind travel together with the redeemed points and the
        /// operator who applied the discount.
        /// </summary>
        public decimal DollarDiscount { get; set; }
        public DiscountKindEnum DiscountKind { get; set; }
        public decimal TotalRedeemPoints { get; set; }
        public decimal RedeemPoints { get; set; }
        public string DiscountOperator { get; set; }
        public string MemberID { get; set; }
        public decimal CurrentPoints { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerTelephone { get; set; }
        public bool PointsUploaded { get; set; }
        public bool AwardEffective { get; set; }
        public string PresetDiscountCode { get; set; }
        public string VoucherID { get; set; }
        public decimal VoucherAmount { get; set; }
        public decimal VoucherDiscount { get; set; }
        public string SelfOrderMenuGroup { get; set; }
        public string Notes { get; set; }
        public decimal DeliveryFee { get; set; }

        /// <summary>
        /// Nullable, so an absent value differs from false.
        /// </summary>
        public bool? PayAfterDinner { get; set; }
        public string GiftCardCode { get; set; }
        public decimal GiftCardAmount { get; set; }

        public string OnlineOrderId { get; set; }

        /// <summary>
        /// Nullable integer meal type, used alongside OnlineOrderId for online orders.
        /// </summary>
        public int? OnlineMealType { get; set; }
        public DateTime? HoldTime { get; set; }
        public OrderTypeEnum SourceOrderType { get; set; }
        public bool? SyncPerformance { get; set; }
        public string TeamNo { get; set; }
        public string TeamTables { get; set; }
        public PayModeEnum PayMode { get; set; }

        /// <summary>
        /// 渠道单号
        /// </summary>
        public string ChannelOrderDisplayId { get; set; }
        
        /// <summary>
        /// 渠道
        /// </summary>
        public string Channel { get; set; }
        
        
        public bool PendingOrder { get; set; }

        /// <summary>
        /// Lines are matched within the order by their IDNo.
        /// </summary>
        public IList<OCApproveItem> OrderItems { get; set; }
    }
}
