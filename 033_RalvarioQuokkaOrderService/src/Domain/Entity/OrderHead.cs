/*
 * Holds an order header and its line items, marked with a monthly table-split attribute, and
 * rebuilds both from a BalanceHead snapshot. ResetFromBalance copies header fields through Map. It
 * then checks existing items against the incoming BalanceItems: unmatched ones are marked removed,
 * matched ones are updated, and new ones are appended with fresh IDNo values from GetMaxItemIdNo.
 * After that it renumbers OrderIndex and sets the pending state. CalcAmount derives Amount,
 * ServiceCharge, OtherCharge and GST from the non-removed, non-gift items, and Validate checks
 * Amount against the item total less discounts and points. The read-only totals are recomputed
 * from the stored fields on every access, and TotalDiscount can write VoucherDiscount as a side
 * effect.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using System.Data;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using System.Linq;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("orderh")]
    [TableSplit(TableSplitAlgorithmEnum.Month)]
    public class OrderHead : AbstractOrderHead
    {
        /// <summary>
        /// Key of the record. ResetFromBalance overwrites it from the balance head, and for some
        /// tableless orders takes TableNo from its characters at positions 6 to 9.
        /// </summary>
        [IdField]
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string TableNo { get; set; }
        public string BookingNo { get; set; }
        public bool Credit { get; set; }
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
        public decimal ManualServiceChargeRate { get; set; }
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
        /// Nullable: RealTableNo tests it with == false, so null is not treated as false.
        /// </summary>
        public bool? PayAfterDinner { get; set; }
        public string GiftCardCode { get; set; }
        public decimal GiftCardAmount { get; set; }
        public string OnlineOrderId { get; set; }
        public int? OnlineMealType { get; set; }
        public DateTime? HoldTime { get; set; }
        /// <summary>
        /// When None, OrderType is derived from BillKind, Delivery, VIPNo and SourceKind.
        /// SetBillKindByType sets it explicitly.
        /// </summary>
        public OrderTypeEnum SourceOrderType { get; set; }
        /// <summary>
        /// 是否参与销售统计
        /// </summary>
        public bool? SyncPerformance { get; set; }
        public string TeamNo { get; set; }
        public string TeamTables { get; set; }
        public PayModeEnum PayMode { get; set; }
        public string ChannelOrderDisplayId { get; set; }
        public string Channel { get; set; }
        /// <summary>
        /// Set by ResetFromBalance to true when any non-void item is pending, otherwise false.
        /// </summary>
        public bool PendingOrder { get; set; }
        public bool ExperienceFlag { get; set; }
        public int CrmSeq { get; set; }

        /// <summary>
        /// 处理舍位(四舍五入）
        /// </summary>
        public decimal DropFraction { get; set; }
        public long? GuestId { get; set; }
        public int SourceType { get; set; }
        public decimal CurrentPointsAmount { get; set; }
        public decimal PointMultiplierAmount { get; set; }
        public decimal RefundPointMultiplierAmount { get; set; }
        public decimal DepositBalance { get; set; }
        public decimal PointsBalance { get; set; }

        /// <summary>
        /// Total saved by member prices on the items (OrderH.MemberSavings).
        /// </summary>
        public decimal MemberSavings { get; set; }

        public OrderNotifyStatus NotifyStatus { get; set; }
        public DateTime? NotifyAt { get; set; }

        /// <summary>
        /// May be null until AddItem or ResetFromBalance creates it. Validate, CalcAmount and the
        /// item-based getters enumerate it directly, so they need a non-null list.
        /// </summary>
        public IList<OrderItem> OrderItems { get; set; }
        public int PaymentCount { get; set; }
        /// <summary>
        /// Subtracted from Amount in Validate's second check and added back in SaleAmount.
        /// </summary>
        public decimal ActualPointsAmount { get; set; }

        /// <summary>
        /// 获取最大的ID序号
        /// </summary>
        /// <param name="deployType"></param>
        /// <returns></returns>
        public int GetMaxItemIdNo(DeployTypeEnum deployType)
        {
            if (deployType == DeployTypeEnum.Client)
            {
                if (OrderItems == null || !OrderItems.Any(c => c.IDNo >= 1000))
                {
                    return 1000;
                }
                else
                {
                    return OrderItems.Where(c => c.IDNo >= 1000).Max(c => c.IDNo);
                }
            }
            else
            {
                if (OrderItems == null || !OrderItems.Any(c => c.IDNo < 1000))
                {
                    return 0;
                }
                else
                {
                    return OrderItems.Where(c => c.IDNo < 1000).Max(c => c.IDNo);
                }
            }
        }

        /// <summary>
        /// Same range rule as GetMaxItemIdNo, applied to OrderIndex.
        /// </summary>
        public int GetMaxItemOrderIndex(DeployTypeEnum deployType)
        {
            if (deployType == DeployTypeEnum.Client)
            {
                if (OrderItems == null || !OrderItems.Any(c => c.OrderIndex >= 1000))
                {
                    return 1000;
                }
                else
                {
                    return OrderItems.Where(c => c.OrderIndex >= 1000).Max(c => c.OrderIndex);
                }
            }
            else
            {
                if (OrderItems == null || !OrderItems.Any(c => c.OrderIndex < 1000))
                {
                    return 0;
                }
                else
                {
                    return OrderItems.Where(c => c.OrderIndex < 1000).Max(c => c.OrderIndex);
                }
            }
        }

        /// <summary>
        /// Creates the list on first use, so callers need not check for null.
        /// </summary>
        public void AddItem(OrderItem orderItem)
        {
            if (OrderItems == null)
            {
                OrderItems = new List<OrderItem>();
            }
            OrderItems.Add(orderItem);
        }

        /// <summary>
        /// Copies header fields from the balance head onto target. Fields not listed here keep
        /// their current values, including OrderDate, InvoiceNo, PaidAmount, Credit and the item
        /// list.
        /// </summary>
        private void Map(BalanceHead entity, OrderHead target)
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
            target.OrderType = entity.OrderType;
            target.Kids = entity.Kids;
            // A null manual rate from the balance head is stored as -1.
            target.ManualServiceChargeRate = entity.ManualServiceChargeRate ?? -1;
            target.GuestId = entity.GuestId;
            target.DropFraction = entity.DropFraction;
            target.SourceType = entity.SourceType;
            target.CurrentPoints = entity.CurrentPoints;
            target.CurrentPointsAmount = entity.CurrentPointsAmount;
            target.DepositBalance = entity.DepositBalance;
            target.PointsBalance = entity.PointsBalance;
        }

        /// <summary>
        /// Besides rebuilding this order, this writes back into balanceHead: SourceKind, the
        /// current points pair, OnlineItemId/BatchNumber/SourceIdNo on matched items, and
        /// OrderControlMinutes. The caller's object is therefore changed as well.
        /// </summary>
        public void ResetFromBalance(BalanceHead balanceHead)
        {
            // A known SourceKind on this order wins over the incoming one, so Map below copies it
            // back unchanged.
            if (this.SourceKind != SourceKindEnum.None)
            {
                balanceHead.SourceKind = SourceKind;
            }
            // If either current-points field is zero, both fall back to the redeem totals so Map
            // copies a matching pair. Example: CurrentPoints 0, TotalRedeemPoints 50 and
            // RedeemPoints 5 become CurrentPoints 50 and CurrentPointsAmount 5.
            if (0 == balanceHead.CurrentPoints || 0 == balanceHead.CurrentPointsAmount)
            {
                balanceHead.CurrentPoints = balanceHead.TotalRedeemPoints;
                balanceHead.CurrentPointsAmount = balanceHead.RedeemPoints;
            }
            Map(balanceHead, this);

            // VIPNo is one of the inputs OrderType uses when SourceOrderType is None.
            if (!string.IsNullOrWhiteSpace(balanceHead.MemberID))
            {
                this.VIPNo = 1;
            }
            if (!string.IsNullOrEmpty(balanceHead.ReserveNo))
            {
                this.BookingNo = balanceHead.ReserveNo;
            }

            if (this.OrderItems == null)
            {
                this.OrderItems = new List<OrderItem>();
            }
            else
            {
                // For a non-local source whose operation is not AppOrder or WeChatOrdr, every
                // existing item must appear in the incoming list with the same IDNo and ItemCode.
                // Otherwise the reset aborts after the header copy but before any item changes.
                if ((balanceHead.SourceKind != SourceKindEnum.Local) && (balanceHead.OpFrom != SourceKindEnum.AppOrder)
                    && (balanceHead.OpFrom != SourceKindEnum.WeChatOrdr) && this.OrderItems.Any(x =>
                  !balanceHead.Items.Any(c => c.IDNo == x.IDNo && x.ItemCode == c.ItemCode)))
                {
                    throw new MessageException(Quokka.Common.QuokkaMessageType.CommandAborted);
                }
                // For a Local balance the list is emptied. Together with the IDNo test in the loop
                // below, every incoming item is then added as new with a fresh IDNo.
                if (balanceHead.SourceKind == SourceKindEnum.Local)
                {
                    this.OrderItems.Clear();
                }
            }

            LogHelper.Info("OrderItems :" + JsonConvert.SerializeObject(OrderItems), "ResetFromBalance");


            // Outside AppOrder and WeChatOrdr operations, an existing item is marked removed, not
            // deleted, when no incoming item matches it by IDNo (or by a shared non-empty
            // OnlineItemId) with the same ItemCode. It stays in the list and keeps counting in
            // GetMaxItemIdNo.
            if ((balanceHead.OpFrom != SourceKindEnum.AppOrder) && (balanceHead.OpFrom != SourceKindEnum.WeChatOrdr))
            {
                //清除订单项中多余的订单项
                foreach (OrderItem orderItem in OrderItems)
                {
                    if ((balanceHead.Items.Any(x => ((x.IDNo == orderItem.IDNo) || (!string.IsNullOrEmpty(x.OnlineItemId) && !string.IsNullOrEmpty(orderItem.OnlineItemId) && x.OnlineItemId == orderItem.OnlineItemId)) && x.ItemCode == orderItem.ItemCode)) == false)
                    {
                        LogHelper.Info("删除Item，IDNo=" + orderItem.IDNo + ",OnlineItemId=" + orderItem.OnlineItemId + ",ItemCod=" + orderItem.ItemCode, "ResetFromBalance");
                        orderItem.MarkRemoved();
                    }
                }
            }
            // Sets BillKind, Delivery and SourceOrderType from the incoming type before BillKind
            // is tested below.
            SetBillKindByType(balanceHead.OrderType);
            // A tableless order from a Local, None or ZomatoOrdr source gets its table number from
            // OrderNo characters 6 to 9, so OrderNo needs at least 10 characters. Phone orders use
            // the pick-up number instead when one is given.
            if (string.IsNullOrEmpty(balanceHead.TableNo) && (SourceKind == SourceKindEnum.Local || SourceKind == SourceKindEnum.None || SourceKind == SourceKindEnum.ZomatoOrdr))
            {
                TableNo = OrderNo.Substring(6, 4);
                if (BillKind == BillKindEnum.PhoneOrder)
                {
                    if (!string.IsNullOrEmpty(balanceHead.PickUpNo))
                    {
                        TableNo = balanceHead.PickUpNo;
                    }
                }
            }
            // New items continue numbering after the highest IDNo in this deployment's range.
            int iCurrIDNo = GetMaxItemIdNo(Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DeployType);
            if (OrderItems.Count > 0)
            {
                iCurrIDNo = GetMaxItemIdNo(Ralvario.Infrastructure.Common.Config.StaticConfig.Settings.DeployType);
            }
            // OrderIndex is renumbered from scratch on every reset, in the order of
            // balanceHead.Items. Items below IDNo 1000 get 1, 2, 3 and so on; items at 1000 or
            // above get 1000, 1001 and so on.
            int iCurrOrderIndex = 1;
            int iCurrOnlineOrderIndex = 1000;
            var curTime = DateUtils.LocalTime;
            // Latest batch number among the incoming items, used below to fill LastBatchNumber.
            var batchNo = balanceHead.Items.Max(x => x.BatchNumber);
            foreach (BalanceItem balanceItem in balanceHead.Items)
            {
                OrderItem itemNew = null;
                // Items without a positive IDNo, and every item of a Local balance, become new
                // rows with the next IDNo.
                if (balanceItem.IDNo <= 0 || balanceHead.SourceKind == SourceKindEnum.Local)
                {
                    iCurrIDNo++;
                    itemNew = BalanceItem.MapToOrdrItem(balanceItem);
                    itemNew.IDNo = iCurrIDNo;
                    itemNew.OrderOperator = balanceHead.OpName;
                    itemNew.OriginalPrice = balanceItem.Price;
                    itemNew.PrintFlag = false;
                    itemNew.CreateAt = curTime;
                    itemNew.BuzUpdateAt = curTime;
                    BuzUpdateAt = curTime;
                    if (string.IsNullOrWhiteSpace(itemNew.BatchNumber))
                    {
                        // A missing batch number defaults to the current time formatted as
                        // HH:mm:ss.
                        itemNew.BatchNumber = curTime.ToString("HH:mm:ss");
                    }
                    itemNew.MarkNew();
                    itemNew.OrderNo = balanceHead.OrderNo;
                    if (itemNew.ItemCode == "----")
                    {
                        itemNew.Category = "";
                        itemNew.CategoryCode = "";
                    }

                    // With no source IDNo, the new item becomes its own source.
                    if (balanceItem.SourceIdNo <= 0)
                    {
                        itemNew.SourceIdNo = itemNew.IDNo;
                    }
                    AddItem(itemNew);
                }
                else
                {
                    // Only items whose IsClean() is true can match. Each match is marked dirty at
                    // the end of this branch, and finding no match aborts the reset.
                    itemNew = OrderItems
                        .Where(x => x.IsClean() && x.IDNo == balanceItem.IDNo && x.ItemCode == balanceItem.ItemCode)
                        .FirstOrDefault();
                    if (itemNew == null)
                    {
                        throw new MessageException(Quokka.Common.QuokkaMessageType.CommandAborted);
                    }
                    // A business-data change stamps both the item and the header with the same
                    // time.
                    if (itemNew.BuzDataChanged(balanceItem))
                    {
                        itemNew.BuzUpdateAt = curTime;
                        BuzUpdateAt = curTime;
                    }
                    // Previous quantity, used to detect a quantity change after the copy.
                    var iQtyPre = itemNew.Qty;
                    if (string.IsNullOrEmpty(balanceItem.OnlineItemId))
                    {
                        balanceItem.OnlineItemId = itemNew.OnlineItemId;
                    }
                    // The stored batch number and SourceIdNo override the incoming values, and a
                    // missing OnlineItemId is filled from the stored item. Only then does
                    // CopyPropertyToOrdrItem copy the balance item onto the stored one.
                    balanceItem.BatchNumber = itemNew.BatchNumber;
                    balanceItem.SourceIdNo = itemNew.SourceIdNo;
                    BalanceItem.CopyPropertyToOrdrItem(balanceItem, itemNew);
                    // A printed, non-void item whose quantity changed is flagged for reprint and
                    // remembers its old quantity. Example: printed Qty 2 changed to 3 gives
                    // PrintFlag false and OriginalQty 2.
                    if (!itemNew.VoidFlag && itemNew.PrintFlag && iQtyPre != itemNew.Qty)
                    {
                        itemNew.PrintFlag = false;
                        itemNew.OriginalQty = iQtyPre;
                    }
                    // A negative quantity on an item that had a positive original quantity is
                    // clamped to zero, and the change is timestamped.
                    if (itemNew.Qty < 0 && itemNew.OriginalQty > 0)
                    {
                        itemNew.Qty = 0;
                        itemNew.BuzUpdateAt = curTime;
                        BuzUpdateAt = curTime;
                    }

                    if (itemNew.Qty > 0 && iQtyPre > itemNew.OriginalQty && iQtyPre != itemNew.Qty && itemNew.PrintFlag)
                    {
                        itemNew.OriginalQty = iQtyPre;
                    }
                    itemNew.SIDNo = itemNew.IDNo;
                    itemNew.MarkDirty();
                }
                // Any item other than IDNo 1 that has no LastBatchNumber takes the latest incoming
                // batch number.
                if (itemNew.IDNo != 1 && string.IsNullOrEmpty(itemNew.LastBatchNumber))
                {
                    itemNew.LastBatchNumber = batchNo;
                }

                // Redeemed items are priced at zero. The exception is an AppOrder or WeChatOrdr
                // item with fewer points-redeemed units than its quantity, which keeps the
                // incoming unit price.
                if (itemNew.RedeemItem)
                {
                    itemNew.Price = 0;
                    if (balanceHead.SourceKind == SourceKindEnum.AppOrder || balanceHead.SourceKind == SourceKindEnum.WeChatOrdr)
                    {
                        if (balanceItem.PointsRedeemItemQty < balanceItem.Qty)
                        {
                            itemNew.Price = balanceItem.Price;
                        }
                    }
                }

                if (itemNew.IDNo >= 1000)
                {
                    itemNew.OrderIndex = iCurrOnlineOrderIndex;
                    iCurrOnlineOrderIndex++;
                }
                else
                {
                    itemNew.OrderIndex = iCurrOrderIndex;
                    iCurrOrderIndex++;
                }


            }
            // OrderControlMinutes of -1 stops pending end times from being set below; it is forced
            // for non-pending balances.
            if (!balanceHead.PendingOrder)
            {
                balanceHead.OrderControlMinutes = -1;
            }
            // Any non-void pending item marks the whole order pending. Such items without an end
            // time get now plus OrderControlMinutes. Example: 15 minutes at 12:00 gives
            // PendingEndAt 12:15.
            if (OrderItems.Any(x => x.PendingFlag == ItemPendingStatus.Pending && !x.VoidFlag))
            {
                PendingOrder = true;
                if (balanceHead.OrderControlMinutes != -1)
                {
                    foreach (var item in OrderItems.Where(x => x.PendingFlag == ItemPendingStatus.Pending && !x.VoidFlag && !x.PendingEndAt.HasValue).ToList())
                    {
                        item.PendingEndAt = DateUtils.NowTime.AddMinutes(balanceHead.OrderControlMinutes);
                    }
                }
            }
            else
            {
                PendingOrder = false;
            }

            // Runs last so that parent links use the final IDNo values assigned above.
            OrderItemRelationBuilder.ResetParentLevelIDNo(OrderItems);
        }

        /// <summary>
        /// Either returns true with an empty message or throws; message is never set to anything
        /// else. A takeout order must have a table number.
        /// </summary>
        public bool Validate(out string message)
        {
            message = "";
            if (string.IsNullOrEmpty(TableNo) && (BillKind == BillKindEnum.TakeOut))
            {
                throw new MessageException(Quokka.Common.QuokkaMessageType.InvalidData, "Table No.");
            }
            // Item total over non-removed, non-gift items, rounded the same way as Amount.
            var iAmount = OrderItems.Where(x => !x.IsRemoved() && !x.GiftFlag).Sum(x => x.Price * x.Qty);
            iAmount =     DigitHelper.MoneyRounding(iAmount);
            // Amount must be within 0.01 of the item total minus TotalDiscount,
            // CurrentPointsAmount and ActualPointsAmount. Reading TotalDiscount may itself set
            // VoucherDiscount. AppOrder and WeChatOrdr sources skip this check.
            if (Math.Abs(Amount - (iAmount - TotalDiscount - CurrentPointsAmount - ActualPointsAmount)) > 0.01m
                 && SourceKind != SourceKindEnum.AppOrder && SourceKind != SourceKindEnum.WeChatOrdr)
            {
                // On a mismatch, ActualPointsAmount is taken off the stored Amount and the check
                // is retried, so Amount stays changed even if the check then throws. Example:
                // items 100, TotalDiscount 10, CurrentPointsAmount 0, ActualPointsAmount 5 expect
                // 85; Amount 90 fails, becomes 85 and passes.
                this.Amount = this.Amount - this.ActualPointsAmount;
                if (Math.Abs(Amount - (iAmount - TotalDiscount - CurrentPointsAmount - ActualPointsAmount)) > 0.01m
                    && SourceKind != SourceKindEnum.AppOrder && SourceKind != SourceKindEnum.WeChatOrdr)
                {

                    throw new MessageException(Quokka.Common.QuokkaMessageType.OrderItemAmountNotMatch, $"Amount:{Amount},itemAmount:{iAmount},TotalDiscount:{TotalDiscount},RedeemPoints:{RedeemPoints}");
                }
            }

            return true;
        }

        /// <summary>
        /// Item discounts are percentages: price 10 with Discount 20 gives a net price of 8. So 2 ×
        /// Qty goes to itemDiscount, and GST is computed on 8 × Qty at the item's tax rate. Removed
        /// and gift items are skipped.
        /// </summary>
        public void CalcAmount(MergeOrderCommand command, FeeChargeCalculatePolicy feeChargeCalculatePolicy)
        {
            decimal itemDiscount = 0;
            decimal gst = 0;
            foreach (OrderItem item in OrderItems)
            {
                if (!item.IsRemoved() && !item.GiftFlag)
                {
                    var disc = item.Discount / 100;
                    var amount = item.Price * (1 - disc);
                    itemDiscount += (item.Price - amount) * item.Qty;
                    gst += GSTCalculator.calcGST(amount * item.Qty, item.TaxRate, PriceIncludesGST);
                }
            }
            // The voucher discount only counts for the voucher discount kind; it is zeroed before
            // being subtracted below.
            if (DiscountKind != DiscountKindEnum.VoucherDiscount)
            {
                VoucherDiscount = 0;
            }
            itemDiscount = Ralvario.Infrastructure.Common.Helper.DigitHelper.MoneyRounding(itemDiscount);
            // A residue of 0.01 or less after rounding counts as no discount.
            if (Math.Abs(itemDiscount) <= 0.01m)
            {
                itemDiscount = 0;
            }

            //解决一定打印账单时没有生成应收额和服务费
            var itemAmount = OrderItems.Where(x => !x.IsRemoved() && !x.GiftFlag).Sum(x => x.Price * x.Qty);
            // A non-positive item total zeroes the amount, the charges and GST, and returns early;
            // the item GST gathered above is discarded.
            if (itemAmount <= 0)
            {
                Amount = 0;
                ServiceCharge = 0;
                OtherCharge = 0;
                GST = 0;
                return;
            }
            // For command Iso3 "HKG", Amount is the rounded item total with no discounts
            // subtracted.
            if (command.Iso3 == "HKG")
            {
                Amount = DigitHelper.MoneyRounding(itemAmount);
            }
            else
            {
                // Example: items 100, itemDiscount 5, DollarDiscount 3, RedeemPoints 2, vouchers 0
                // give Amount 90.
                Amount = DigitHelper.MoneyRounding(itemAmount - itemDiscount - DollarDiscount - RedeemPoints - VoucherDiscount - VoucherAmount);
            }
            // The service charge is a percentage of the discounted Amount, if the policy allows it
            // for this date and order type. Example: 90 × 10 / 100 = 9.
            if (feeChargeCalculatePolicy.AllowCalcServiceCharge(OrderDate, OrderType))
            {
                ServiceCharge = DigitHelper.MoneyRounding(Amount * ServiceChargeRate / 100M);
            }
            else
            {
                ServiceCharge = 0;
            }
            if (feeChargeCalculatePolicy.AllowCalcOtherCharge())
            {
                // Kind 0 charges on the whole Amount. Kind 1 charges only on OtherChargeItem
                // items, net of their percentage discounts and of redeemed items' value, floored
                // at zero. Any other kind charges nothing.
                if (feeChargeCalculatePolicy.CalculateOtherChargeKind == 0)
                {
                    OtherCharge = DigitHelper.MoneyRounding(Amount * OtherChargeRate / 100M);
                }
                else if (feeChargeCalculatePolicy.CalculateOtherChargeKind == 1)
                {
                    var itemRedeemAmount = OrderItems.Where(x => !x.IsRemoved() && !x.GiftFlag).Where(n => n.OtherChargeItem && n.RedeemItem).Sum(x => x.Price * x.Qty);
                    var itemDisc = OrderItems.Where(x => !x.IsRemoved() && !x.GiftFlag).Where(n => n.OtherChargeItem).Sum(n => (n.Price - n.Price * (1 - n.Discount / 100)) * n.Qty);
                    decimal itemAmount1 = DigitHelper.MoneyRounding(OrderItems.Where(x => !x.IsRemoved() && !x.GiftFlag).Where(n => n.OtherChargeItem).Sum(x => x.Price * x.Qty) - itemDisc - itemRedeemAmount);
                    itemAmount1 = itemAmount1 >= 0 ? itemAmount1 : 0;
                    OtherCharge = DigitHelper.MoneyRounding(itemAmount1 * OtherChargeRate / 100M);
                }
                else
                {
                    OtherCharge = 0;
                }
            }
            else
            {
                OtherCharge = 0;
            }

            // Header-level charges add GST at CurrentGSTRate, with header discounts and vouchers
            // reducing that base. A non-positive GST total is clamped to zero whenever Amount is
            // not negative.
            gst += GSTCalculator.calcGST(ServiceCharge + OtherCharge + PackageCharge + DeliveryFee - DollarDiscount - RedeemPoints - VoucherDiscount - VoucherAmount, CurrentGSTRate, PriceIncludesGST);
            if (Amount >= 0 && gst <= 0)
            {
                gst = 0;
            }
            GST = DigitHelper.MoneyRounding(gst);
        }

        public OrderTypeEnum OrderType
        {
            get
            {
                // An explicit SourceOrderType wins; otherwise the type is derived from BillKind,
                // Delivery, VIPNo and SourceKind.
                if (this.SourceOrderType == OrderTypeEnum.None)
                {
                    return OrderTypeAndKindConverter.ToBillType(BillKind, Delivery, VIPNo, SourceKind);
                }
                else
                {
                    return SourceOrderType;
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// Only PhoneOrderDelivery sets Delivery to true; other types leave Delivery as it was.
        /// </summary>
        public void SetBillKindByType(OrderTypeEnum orderType)
        {
            BillKind = OrderTypeAndKindConverter.ToBillKind(orderType);
            if (orderType == OrderTypeEnum.PhoneOrderDelivery)
            {
                Delivery = true;
            }
            SourceOrderType = orderType;
        }

        public bool BuzDataChanged(BalanceHead balanceItem)
        {
            // Compares only the money fields listed here; other header differences give false.
            if (balanceItem.Amount != Amount ||
                balanceItem.DollarDiscount != DollarDiscount ||
                balanceItem.VoucherDiscount != VoucherDiscount ||
                balanceItem.VoucherAmount != VoucherAmount ||
                balanceItem.RedeemPoints != RedeemPoints ||
                balanceItem.PackageCharge != PackageCharge ||
                balanceItem.DeliveryFee != DeliveryFee ||
                balanceItem.GST != this.GST
            )
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 销售合计  SaleTotalAmount    
        /// </summary>
        public decimal SaleTotalAmount
        {
            get
            {
                // GST is added only when prices exclude it, and DropFraction is taken off.
                // Example: Amount 90, service charge 9 and GST 7.92 with prices excluding GST give
                // 106.92 minus DropFraction.
                if (PriceIncludesGST)
                {
                    return Amount + ServiceCharge + OtherCharge + PackageCharge + DeliveryFee - DropFraction;
                }
                else
                {
                    return Amount + ServiceCharge + OtherCharge + PackageCharge + DeliveryFee + GST - DropFraction;
                }
            }
        }

        public decimal SaleAmount
        {
            get
            {
                // Adds discounts and points back to Amount to give the pre-discount sale value.
                // Reading TotalDiscount may set VoucherDiscount.
                return Amount + TotalDiscount + ActualPointsAmount;
            }
        }

        /// <summary>
        /// 已付额  SalePaid
        /// </summary>
        /// <returns></returns>
        public decimal SalePaidAmount
        {
            get
            {
                // Removes surcharges and tips from the paid total so it compares with
                // SaleTotalAmount.
                return PaidAmount - Surcharge - SpecialCharge - Tips;
            }
        }

        /// <summary>
        /// 未付额   SaleReceivable
        /// </summary>
        /// <returns></returns>
        public decimal SaleReceivableAmount
        {
            get
            {
                // A positive result is still owed; a negative one is overpaid.
                return SaleTotalAmount - SalePaidAmount;
            }
        }

        /// <summary>
        /// 总金额( 合计 + Tip + Charges+surcharge)    FullTotalAmount
        /// </summary>
        public decimal FullTotalAmount
        {
            get
            {
                return SaleTotalAmount + Tips + Surcharge + SpecialCharge;
            }
        }

        /// <summary>
        /// 折扣额=所有明细折扣
        /// </summary>
        public decimal ItemDiscount
        {
            get
            {
                // Percentage discount summed over non-gift items. Example: price 10, Qty 2 at 15%
                // adds 3.
                return
                    DigitHelper.MoneyRounding(OrderItems.Where(x=>!x.GiftFlag).Sum(x => x.Price * x.Qty * x.Discount / 100));
            }
        }    
        /// <summary>
        /// 折扣额=所有明细折扣
        /// </summary>
        public decimal TotalDiscount
        {
            get
            {
                // Reading this property can copy ItemDiscount into VoucherDiscount when the latter
                // is zero. So the first read changes the stored field, and later calls such as
                // CalcAmount then see it.
                if (VoucherDiscount == 0 && ItemDiscount>0)
                {//当VoucherDiscount==0 &ItemDiscount>0表示料理折扣，需合并到VoucherDiscount
                    VoucherDiscount = ItemDiscount;
                }
                return DollarDiscount + VoucherDiscount + VoucherAmount;
            }
        }

        /// <summary>
        /// 总赠送额
        /// </summary>
        public decimal TotalGiftAmount
        {
            get
            {
                return DigitHelper.MoneyRounding(OrderItems.Where(x => x.GiftFlag).Sum(x => x.Price * x.Qty));
            }
        }

        /// <summary>
        /// 积分汇换抵扣总额
        /// </summary>
        public decimal ItemExchangeRedeemPoints
        {
            get
            {
                // Uses OriginalPrice because ResetFromBalance sets redeemed items' Price to zero.
                return DigitHelper.MoneyRounding(OrderItems.Where(x => x.RedeemItem).Sum(x => x.OriginalPrice * x.Qty));
            }
        }
        /// <summary>
        /// 优惠总额
        /// </summary>
        public decimal FullPromotionAmount
        {
            get
            {
                return TotalDiscount + ItemExchangeRedeemPoints + RedeemPoints;
            }
        }

        /// <summary>
        /// 获取折扣（方式涉及到整体打折和第件折扣时, 显示为 N/A）
        /// </summary>
        public decimal DiscountRate
        {
            get
            {
                // An empty list gives 0. With no header discount or a member discount, the result
                // is the highest item percentage; any other discount kind gives 0.
                if (OrderItems.Count == 0)
                {
                    return 0;
                }

                if (DiscountKind == DiscountKindEnum.None || DiscountKind == DiscountKindEnum.MemberDiscount)
                {
                    return OrderItems.Max(x => x.Discount);
                }
                return 0;
            }
        }

        public OrderPaymentStatusEnum PaymentStatus
        {
            get
            {
                // Credit counts as paid whatever PaidAmount is. Otherwise any positive payment is
                // reported as partial, even when it covers the total.
                if (Credit)
                {
                    return OrderPaymentStatusEnum.Paid;
                }
                if (PaidAmount > 0)
                {
                    return OrderPaymentStatusEnum.PartialPayment;
                }
                return OrderPaymentStatusEnum.Unpaid;
            }
        }

        public bool JudgeOrderIsPaidByAmount()
        {
            // Paid when less than 0.009 remains, so overpayment also counts as paid.
            if (SaleReceivableAmount >= 0.009m)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool hasZeroItem()
        {
            return this.OrderItems.Any(x => x.Price == 0 && x.Condition == Common.Enums.ItemConditionEnum.Free && x.VoidFlag == false);
        }

        public bool hasNormalItem()
        {
            return this.OrderItems.Any(x => x.VoidFlag == false);
        }

        public bool isFromOnline()
        {
            return this.SourceKind == SourceKindEnum.AppOrder || this.SourceKind == SourceKindEnum.WeChatOrdr;
        }

        public bool HoldCanPrint()
        {
            // Printing is allowed when there is no hold time or it has already passed by the local
            // clock.
            if (this.HoldTime == null || this.HoldTime.Value <= DateTime.Now)
            {
                return true;
            }
            return false;
        }
        public decimal ValidRefundAmount()
        {
            return PaidAmount;
        }

        public string RealTableNo
        {
            get
            {
                // For a WeChatOrdr source with PayAfterDinner exactly false (not null) on a
                // table-service dine-in order, trailing '#' characters are stripped from the table
                // number.
                if (SourceKind == SourceKindEnum.WeChatOrdr && PayAfterDinner == false && OrderType == OrderTypeEnum.TableServiceDineIn)
                {
                    return this.TableNo.TrimEnd('#');
                }
                return TableNo;
            }
        }
    }
}
