/*
 * Sends a paid order's settlement to a CRM settlement service so that member points can be
 * recorded. It builds a PosOrderSettlementCommand from the order header, its items, the payment
 * records and the applied discounts. The public entry points all lead to the full CrmCheckOut
 * overload, and every path except a direct refund call uses refund = false. On a refund, the
 * settlement already sent under the current CrmSeq suffix is cancelled, CrmSeq is incremented and
 * the command is resent under the new suffix. The point multiplier amount is stored on the order
 * head during a normal checkout; the refund calculation later reads that stored value and writes
 * back the running refunded total.
 */
using System;
using System.Linq;
using Ninject;
using Newtonsoft.Json;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Order
{
    public class CheckOutForCrmFacade
    {
        /// <summary>
        /// The services and repositories are filled by Ninject property injection, so they stay
        /// null if the class is constructed outside the container.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }
        [Inject]
        public IMenuItemService MenuItemService { get; set; }
        [Inject]
        public ISettlementService SettlementService { get; set; }
        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }
        [Inject]
        public ICategoryMenuItemService CategoryMenuItemService { get; set; }
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }
        [Inject]
        public IOrderDiscountsService OrderDiscountsService { get; set; }
        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderItemRepository OrderItemRepository { get; set; }
        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderHeadRepository OrderHeadRepository { get; set; }

        /// <summary>
        /// Passes straight through to the order service with the same time window.
        /// </summary>
        public IEnumerable<MerOrderNoVO> ListAllMerchantNotPointsUploadedOrderNo(DateTime startTime, DateTime endTime)
        {
            return OrderService.ListAllMerchantNotPointsUploadedOrderNo(startTime, endTime);
        }

        /// <summary>
        /// An unknown order number does nothing; a found order takes the non-refund path.
        /// </summary>
        public void SyncCrmCheckOut(string orderNo)
        {
            var order = OrderService.GetOrderByOrderNo(orderNo);
            if (order != null)
            {
                CrmCheckOut(order);
            }
        }

        /// <summary>
        /// When refund is true the eligibility check is skipped, so a refund is sent even for
        /// unpaid, non-member or already uploaded orders.
        /// </summary>
        public void CrmCheckOut(OrderHead orderHead, bool refund, string refundBy, RefundMethod? refundMethod, IList<RefundItem> RefundItems)
        {
            try
            {
                //check if there's any record in AcctItems
                var payments = RecvAcctService.ListByParentId(orderHead.OrderNo);
                var isSettledByGiftCard = payments.Any(n => n.PayBy.ToUpper().Equals("GIFTCARD"));
                // A non-refund checkout goes ahead only if the order is Paid, is not yet
                // PointsUploaded, and has either a member ID or a gift card payment. For example,
                // a paid order with no member that was settled by gift card is still sent.
                if (!refund && (orderHead.PaymentStatus != OrderPaymentStatusEnum.Paid || ((string.IsNullOrWhiteSpace(orderHead.MemberID) && !isSettledByGiftCard) || orderHead.PointsUploaded)))
                {
                    return;
                }

                var onlineOrder = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(orderHead.OrderNo);
                var roundingAmount = payments.Select(x => x.Surcharge).Sum();
                var roundingAmount2 = payments.Where(x => x.PayBy.ToUpper().Equals("ROUNDING")).Sum(x => x.PaidAmount);
                var surchargeAmount = roundingAmount + roundingAmount2;
                var discount = OrderDiscountsService.GetActualPointsAndAmount(orderHead.OrderNo);
                var orderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo);
                var items = MenuItemService.ListByIds(orderItems.Select(oi => oi.ItemCode));
                // This runs before the refund branch. On a normal checkout the value is saved to
                // the header, and a later refund reads it back as PointMultiplierAmount.
                var _pointMultiplierAmount = CalPointMultiplierAmount(orderItems, items, orderHead, payments);

                if (!refund)
                {
                    OrderHeadRepository.UpdatePointMultiplierAmount(orderHead.OrderNo, _pointMultiplierAmount);
                }


                var orderPaymentAmount = payments.Where(x => !(x.PayBy.ToUpper().Equals("ROUNDING"))).Sum(x => x.PaidAmount);
                // Money fields are converted to cents. totalAmount sums Qty × OriginalPrice over
                // every item in the header, voided ones included. realPaidAmount leaves out
                // ROUNDING rows, and useBalanceAmount counts only DEPOSIT rows.
                var command = new PosOrderSettlementCommand
                {
                    branchId = RequestContext.BranchId,
                    merchantId = RequestContext.MerchantId,
                    payTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime),
                    orderNo = orderHead.OrderNo,
                    onlineOrderId = onlineOrder == null ? "" : onlineOrder.OnlineOrderId,
                    operateBy = orderHead.OpName,
                    memberCode = orderHead.MemberID,
                    totalAmount = DigitHelper.MoneyToCent(orderHead.OrderItems.Sum(x => x.Qty * x.OriginalPrice)),
                    cashReliefAmount = DigitHelper.MoneyToCent(orderHead.VoucherAmount),
                    discountAmount = DigitHelper.MoneyToCent(orderHead.VoucherDiscount),
                    redeemPoint = (int)discount.Item2,                     //sum of points comparing with discount amount
                    redeemPointEqAmount = DigitHelper.MoneyToCent(discount.Item1),   //sum of discounted amount
                    exchangeEqAmount = DigitHelper.MoneyToCent(orderHead.OrderItems.Where(x => x.RedeemItem).Sum(x => x.Qty * x.OriginalPrice)),
                    exchangeUsePoint = (int)orderHead.OrderItems.Where(x => x.RedeemItem).Sum(x => x.RedeemPoints),
                    ignoreAmount = 0,
                    realPaidAmount = DigitHelper.MoneyToCent(payments.Where(x => !(x.PayBy.ToUpper().Equals("ROUNDING"))).Sum(x => x.PaidAmount)),
                    useBalanceAmount = DigitHelper.MoneyToCent(payments.Where(x => x.PayBy.ToUpper().Equals("DEPOSIT")).Sum(x => x.PaidAmount)),
                    payOrderMenuList = new List<PosOrderSettlementMenuCommand>(),
                    paymentItemList = new List<PosOrderPaymentItemCommand>(),
                    pointMultiplierAmount = DigitHelper.MoneyToCent(_pointMultiplierAmount),
                    pointMultiplierEnable = true,
                };
                // Gift card payments are itemised, with paymentMethod 1, only for orders that are
                // not from online; other payment types are never added to paymentItemList.
                if (isSettledByGiftCard && !orderHead.isFromOnline())
                {
                    var lstGiftCardPayment = payments.Where(x => x.PayBy.ToUpper().Equals("GIFTCARD")).ToList();
                    if (lstGiftCardPayment.Count > 0)
                    {
                        foreach (var item in lstGiftCardPayment)
                        {
                            var paymentItem = new PosOrderPaymentItemCommand
                            {
                                idNo = item.IDNo,
                                paidAmount = DigitHelper.MoneyToCent(item.PaidAmount),
                                paidAt = item.AccountDate,
                                paymentMethod = 1,
                                paymentRelateInfo = item.Notes
                            };

                            command.paymentItemList.Add(paymentItem);
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(orderHead.VoucherID))
                {
                    long couponId = 0;
                    // A VoucherID that is not numeric leaves useCouponId unset rather than
                    // failing.
                    if (long.TryParse(orderHead.VoucherID, out couponId))
                    {
                        command.useCouponId = couponId;
                    }
                }

                // This lookup uses the header's item codes, while the multiplier calculation uses
                // the items loaded through OrderItemRepository.
                var menuItems = MenuItemService.ListByIds(orderHead.OrderItems.Select(x => x.ItemCode));

                // Voided lines are left out of the menu list, although they still count toward
                // totalAmount above.
                foreach (var orderItem in orderHead.OrderItems.Where(x => x.VoidFlag == false))
                {
                    var _orderItem = new PosOrderSettlementMenuCommand
                    {
                        amount = DigitHelper.MoneyToCent(orderItem.Qty * orderItem.Price),
                        unitPrice = DigitHelper.MoneyToCent(orderItem.Price),
                        itemCode = orderItem.ItemCode,
                        itemNumber = orderItem.PaidQty,
                        instruction = orderItem.IsInstruction() ? 1 : 0,
                        orderTime = orderHead.OrderDate
                    };
                    // If the item code is not in the menu, itemGroup and itemCategory stay unset.
                    // Otherwise the category is taken from the first category returned for the
                    // item.
                    var item = menuItems.FirstOrDefault(x => x.ItemCode == orderItem.ItemCode);
                    if (item != null)
                    {
                        var menuCategories = MenuCategoryService.ListByItemCode(item.ItemCode);
                        _orderItem.itemGroup = item.ItemGroup;
                        _orderItem.itemCategory = menuCategories.FirstOrDefault()?.Category;
                    }

                    // Discount is treated as a percentage. For example, Discount 10, Qty 2 and
                    // Price 5 give 90 × 2 × 5 / 100 = 9, which becomes 900 cents.
                    _orderItem.realPayAmount = DigitHelper.MoneyToCent((100 - orderItem.Discount) * orderItem.Qty * orderItem.Price / 100);
                    _orderItem.exchangeNumber = orderItem.RedeemItem ? orderItem.Qty : 0;
                    command.payOrderMenuList.Add(_orderItem);
                }

                if (refund)
                {
                    orderHead = OrderService.GetOrderByOrderNo(orderHead.OrderNo);
                    var oldOrderNo = new PosOrderSettlementCancelCommand();
                    oldOrderNo.orderNo = command.orderNo;
                    // With order number A100 and CrmSeq 0, A100 is cancelled and A100_1 is sent;
                    // the next refund cancels A100_1 and sends A100_2.
                    if (orderHead.CrmSeq != 0)
                        oldOrderNo.orderNo = command.orderNo + "_" + orderHead.CrmSeq;
                    oldOrderNo.branchId = RequestContext.BranchId;
                    oldOrderNo.merchantId = RequestContext.MerchantId;
                    // The cancel time is local time with a literal T and no offset.
                    oldOrderNo.cancelDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    oldOrderNo.operateBy = refundBy;
                    SettlementService.OrderPaymentCancel(oldOrderNo);

                    // The new sequence is saved before the command is resent, so a failure in
                    // OrderPayment still leaves the incremented CrmSeq and the completed cancel in
                    // place.
                    orderHead.CrmSeq++;
                    OrderService.UpdateOrderCrmSeq(orderHead.OrderNo, orderHead.CrmSeq);
                    command.orderNo = command.orderNo + "_" + orderHead.CrmSeq;

                    // On a refund the command carries the multiplier amount that remains after the
                    // refund, and the calculation also saves the refunded total.
                    command.pointMultiplierAmount = DigitHelper.MoneyToCent(calRefundPointMultiplierAmount(orderItems, items, orderHead, payments, refundMethod, RefundItems));
                }
                var response = SettlementService.OrderPayment(command);
                // PointsUploaded is set only once, after a successful response. ResetCurrentPoints
                // is called whatever the response was.
                if (response.isSuccess() && !orderHead.PointsUploaded)
                {
                    OrderService.UpdateOrderPointsUploaded(orderHead.OrderNo);
                }
                OrderService.ResetCurrentPoints(orderHead.OrderNo);

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers cannot tell whether the CRM call
                // or any database update succeeded.
                LogHelper.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sums Price × (1 − Discount/100) × Qty × PointsRedemptionMultiplier over reward-enabled
        /// items that are not redeem items, then scales the total by (base − order discounts) /
        /// base, where the base is the same sum without the multiplier. For example, one item at
        /// price 10, Qty 2, no discount and multiplier 2 gives 40 with a base of 20; order
        /// discounts of 5 make it 40 × 15 / 20 = 30. With no eligible items the base is zero and
        /// the result is 0.
        /// </summary>
        private decimal CalPointMultiplierAmount(IEnumerable<OrderItem> orderItems, IEnumerable<MenuItem> items, OrderHead orderhead, IEnumerable<RecvAcct> payments)
        {
            decimal? multiplierAmount = null;
            foreach (var orderItem in orderItems)
            {
                var item = items.FirstOrDefault(it => it.ItemCode == orderItem.ItemCode);
                if (item != null && item.EnableRewardPoints && !orderItem.RedeemItem)
                {
                    multiplierAmount = (multiplierAmount ?? 0) + orderItem.Price * (1 - orderItem.Discount / 100) * orderItem.Qty * item.PointsRedemptionMultiplier;
                }
            }
            var baseAmount = orderItems.Where(oi => !oi.RedeemItem && items.FirstOrDefault(it => it.ItemCode == oi.ItemCode) != null && items.FirstOrDefault(it => it.ItemCode == oi.ItemCode).EnableRewardPoints).Sum(item => item.Qty * item.Price * ((1 - item.Discount / 100)));
            // RedeemPoints is added directly to the money discounts here, as an amount.
            var orderDiscountAmount = orderhead.RedeemPoints + orderhead.VoucherAmount + orderhead.DollarDiscount;
            if (baseAmount != 0)
            {
                multiplierAmount = multiplierAmount * ((baseAmount - orderDiscountAmount) / baseAmount);
            }
            else
            {
                multiplierAmount = 0;
            }
            return multiplierAmount ?? 0;
        }

        /// <summary>
        /// Works out how much multiplier amount remains after this refund, saves the refunded total
        /// (stored amount minus what remains) to the header, and returns what remains.
        /// </summary>
        private decimal calRefundPointMultiplierAmount(IEnumerable<OrderItem> orderItems, IEnumerable<MenuItem> items, OrderHead orderHead, IEnumerable<RecvAcct> payments, RefundMethod? refundMethod, IList<RefundItem> RefundItems)
        {
            // curRedeemAmount is the net of all non-rounding payments minus tips. curRedeemAmount2
            // counts only positive rows or rows flagged NoSettlement, so negative refund rows
            // without that flag are excluded.
            var curRedeemAmount = payments.Where(x => !(x.PayBy.ToUpper().Equals("ROUNDING"))).Sum(x => x.PaidAmount) - orderHead.Tips;
            var curRedeemAmount2 = payments.Where(x => !(x.PayBy.ToUpper().Equals("ROUNDING")) && (x.PaidAmount > 0 || x.PaymentFlag == RecvAcctPaymentFlagEnum.NoSettlement)).Sum(x => x.PaidAmount) - orderHead.Tips;
            var pointMultiplierAmount = orderHead.PointMultiplierAmount;
            var refundMultiplierAmount = orderHead.RefundPointMultiplierAmount;
            decimal newRefundMultiplierAmount = 0;
            // For a menu refund, each refunded line adds its price after discount × RefundQty ×
            // multiplier. For example, a stored 100 with 20 already refunded and 30 refunded now
            // leaves 50; if the refunds together exceed the stored amount, nothing remains.
            if(refundMethod == RefundMethod.MenuRefund && RefundItems != null)
            {
                decimal refundPointMultiplierAmount = 0;
                foreach (var refundItem in RefundItems)
                {
                    var orderItem = orderItems.FirstOrDefault(it => it.IDNo == refundItem.IDNo);
                    if(orderItem != null)
                    {
                        var item = items.FirstOrDefault(it => it.ItemCode == orderItem.ItemCode);
                        if (item != null && item.EnableRewardPoints && !orderItem.RedeemItem)
                        {
                            refundPointMultiplierAmount = refundPointMultiplierAmount + orderItem.Price * (1 - orderItem.Discount / 100) * refundItem.RefundQty * item.PointsRedemptionMultiplier;
                        }
                    }                    
                }
                if((refundPointMultiplierAmount + refundMultiplierAmount) > pointMultiplierAmount)
                {
                    newRefundMultiplierAmount = 0;
                }
                else
                {
                    newRefundMultiplierAmount = pointMultiplierAmount - refundMultiplierAmount - refundPointMultiplierAmount;
                }
            }
            else
            {
                // Without a menu refund, the remaining base shrinks by the ratio of net payments
                // (after tips) to the non-negative or unsettled payments. Example: base 80, net
                // paid 30 after a 20 refund, positive payments 50, so the new base is 48. If
                // curRedeemAmount2 is zero, no bonus base remains.
                newRefundMultiplierAmount = curRedeemAmount2 == 0 ? 0 : pointMultiplierAmount * curRedeemAmount / curRedeemAmount2;
                // Caps what remains so that it plus the earlier refunds never exceeds the stored
                // amount.
                if ((newRefundMultiplierAmount + refundMultiplierAmount) > pointMultiplierAmount)
                {
                    newRefundMultiplierAmount = pointMultiplierAmount - refundMultiplierAmount;
                }
            }
            // If net payments after tips are zero or negative, no multiplier amount remains,
            // whichever branch ran.
            if(curRedeemAmount <= 0)
            {
                newRefundMultiplierAmount = 0;
            }
            refundMultiplierAmount = pointMultiplierAmount - newRefundMultiplierAmount;
            OrderHeadRepository.UpdateRefundPointMultiplierAmount(orderHead.OrderNo, refundMultiplierAmount);
            return newRefundMultiplierAmount;
        }

        /// <summary>
        /// The default overload: no refund, an empty refundBy, RefundMethod.Default and no refund
        /// items.
        /// </summary>
        public void CrmCheckOut(OrderHead orderHead)
        {
            CrmCheckOut(orderHead, false, "", RefundMethod.Default, null);
        }

        /// <summary>
        /// Runs the checkout synchronously on the caller's thread.
        /// </summary>
        public void CrmTaskAsync(OrderHead orderHead)
        {
            this.CrmCheckOut(orderHead);
        }
    }
}
