/*
 * Maps a draft order head to the orderhdraft table, split by the MonthYY algorithm. It holds
 * totals, charges, discounts, customer, delivery, team and online-order fields, and its
 * OrderItemDraft lines. A private Map copies a BalanceHead onto a draft field by field. The
 * OrderType property returns the stored SourceOrderType, or, when that is None, derives a type
 * from BillKind, Delivery, VIPNo and SourceKind through OrderTypeAndKindConverter.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Service;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("orderhdraft"), TableSplit(TableSplitAlgorithmEnum.MonthYY)]
    public class OrderHeadDraft : AbstractOrderHead
    {
        /// <summary>
        /// Primary key; each OrderItemDraft points back to its head through its own OrderNo, which
        /// is marked as the parent id.
        /// </summary>
        [IdField]
        public string OrderNo { get; set; } // OrderNo (Primary key) (length: 20)

        public DateTime OrderDate { get; set; } // OrderDate

        public string TableNo { get; set; }// TableNo (length: 20)

        public string BookingNo { get; set; }// BookingNo (length: 20)

        public bool Credit { get; set; }// Credit

        public DateTime? BuzUpdateAt { get; set; } // BuzUpdateAt


        public DateTime? CheckoutCompleteTime { get; set; } // CheckoutCompleteTime

        public bool OrderPrinted { get; set; }// OrderPrinted

        public decimal Tips { get; set; }// Tips

        public int Persons { get; set; }// Persons

        public int Kids { get; set; } // kids
        public string ServicePerson { get; set; }// WaiterName (length: 20)

        public decimal Amount { get; set; }// Amount


        public decimal GST { get; set; }// GST

        public decimal PaidAmount { get; set; }// PaidAmount

        public string InvoiceNo { get; set; }// InvoiceNo (length: 20)

        /// <summary>
        /// One of the four inputs to the derived OrderType; Map does not write it.
        /// </summary>
        public int VIPNo { get; set; }// VIPNo

        public string OpName { get; set; }// OpName

        public decimal ServiceCharge { get; set; }// ServiceCharge

        public decimal ServiceChargeRate { get; set; }// ServiceChargeRate


        /// <summary>
        /// When the BalanceHead value is null, Map stores -1 here, which keeps that case apart from
        /// an explicit rate of 0.
        /// </summary>
        public decimal ManualServiceChargeRate { get; set; }

        public decimal Surcharge { get; set; }// Surcharge


        public decimal SpecialCharge { get; set; }// SpecialCharge

        
        public string MachineID { get; set; }// MachineID

        /// <summary>
        /// One of the four inputs to the derived OrderType when SourceOrderType is None; Map leaves
        /// it untouched, so a mapped draft keeps its earlier BillKind.
        /// </summary>
        public BillKindEnum BillKind { get; set; }// BillKind

        /// <summary>
        /// Copied by Map and also passed to ToBillType when the order type has to be derived.
        /// </summary>
        public SourceKindEnum SourceKind { get; set; }// SourceKind

        public DateTime? DueTime { get; set; }// DueTime

        public DateTime? EndDueTime { get; set; }// EndDueTime

        /// <summary>
        /// Copied by Map and one of the inputs ToBillType uses to derive the order type.
        /// </summary>
        public bool Delivery { get; set; }// Delivery

        public decimal OtherCharge { get; set; }// OtherCharge

        public decimal OtherChargeRate { get; set; }// OtherChargeRate

        public decimal PackageCharge { get; set; }// PackageCharge


        public bool PriceIncludesGST { get; set; }// PriceIncludesGST

        public decimal CurrentGSTRate { get; set; }// CurrentGSTRate

        public bool SplitBill { get; set; }// SplitBill


        public string CustomerName { get; set; }// CustomerName (length: 20)

        public decimal DollarDiscount { get; set; }// DollarDiscount

        public DiscountKindEnum DiscountKind { get; set; }// DiscountKind

        public decimal TotalRedeemPoints { get; set; }// TotalRedeemPoints

        public decimal RedeemPoints { get; set; }// RedeemPoints

        public string DiscountOperator { get; set; }// DiscountOperator (length: 20)

        public string MemberID { get; set; }// MemberID (length: 15)

        public decimal CurrentPoints { get; set; }// CurrentPoints

        public string CustomerAddress { get; set; }// CustomerAddress (length: 120)

        public string CustomerTelephone { get; set; }// CustomerTelephone (length: 20)

        public bool PointsUploaded { get; set; }// PointsUploaded

        public bool AwardEffective { get; set; }// AwardEffective

        public string PresetDiscountCode { get; set; }// PresetDiscountCode (length: 20)

        public string VoucherID { get; set; }// VoucherID (length: 20)

        public decimal VoucherAmount { get; set; }// VoucherAmount

        public decimal VoucherDiscount { get; set; }// VoucherDiscount

        public string SelfOrderMenuGroup { get; set; }// SelfOrderMenuGroup (length: 36)

        public string Notes { get; set; }// Notes (length: 100)

        public decimal DeliveryFee { get; set; }// DeliveryFee

        public bool? PayAfterDinner { get; set; }// PayAfterDinner

        public string GiftCardCode { get; set; }// GiftCardCode (length: 20)

        public decimal GiftCardAmount { get; set; }// GiftCardAmount

        public string OnlineOrderId { get; set; }// OnlineOrderId (length: 60)

        public int? OnlineMealType { get; set; }// OnlineMealType

        public DateTime? HoldTime { get; set; }// HoldTime

        /// <summary>
        /// Backing value for the OrderType getter. None makes the getter derive the type; any other
        /// value is returned as it is.
        /// </summary>
        public OrderTypeEnum SourceOrderType { get; set; }//来源单据类型2019-05-14 2.21 OrderType兼容逻辑修改为防止将来2.21改回其它版本产生不能兼容的情况

        public bool? SyncPerformance { get; set; }// 勾选这个和下单操作员计入业绩

        public string TeamNo { get; set; }// 团体号

        public string TeamTables { get; set; }// 团体所有桌号

        public PayModeEnum PayMode { get; set; }// PayOnline

        public string ChannelOrderDisplayId { get; set; }

        public string Channel { get; set; }

        public bool PendingOrder { get; set; } //2.17 车厢功能需求，增加一个Flag来标识pending列表中非微信点菜需要的单据列表

        public bool ExperienceFlag { get; set; }//2.17 车厢功能需求，增加一个Flag来标识 实时单

        /// <summary>
        /// The draft lines of this head, each an OrderItemDraft.
        /// </summary>
        public IList<OrderItemDraft> OrderItems { get; set; }

        public bool DelFlag { get; set; }

        /// <summary>
        /// Copies header fields from entity onto target one by one. Fields such as OrderDate,
        /// BookingNo, BillKind, VIPNo, InvoiceNo, PaidAmount, Surcharge and OrderItems are not
        /// written and keep what target already held. BalanceHead.OrderType lands in
        /// SourceOrderType, so afterwards the OrderType getter returns it unless it is None. Both
        /// arguments must be non-null, or the first access throws NullReferenceException.
        /// </summary>
        private void Map(BalanceHead entity, OrderHeadDraft target)
        {
            target.OrderNo = entity.OrderNo;
            target.TableNo = entity.TableNo;
            target.Tips = entity.Tips;
            target.Persons = entity.Persons;
            target.Amount = entity.Amount;
            target.GST = entity.GST;
            target.OpName = entity.OpName;
            target.ServiceCharge = entity.ServiceCharge;
            target.ServiceChargeRate = entity.ServiceChargeRate;
            target.MachineID = entity.MachineID;
            target.SourceKind = entity.SourceKind;
            target.DueTime = entity.DueTime;
            target.EndDueTime = entity.EndDueTime;
            target.Delivery = entity.Delivery;
            target.OtherCharge = entity.OtherCharge;
            target.OtherChargeRate = entity.OtherChargeRate;
            target.PackageCharge = entity.PackageCharge;
            target.PriceIncludesGST = entity.PriceIncludesGST;
            target.CurrentGSTRate = entity.CurrentGSTRate;
            target.CustomerName = entity.CustomerName;
            target.DollarDiscount = entity.DollarDiscount;
            target.DiscountKind = entity.DiscountKind;
            target.TotalRedeemPoints = entity.TotalRedeemPoints;
            target.RedeemPoints = entity.RedeemPoints;
            target.DiscountOperator = entity.DiscountOperator;
            target.MemberID = entity.MemberID;
            target.CustomerAddress = entity.CustomerAddress;
            target.CustomerTelephone = entity.CustomerTelephone;
            target.PresetDiscountCode = entity.PresetDiscountCode;
            target.VoucherID = entity.VoucherID;
            target.VoucherAmount = entity.VoucherAmount;
            target.VoucherDiscount = entity.VoucherDiscount;
            target.Notes = entity.Notes;
            target.DeliveryFee = entity.DeliveryFee;
            target.PayAfterDinner = entity.PayAfterDinner;
            target.OnlineOrderId = entity.OnlineOrderId;
            target.HoldTime = entity.HoldTime;
            target.TeamNo = entity.TeamNo;
            target.TeamTables = entity.TeamTables;
            target.PayMode = entity.PayMode;
            target.ChannelOrderDisplayId = entity.ChannelOrderDisplayId;
            target.Channel = entity.Channel;
            target.SourceOrderType = entity.OrderType;
            target.Kids = entity.Kids;
            
            // GetValueOrDefault(-1m) turns a null rate into -1 and passes any set value through,
            // so 10 stays 10.
            target.ManualServiceChargeRate = entity.ManualServiceChargeRate.GetValueOrDefault(-1m);
        }

        /// <summary>
        /// 单据类型
        /// 如果请求中没有OrderType,不改更新;按账单类型更新
        /// </summary>
        public OrderTypeEnum OrderType
        {
            // The value is recomputed on every read. With SourceOrderType None, the result is
            // whatever ToBillType maps BillKind, Delivery, VIPNo and SourceKind to. Once
            // SourceOrderType holds any other value, those four fields no longer affect the
            // result.
            get
            {
                if (SourceOrderType == OrderTypeEnum.None)
                {
                    return OrderTypeAndKindConverter.ToBillType(BillKind, Delivery, VIPNo, SourceKind);
                }

                return SourceOrderType;
            }
            // The setter discards its value, so assigning OrderType has no effect;
            // to change the type, set SourceOrderType instead.
            set
            {
                
            }
        }
    }
}
