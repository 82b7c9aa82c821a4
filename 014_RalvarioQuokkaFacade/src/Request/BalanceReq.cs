/*
 * Builds a balance request from an incoming online order. SetBalanceReq copies the order's header
 * values and maps its source type and meal type onto the internal enums. It then fills Items in a
 * fixed order: unmatched local items, every item of the order being merged, and finally online
 * products not already present by OnlineItemId. When merging happens, MergeOrderHead takes over
 * the local order number, may add header amounts, and calls CalcAmount, which recomputes Amount,
 * service charge, other charge and GST from Items and the header values set earlier. Map copies
 * the resulting header and items into a plain BalanceHead.
 */
using System;
using System.Linq;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums;
using DiscountKindEnum = Ralvario.Quokka.Order.Service.Domain.Enums.DiscountKindEnum;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Commands;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Extends BalanceHead with payment, surcharge and gift-card values taken from the online
    /// order, which Map does not carry over.
    /// </summary>
    public class BalanceReq : BalanceHead
    {
        /// <summary>
        /// Set from PayAmount, forced to 0 when the order is unpaid, and increased by a merged
        /// order's PaidAmount only when Credit is true.
        /// </summary>
        public decimal PaidAmount { get; set; }
        /// <summary>
        /// Holds the online PaidFlag; MergeOrderHead uses it to decide whether to add the merged
        /// order's header amounts.
        /// </summary>
        public bool Credit { get; set; }
        public decimal OnlineSurchage { get; set; }
        public decimal BalanceDeduction { get; set; }
        public bool CancelOrderBalance { get; set; }
        public bool FastPayByCheckOut { get; set; }
        /// <summary>
        /// 当单Gift card 消费金额
        /// </summary>
        public decimal GiftCardUseAmount { get; set; }
        /// <summary>
        /// gift card code
        /// </summary>
        public string GiftCardCode { get; set; }

        /// <summary>
        /// localOrder is the existing local copy of this order and may be null; needMergerOrder,
        /// when non-null, has all its items folded in. hold enables HoldTime. The fee policy is
        /// used only by CalcAmount, which runs only when a merge takes place.
        /// </summary>
        public void SetBalanceReq(ReceiveOrderInfoDTO onlineOrder, OrderHead needMergerOrder, bool hold, FeeChargeCalculatePolicy configFeeChargeCalculateRule, OrderHead localOrder)
        {
            // sn 修改 = InvoiceNo; 不刷新流水了
            OrderNo = onlineOrder.InvoiceNo;
            OperateTime = DateUtils.ConvertLongToDateTime(onlineOrder.OrderTime);
            TableNo = onlineOrder.TableNo;
            Persons = onlineOrder.persons;
            Kids = onlineOrder.kids;
            Channel = onlineOrder.Channel;
            ChannelOrderDisplayId = onlineOrder.ChannelOrderDisplayId;
            Tips = onlineOrder.Tips;
            // With no table number, the pickup number becomes the table label only for the listed
            // sources, so PickupNo "12" gives TableNo "#12". App, QrCode and Osk orders keep an
            // empty TableNo.
            if (string.IsNullOrEmpty(onlineOrder.TableNo) && !string.IsNullOrEmpty(onlineOrder.PickupNo))
            {
                if (onlineOrder.SourceType == (int)SourceKindEnum.Online ||
                    onlineOrder.SourceType == (int)SourceKindEnum.Uber ||
                    onlineOrder.SourceType == (int)SourceKindEnum.Easi ||
                    onlineOrder.SourceType == (int)SourceKindEnum.Deliverect ||
                    onlineOrder.SourceType == (int)SourceKindEnum.VivaCashier ||
                    onlineOrder.SourceType == (int)SourceKindEnum.Panda ||
                    onlineOrder.SourceType == (int)SourceKindEnum.MenuLog)
                {
                    TableNo = "#" + onlineOrder.PickupNo;
                }
            }
            GST = onlineOrder.Gst;

            // App, QrCode and all listed channels become Online, and Osk becomes Osk. Any other
            // source type leaves SourceKind and OpFrom at their existing values.
            if (onlineOrder.SourceType == (int)SourceKindEnum.App ||
                onlineOrder.SourceType == (int)SourceKindEnum.QrCode ||
                onlineOrder.SourceType == (int)SourceKindEnum.Online ||
                onlineOrder.SourceType == (int)SourceKindEnum.VivaCashier ||
                onlineOrder.SourceType == (int)SourceKindEnum.Uber ||
                onlineOrder.SourceType == (int)SourceKindEnum.Easi ||
                onlineOrder.SourceType == (int)SourceKindEnum.Deliverect ||
                onlineOrder.SourceType == (int)SourceKindEnum.Panda ||
                onlineOrder.SourceType == (int)SourceKindEnum.MenuLog)
            {
                SourceKind = Ralvario.Quokka.Common.SourceKindEnum.Online;
                OpFrom = Ralvario.Quokka.Common.SourceKindEnum.Online;
            }
            if (onlineOrder.SourceType == (int)SourceKindEnum.Osk)
            {
                SourceKind = Ralvario.Quokka.Common.SourceKindEnum.Osk;
                OpFrom = Ralvario.Quokka.Common.SourceKindEnum.Osk;
            }
            // MealType 1–4 map to Dinein, Takeaway, Pickup and Delivery. Any other value leaves
            // OrderType as it was.
            if (onlineOrder.MealType == (int)MealTypeEnum.DINEIN)
            {
                OrderType = Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.TableServiceDineIn;
            }
            else if (onlineOrder.MealType == (int)MealTypeEnum.TAKEAWAY)
            {
                OrderType = Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderTakeaway;
            }
            else if (onlineOrder.MealType == (int)MealTypeEnum.PICKUP)
            {
                OrderType = Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderPickUp;
            }
            else if (onlineOrder.MealType == (int)MealTypeEnum.DELIVERY)
            {
                // Only the delivery meal type sets Delivery; nothing here sets it back to false.
                OrderType = Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderDelivery;
                Delivery = true;
            }

            // The header dollar discount starts at zero. In case 2 below, the online dollar
            // discount is stored in VoucherAmount instead.
            DollarDiscount = 0;
            PriceIncludesGST = onlineOrder.PriceIncludesGST;
            CurrentGSTRate = onlineOrder.CurrentGstRate;
            ServiceCharge = onlineOrder.ServiceCharge;
            ServiceChargeRate = onlineOrder.ServiceChargeRate;
            OtherCharge = onlineOrder.OtherCharge;
            OtherChargeRate = onlineOrder.OtherChargeRate;
            PackageCharge = onlineOrder.PackageCharge;
            TotalRedeemPoints = onlineOrder.TotalRedeemPoints;
            RedeemPoints = onlineOrder.RedeemPointsEqAmount;
            VoucherID = onlineOrder.VoucherID;
            DepositBalance = onlineOrder.DepositBalance;
            PointsBalance = onlineOrder.PointsBalance;
            // Cases 1 and 3 put the voucher or member amount into VoucherDiscount, and case 2 puts
            // the dollar discount into VoucherAmount. Any other value leaves DiscountKind and both
            // amounts unchanged.
            switch (onlineOrder.DiscountKind)
            {
                case 1:
                    VoucherDiscount = onlineOrder.VoucherAmount;
                    DiscountKind = DiscountKindEnum.VoucherDiscount;
                    break;
                case 2:
                    VoucherAmount = onlineOrder.DollarDiscount;
                    DiscountKind = DiscountKindEnum.DollarDiscount;
                    break;
                case 3:
                    VoucherDiscount = onlineOrder.MemberDiscountAmount;
                    DiscountKind = DiscountKindEnum.MemberDiscount;
                    break;
            }

            MemberID = onlineOrder.MemberCode;
            CustomerName = onlineOrder.ReceiverName;
            CustomerAddress = onlineOrder.DetailAddress;
            CustomerTelephone = onlineOrder.ReceiverPhone;
            Notes = onlineOrder.Note;
            OnlineOrderId = onlineOrder.OrderSn;
            Credit = onlineOrder.PaidFlag;
            OnlineSurchage = onlineOrder.Surcharge;
            // Points-redeemed units are excluded before discounts are subtracted. For example, a
            // product at 10 with Qty 3 and 1 redeemed, plus a product at 5 with Qty 2 and a
            // voucher of 4, gives 20 + 10 - 4 = 26. CalcAmount replaces this value only when a
            // merge occurs.
            Amount = DigitHelper.MoneyRounding(onlineOrder.ProductList.Sum(n => n.Price * (n.Qty - n.PointsRedeemItemQty)) - onlineOrder.RedeemPointsEqAmount - onlineOrder.VoucherAmount - onlineOrder.DollarDiscount - onlineOrder.MemberDiscountAmount);
            OrderVersion = onlineOrder.OrderVersion;
            DeliveryFee = onlineOrder.DeliveryFee;
            PaidAmount = onlineOrder.PayAmount;
            BalanceDeduction = onlineOrder.BalanceDeduction;
            GiftCardUseAmount = onlineOrder.GiftCardUseAmount;
            GiftCardCode = onlineOrder.CardCode;
            // A copied manual rate that is non-negative overrides the policy-driven service charge
            // in CalcAmount.
            if (localOrder != null)
            {
                ManualServiceChargeRate = localOrder.ManualServiceChargeRate;
            }
            // Unpaid orders leave PayMode untouched; paid orders are marked OnlinePay.
            if (!onlineOrder.PaidFlag)
            {
                PaidAmount = 0;
            }
            else
            {
                PayMode = Ralvario.Quokka.Order.Service.Domain.Enums.PayModeEnum.OnlinePay;
            }
            // For pickup with a PickUpTime, ExcRecvTime.Value is read, so ExcRecvTime must be
            // non-null in that case or .Value throws. Otherwise delivery and pickup take their due
            // time from ExceptDeliveryTime when it is present.
            if (OrderType == Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderPickUp && !string.IsNullOrEmpty(onlineOrder.PickUpTime))
            {
                DueTime = QuokkaDateUtils.GetDateTimeMilliseconds(onlineOrder.ExcRecvTime.Value);
            }
            else if (OrderType == Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderDelivery ||
                     OrderType == Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderPickUp)
            {
                if (onlineOrder.ExceptDeliveryTime != null)
                {
                    DueTime = QuokkaDateUtils.GetDateTimeMilliseconds(onlineOrder.ExceptDeliveryTime.Value);
                }
            }
            // HoldTime is set only when hold is requested and the prepare time is a positive
            // value. Zero or null leaves it unchanged.
            if (hold)
            {
                //holdtime
                if (onlineOrder.ExceptPrepareTime != null)
                {
                    if (onlineOrder.ExceptPrepareTime > 0)
                    {
                        HoldTime = QuokkaDateUtils.GetDateTimeMilliseconds(onlineOrder.ExceptPrepareTime.Value);
                    }
                }
            }
            // MachineID follows the source: Uber, Easi, Deliverect and Panda get their own value,
            // and all others get "ONLINE". Combined with OpName it forms LockKey, so an Uber order
            // locks on "UBERralvario".
            OpName = "ralvario";
            if (onlineOrder.SourceType == (int)SourceKindEnum.Uber)
            {
                MachineID = "UBER";
            }
            else if (onlineOrder.SourceType == (int)SourceKindEnum.Easi)
            {
                MachineID = "EASI";
            }
            else if (onlineOrder.SourceType == (int)SourceKindEnum.Deliverect)
            {
                MachineID = "Deliverect";
            }
            else if (onlineOrder.SourceType == (int)SourceKindEnum.Panda)
            {
                MachineID = "Panda";
            }
            else
            {
                MachineID = "ONLINE";
            }
            // Delivery and pickup orders never pay after dinner. Other types do unless the online
            // order asks for priority checkout.
            if (OrderType == Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderDelivery ||
                OrderType == Ralvario.Quokka.Order.Service.Domain.Enums.OrderTypeEnum.PhoneOrderPickUp)
            {
                PayAfterDinner = false;
            }
            else
            {
                PayAfterDinner = !onlineOrder.dineInPriorityCheckout;
            }
            SourceType = onlineOrder.SourceType;
            var needMergeLocalOrder = false;
            // Local items with no OnlineItemId that are not voided are kept when no online product
            // has the same IDNo and ProductCode pair. Adding one marks the local header for
            // merging. The pattern match already guarantees a non-empty list.
            if (localOrder is { OrderItems: not null and { Count: > 0 } } && localOrder.OrderItems.Count > 0 && localOrder.OrderItems.Any(x => string.IsNullOrEmpty(x.OnlineItemId)))
            {
                foreach (var item in localOrder.OrderItems.Where(x => string.IsNullOrEmpty(x.OnlineItemId) && !x.VoidFlag))
                {
                    var onlineFlag =
                        onlineOrder.ProductList.Any(x => x.IdNum == item.IDNo && x.ProductCode == item.ItemCode);
                    if (!onlineFlag)
                    {
                        var balanceItem = OrderItemToBalanceItem(item);
                        AddItem(balanceItem);
                        needMergeLocalOrder = true;
                    }
                }
            }
            // Every item of the merge order is added, voided ones included, with no duplicate
            // check.
            if (needMergerOrder is { OrderItems: not null and { Count: > 0 } } && needMergerOrder.OrderItems.Count() > 0)
            {
                foreach (var item in needMergerOrder.OrderItems)
                {
                    var balanceItem = OrderItemToBalanceItem(item);
                    AddItem(balanceItem);
                }
            }

            // A product is skipped when an item with the same OnlineItemId is already in Items.
            // That item may come from the merge order or from an earlier product with the same
            // ItemId.
            foreach (var onlineProduct in onlineOrder.ProductList)
            {
                if (Items == null || !Items.Any(x => x.OnlineItemId == onlineProduct.ItemId))
                {
                    BalanceItem item = new BalanceItem();
                    item.ItemCode = onlineProduct.ProductCode;
                    // Enum.ToObject accepts integers that are not defined in ItemConditionEnum and
                    // keeps them as raw values without error.
                    item.Condition = (ItemConditionEnum)Enum.ToObject(typeof(ItemConditionEnum), onlineProduct.Condition);
                    item.PriceSelect = onlineProduct.PriceKind;
                    item.Qty = onlineProduct.Qty;
                    item.Price = onlineProduct.Price;
                    item.PackagePrice = onlineProduct.PackagePrice;
                    item.TaxRate = onlineProduct.TaxRate;
                    item.RedeemItem = onlineProduct.RedeemItem;
                    item.RedeemPoints = onlineProduct.RedeemPoints;
                    item.SpecialOrder = onlineProduct.SpecialOrder;
                    item.CourseSendFlag = true;
                    item.OnlineItemId = onlineProduct.ItemId;
                    item.IDNo = onlineProduct.IdNum;
                    item.PointsRedeemItemQty = onlineProduct.PointsRedeemItemQty;
                    // The product's own Discount acts only as a flag. The rate applied is the
                    // order-wide DiscountPercent × 100, so 0.1 becomes 10, which CalcAmount
                    // divides by 100 again to charge 90% of the price.
                    if (onlineProduct.Discount > 0)
                    {
                        item.Discount = onlineOrder.DiscountPercent * 100;
                    }
                    else
                    {
                        item.Discount = 0;
                    }
                    if (localOrder != null && localOrder.OrderItems != null)
                    {
                        // The first local item matching by OnlineItemId or by IDNo supplies
                        // local-only attributes and replaces the online IDNo.
                        var localItem = localOrder.OrderItems.Where(x => x.OnlineItemId == onlineProduct.ItemId || x.IDNo == onlineProduct.IdNum).FirstOrDefault();
                        if (localItem != null)
                        {
                            item.IDNo = localItem.IDNo;
                            item.CategoryCode = localItem.CategoryCode;
                            item.VoidFlag = localItem.VoidFlag;
                            item.GiftFlag = localItem.GiftFlag;
                            item.AllowGift = localItem.AllowGift;
                            item.Scalable = localItem.Scalable;
                            item.ManuallyEnterWeight = localItem.ManuallyEnterWeight;
                            item.TareWeight = localItem.TareWeight;
                        }
                    }

                    item.SerialNo = onlineProduct.SerialNo;
                    item.ParentSerialNo = onlineProduct.ParentSerialNo;
                    item.ParentItemCode = onlineProduct.ParentProductCode;
                    item.ServiceCode = "Online";
                    item.ServiceName = "Online";
                    AddItem(item);
                }
            }

            // The local header is merged first and the merge order second. When both apply, the
            // merge order's OrderNo wins, and CalcAmount runs twice with the second result kept.
            if (needMergeLocalOrder)
            {
                MergeOrderHead(localOrder, configFeeChargeCalculateRule);
            }
            if (needMergerOrder != null)
            {
                MergeOrderHead(needMergerOrder, configFeeChargeCalculateRule);
            }
        }

        /// <summary>
        /// Totals are added only when Credit is true. CalcAmount then runs unconditionally and
        /// overwrites Amount, ServiceCharge, OtherCharge and GST, so only the summed
        /// DollarDiscount, RedeemPoints, PackageCharge, DeliveryFee, TotalRedeemPoints and
        /// PaidAmount survive the merge.
        /// </summary>
        private void MergeOrderHead(OrderHead localOrder, FeeChargeCalculatePolicy configFeeChargeCalculateRule)
        {
            OrderNo = localOrder.OrderNo;
            if (!string.IsNullOrEmpty(localOrder.OnlineOrderId))
            {
                OnlineOrderId = localOrder.OnlineOrderId;
            }
            if (Credit)
            {
                DollarDiscount += localOrder.DollarDiscount;
                ServiceCharge += localOrder.ServiceCharge;
                OtherCharge += localOrder.OtherCharge;
                PackageCharge += localOrder.PackageCharge;
                TotalRedeemPoints += localOrder.TotalRedeemPoints;
                RedeemPoints += localOrder.RedeemPoints;
                Amount += localOrder.Amount;
                DeliveryFee += localOrder.DeliveryFee;
                PaidAmount += localOrder.PaidAmount;
            }
            CalcAmount(localOrder.OrderDate, configFeeChargeCalculateRule);
        }

        private BalanceItem OrderItemToBalanceItem(OrderItem orderItem)
        {
            return EntityUtils.Mapper<OrderItem, BalanceItem>(orderItem);
        }

        /// <summary>
        /// Recomputes the header totals from Items and must run after Items, DiscountKind, the
        /// rates and ManualServiceChargeRate have been set. Amount feeds both charges, and both
        /// charges feed GST.
        /// </summary>
        public void CalcAmount(DateTime orderDate, FeeChargeCalculatePolicy feeChargeCalculatePolicy)
        {
            Decimal lineDiscount = 0;
            Decimal taxAmount = 0; //税费金额
            foreach (var item in Items)
            {
                // Discount is a percentage. For Price 20, Qty 2 and Discount 10, the discounted
                // price is 18, the line discount is 4, and item tax is computed on 36.
                var discount = (item.Discount / 100);
                var discountPrice = item.Price * (1 - discount);
                lineDiscount += (item.Price - discountPrice) * item.Qty;

                taxAmount += GSTCalculator.calcGST(discountPrice * item.Qty, item.TaxRate, PriceIncludesGST);
            }

            lineDiscount = DigitHelper.MoneyRounding(lineDiscount);
            //修复打印浮点数问题
            if (Math.Abs(lineDiscount) <= 0.01m)
            {
                lineDiscount = 0;
            }
            // Member-discount orders do not subtract line discounts; their reduction arrives
            // through VoucherDiscount.
            if (DiscountKind == DiscountKindEnum.MemberDiscount)
            {
                Amount = DigitHelper.MoneyRounding(Items.Sum(x => (x.Price * x.Qty)) - DollarDiscount - RedeemPoints - VoucherDiscount - VoucherAmount);
            }
            else
            {
                Amount = DigitHelper.MoneyRounding(Items.Sum(x => (x.Price * x.Qty)) - lineDiscount - DollarDiscount - RedeemPoints - VoucherDiscount - VoucherAmount);
            }

            // Without a manual rate, or with a negative one, the policy decides whether
            // ServiceChargeRate applies, for example Amount 100 at 10 gives 10. A manual rate of 0
            // or more always applies, and 0 yields no charge.
            if (!ManualServiceChargeRate.HasValue || ManualServiceChargeRate.Value < 0)
            {
                if (feeChargeCalculatePolicy.AllowCalcServiceCharge(orderDate, OrderType))
                    ServiceCharge = DigitHelper.MoneyRounding(((Amount) * (ServiceChargeRate) / 100));
                else
                    ServiceCharge = 0;
            }
            else
            {
                ServiceCharge = DigitHelper.MoneyRounding(((Amount) * ManualServiceChargeRate.Value / 100));
            }
            if (feeChargeCalculatePolicy.AllowCalcOtherCharge())
            {
                // Kind 0 charges a percentage of Amount. Kind 1 charges a percentage of the
                // other-charge lines only, after their line discounts and minus the full price of
                // those that are also redeem items, floored at 0. Any other kind yields 0.
                if (feeChargeCalculatePolicy.CalculateOtherChargeKind == 0)
                {
                    OtherCharge = DigitHelper.MoneyRounding(((Amount) * (OtherChargeRate) / 100));
                }
                else if (feeChargeCalculatePolicy.CalculateOtherChargeKind == 1)
                {
                    var lineDiscountOtherChargeItem =
                        Items.Where(n => n.OtherChargeItem && n.RedeemItem).Sum(x => x.Price * x.Qty);
                    var lineDiscount2 = Items.Where(n => n.OtherChargeItem).Sum(n => (n.Price - (n.Price * (1 - (n.Discount / 100)))) * n.Qty);
                    // For example, two other-charge lines at 10 × 2 with 10% off and 5 × 1
                    // redeemed give 25 - 2 - 5 = 18, and at a 5% rate OtherCharge is 0.9.
                    var subtotal = DigitHelper.MoneyRounding(Items.Where(n => n.OtherChargeItem).Sum(x => x.Price * x.Qty)
                        - lineDiscount2 - lineDiscountOtherChargeItem);

                    subtotal = subtotal < 0 ? 0 : subtotal;

                    OtherCharge = DigitHelper.MoneyRounding(subtotal * OtherChargeRate / 100);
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

            // Charges and fees minus the header discounts are taxed at the order's CurrentGSTRate
            // and added to the per-item tax.
            taxAmount += GSTCalculator.calcGST(ServiceCharge + OtherCharge + PackageCharge + DeliveryFee - DollarDiscount - RedeemPoints - VoucherDiscount - VoucherAmount, CurrentGSTRate, PriceIncludesGST);

            // Negative tax is clamped to 0 only when Amount is non-negative; with a negative
            // Amount, a negative GST is kept.
            if (Amount >= 0)
            {
                if (taxAmount <= 0)
                {
                    taxAmount = 0;
                }
            }
            GST = DigitHelper.MoneyRounding(taxAmount);
        }
        /// <summary>
        /// Built from MachineID and OpName, both set in SetBalanceReq, so every order from the same
        /// source shares one key.
        /// </summary>
        public string LockKey { get { return MachineID + OpName; } }

        /// <summary>
        /// Copies the header into a new BalanceHead. Items goes into a new list that holds the same
        /// item objects. Members declared only on BalanceReq, such as PaidAmount, Credit and the
        /// gift-card values, are not carried.
        /// </summary>
        public static BalanceHead Map(BalanceReq entity)
        {
            return new BalanceHead
            {
                OnlineOrderId = entity.OnlineOrderId,
                PickUpNo = entity.PickUpNo,
                ReserveNo = entity.ReserveNo,
                OrderNo = entity.OrderNo,
                OperateTime = entity.OperateTime,
                DueTime = entity.DueTime,
                EndDueTime = entity.EndDueTime,
                TableNo = entity.TableNo,
                Persons = entity.Persons,
                Amount = entity.Amount,
                GST = entity.GST,
                OpName = entity.OpName,
                MachineID = entity.MachineID,
                SourceKind = entity.SourceKind,
                OrderType = entity.OrderType,
                DollarDiscount = entity.DollarDiscount,
                DiscountKind = entity.DiscountKind,
                PriceIncludesGST = entity.PriceIncludesGST,
                CurrentGSTRate = entity.CurrentGSTRate,
                ServiceCharge = entity.ServiceCharge,
                ServiceChargeRate = entity.ServiceChargeRate,
                OtherCharge = entity.OtherCharge,
                OtherChargeRate = entity.OtherChargeRate,
                PackageCharge = entity.PackageCharge,
                TotalRedeemPoints = entity.TotalRedeemPoints,
                RedeemPoints = entity.RedeemPoints,
                DiscountOperator = entity.DiscountOperator,
                PresetDiscountCode = entity.PresetDiscountCode,
                VoucherID = entity.VoucherID,
                VoucherAmount = entity.VoucherAmount,
                VoucherDiscount = entity.VoucherDiscount,
                MemberID = entity.MemberID,
                CustomerName = entity.CustomerName,
                CustomerAddress = entity.CustomerAddress,
                CustomerTelephone = entity.CustomerTelephone,
                Notes = entity.Notes,
                Items = entity.Items.ToList(),
                OrderVersion = entity.OrderVersion,
                Delivery = entity.Delivery,
                DeliveryFee = entity.DeliveryFee,
                PayAfterDinner = entity.PayAfterDinner,
                HoldTime = entity.HoldTime,
                TeamNo = entity.TeamNo,
                TeamTables = entity.TeamTables,
                PayMode = entity.PayMode,
                ChannelOrderDisplayId = entity.ChannelOrderDisplayId,
                Channel = entity.Channel,
                Tips = entity.Tips,
                OpFrom = entity.OpFrom,
                Kids = entity.Kids,
                ManualServiceChargeRate = entity.ManualServiceChargeRate
            };
        }
    }
}
