/*
 * Manages the payment rows (RecvAcct) of an order and the refunds made against them. Reads list an
 * order's payments and work out how much of each is still refundable. Edits and removals change a
 * payment row and take the difference off the order's paid total inside one UnitOfWork.
 * OrderRefund checks a refund request and then sends it one of three ways: to an EFTPOS terminal,
 * where the response only carries data for the caller; to a QR channel through QRPaymentFacade; or
 * to a new negative RecvAcct row. Refund rows point back to the payment they refund through
 * RelatedRecvID, and every refundable-amount calculation sums those negative rows.
 * OrderRefundOthers gives back vouchers, points and stored deposit through SettlementService, and
 * ManualPrintReceipt reprints terminal receipts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Ninject;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Order;

/// <summary>
/// All services are public properties marked [Inject], so Ninject fills them after construction. An
/// instance made with new has every dependency null.
/// </summary>
public class PaymentManageFacade
{
    [Inject]
    public IOrderService OrderService { get; set; }

    [Inject]
    public IRecvAcctService RecvAcctService { get; set; }

    [Inject]
    public IPaymentMethodService PaymentMethodService { get; set; }

    [Inject]
    public QRPaymentFacade QRPaymentFacade { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }

    [Inject]
    public PrintFacade PrintFacade { get; set; }

    [Inject]
    public CheckOutForCrmFacade CrmCheckOutFacade { get; set; }

    [Inject]
    public IEftTransactionActiveService EftTransactionActiveService { get; set; }

    [Inject]
    public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

    [Inject]
    public EftActivityFacade EftActivityFacade { get; set; }

    [Inject]
    public ISettlementService SettlementService { get; set; }

    [Inject]
    public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderDiscountsRepository OrderDiscountsRepository { get; set; }

    [Inject]
    public IOrderDiscountsService OrderDiscountsService { get; set; }

    #region 订单支付接口

    [Inject]
    public CheckOutForCrmFacade CheckOutForCrmFacade { get; set; }

    [Obsolete("1.0.9之后可以删除，暂时兼容老版本")]
    public IEnumerable<OrderPaymentItemDTO> GetOrderPayments(string orderNo)
    {
        // Maps the rows one to one and does not work out the EFTPOS refund flag that
        // GetOrderPayment adds.
        return RecvAcctService.ListByParentId(orderNo).MapperList<RecvAcct, OrderPaymentItemDTO>();
    }

    public OrderPaymentDTO GetOrderPayment(string orderNo)
    {
        var ret = new OrderPaymentDTO { OrderNo = orderNo };
        var payments = RecvAcctService.ListByParentId(orderNo);
        var paymentMethods = PaymentMethodService.ListAll();
        // Keeps only the rows whose PayBy matches a payment method linked to SmallPayment. Rows
        // for SecondPayment methods are not counted here. The query is deferred, so it is
        // evaluated again by Sum and by Any.
        var quickPayments = payments.Where(c =>
            paymentMethods.Any(x => x.LinkToDevice == LinkToDeviceEnum.SmallPayment && c.PayBy == x.Payment));
        // A terminal refund is allowed only when these rows add up to more than zero and none of
        // them is a negative (refund) row. For example, 50 and -10 gives false because of the -10,
        // and no rows at all sums to 0 and also gives false.
        if (quickPayments.Sum(x => x.PaidAmount) <= 0 || quickPayments.Any(x => x.PaidAmount < 0))
        {
            ret.AllowEFTPOSRefund = false;
        }
        else
        {
            ret.AllowEFTPOSRefund = true;
        }
        ret.Payments = payments.MapperList<RecvAcct, OrderPaymentItemDTO>();

        return ret;
    }

    /// <summary>
    /// Patches one payment row with only the fields the request supplies. If the paid amount
    /// changes, it takes the difference off the order so the order total stays equal to the sum of
    /// its rows.
    /// </summary>
    public BooleanResult UpdateOrderPayments(string orderNo, int idNo, UpdatePaymentReq request)
    {
        // 检查是否有这支付信息
        var recvAcct = RecvAcctService.ListByParentId(orderNo);
        // An empty list gets past this check and is caught by the FirstOrDefault lookup below,
        // which also returns NotFound.
        if (recvAcct == null) return BooleanResult.Value(false, LocalizeMessageType.NotFound);
        var recvItem = recvAcct.FirstOrDefault(x => x.IDNo == idNo);
        if (recvItem == null) return BooleanResult.Value(false, LocalizeMessageType.NotFound);

        // The command starts as a copy of the stored row, so any field the request leaves out
        // keeps its current value.
        var command = recvItem.Mapper<RecvAcct, UpdateAcctCommand>();

        if (request.AccountDate.HasValue)
        {
            command.AccountDate = request.AccountDate.Value;
        }
        #region adjust value
        Decimal orderPaidDiff = 0.0m, adjSurcharge = 0.0m, adjTips = 0.0m;
        if (request.PaidAmount.HasValue)
        {
            // Works out old minus new. A lower amount gives a positive difference that is
            // subtracted from the order, and a higher amount gives a negative difference.
            orderPaidDiff = recvItem.PaidAmount - request.PaidAmount.Value;
            command.PaidAmount = request.PaidAmount.Value;
            // The new amount is spread over surcharge first and then tips. Take a stored row of
            // 100 with surcharge 3 and tips 5. A new amount of 2 caps the surcharge at 2, giving
            // adjSurcharge 1, and counts all 5 of the tips as removed.
            if (request.PaidAmount.Value < recvItem.Surcharge)
            {
                adjSurcharge = recvItem.Surcharge - request.PaidAmount.Value;
                adjTips = recvItem.Tips;
                command.Surcharge = request.PaidAmount.Value;
            }
            else if (request.PaidAmount.Value < recvItem.Surcharge + recvItem.Tips)
            {
                adjSurcharge = 0.0m;
                adjTips = (recvItem.Surcharge + recvItem.Tips) - request.PaidAmount.Value;
                command.Surcharge = recvItem.Surcharge;
                command.Tips = request.PaidAmount.Value - recvItem.Surcharge;
            }
            else
            {
                command.Surcharge = recvItem.Surcharge;
                command.Tips = recvItem.Tips;
            }
        }
        #endregion 
        if (!string.IsNullOrWhiteSpace(request.MachineID))
        {
            command.MachineID = request.MachineID;
        }

        if (!string.IsNullOrWhiteSpace(request.OpName))
        {
            command.OpName = request.OpName;
        }
        if (!string.IsNullOrWhiteSpace(request.PayBy))
        {
            command.PayBy = request.PayBy;
        }

        // The keys are set from the arguments, not taken from the mapped row, so the update always
        // targets the row the caller named.
        command.OrderNo = orderNo;
        command.IDNo = idNo;

        var ret = false;
        // Complete is reached only when the row update and any order update both return true. If
        // either one fails, the unit of work is disposed without being completed.
        using (var unitOfWork = new UnitOfWork())
        {
            ret = RecvAcctService.UpdateOrderPayment(command);
            // If the amount is unchanged, the order is not touched, even when other fields such as
            // PayBy or MachineID were edited.
            if (ret && orderPaidDiff != 0.0m)
            {
                var orderModifiedTime = DateUtils.LocalTime;
                ret = OrderService.SubstractOrderPaidAmount(orderNo, orderPaidDiff, null, adjSurcharge, adjTips, orderModifiedTime, decimal.Zero);
            }
            if (ret) unitOfWork.Complete();
        }
        return BooleanResult.Value(ret);
    }

    public BooleanResult RemoveOrderPayment(string orderNo, int idNo)
    {
        var ret = false;
        // The row is read before it is deleted so that its amounts are still known when the order
        // is adjusted afterwards.
        var recvItem = RecvAcctService.GetById(idNo, orderNo);
        if (recvItem == null) return BooleanResult.Value(false, LocalizeMessageType.NotFound);

        using (var unitOfWork = new UnitOfWork())
        {
            var delResult = RecvAcctService.RemoveById(idNo, orderNo);
            if (delResult.Result)
            {
                var orderModifiedTime = DateUtils.LocalTime;
                // Takes the whole row off the order: its paid amount, its surcharge and its tips.
                // ret stays false if the delete fails, and then Complete is never called.
                ret = OrderService.SubstractOrderPaidAmount(orderNo, recvItem.PaidAmount, null, recvItem.Surcharge, recvItem.Tips, orderModifiedTime, decimal.Zero);
                if (ret) unitOfWork.Complete();
            }
        }
        return BooleanResult.Value(ret);
    }

    public BooleanResult UpdateOrderCredit(string orderNo, bool isCredit)
    {
        return BooleanResult.Value(OrderService.UpdateOrderCredit(orderNo, isCredit));
    }

    #endregion 订单支付接口

    #region 订单退款

    #region old

    /// <summary>
    /// 退款后，还需要调用退款http://localhost:7011/Order/PaymentManage/OrderRefund
    /// </summary>
    /// <param name="orderNo"></param>
    /// <returns></returns>
    public IEnumerable<OrderRefundableItemDTO> GetRefundablePayments(string orderNo)
    {
        // Returns the original payment rows that can still be refunded, plus one CASH entry added
        // at the end.
        var recvAccts = RecvAcctService.ListByParentId(orderNo);
        // 以及退款 || 总支付金额为0不能退款 || Rounding不能退款  || 退款类型为Online不能退款 || 退款类型为GiftCard不能退款
        var filterRecvAccts = recvAccts.Where(x => (x.RelatedRecvID == 0 || x.IDNo == x.RelatedRecvID) && x.PaidAmount > 0 && x.PayBy.ToUpper() != "ROUNDING" && x.PayBy.ToUpper() != "ONLINE"
       && x.PayBy.ToUpper() != "GIFTCARD" && x.PayBy.ToUpper() != "DEPOSIT" && x.PaymentFlag != RecvAcctPaymentFlagEnum.Refunded);
        var refundablePayments = new List<OrderRefundableItemDTO>();
        OrderRefundableItemDTO refundableItem;
        var paymentMethods = PaymentMethodService.ListAll();
        foreach (var recvItem in filterRecvAccts)
        {
            if (recvItem.PayBy == "CASH") continue; // 现金不能退
            refundableItem = new OrderRefundableItemDTO();
            // Collects the refund rows linked to this payment. Their PaidAmount is negative, so
            // adding refundAmount reduces what is left.
            var refund = recvAccts.Where(x => x.IDNo != x.RelatedRecvID && x.RelatedRecvID > 0 && x.RelatedRecvID == recvItem.IDNo);
            decimal refundAmount = 0;
            if (refund != null && refund.Count() > 0)
            {
                refundAmount = refund.Sum(x => x.PaidAmount);
            }
            var method = paymentMethods.Where(x => x.Payment == recvItem.PayBy).FirstOrDefault();
            // When the terminal type splits surcharge (see getSurchargeRefundable), the surcharge
            // stays in the refundable figure. Otherwise it is taken out.
            var isSurSplit = this.getSurchargeRefundable(method.LinkToDevice);
            // Worked example with surcharge not split: paid 100, surcharge 2, special charge 1,
            // tips 5, earlier refunds -30. PaidAmount = 93, RefundableAmount = 100 - 2 - 1 - 5 -
            // 30 = 62, and OrgrefundableAmount = 92.
            refundableItem = new OrderRefundableItemDTO
            {
                IDNo = recvItem.IDNo,
                AccountDate = recvItem.AccountDate,
                PayBy = recvItem.PayBy,
                LinkToDevice = method.LinkToDevice,
                PaidAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.Tips,
                RefundableAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.SpecialCharge - recvItem.Tips + refundAmount,
                OrgrefundableAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.SpecialCharge - recvItem.Tips
            };

            // For payments made on a terminal, the stored transaction found by
            // PaymentActivityBuzId supplies AdditionalData. The caller can pass this back when
            // running the terminal refund.
            if (method.LinkToDevice == LinkToDeviceEnum.SmallPayment ||
               method.LinkToDevice == LinkToDeviceEnum.SecondPayment)
            {
                if (!string.IsNullOrEmpty(recvItem.PaymentActivityBuzId))
                {
                    var eftTransaction = EftTransactionActiveService.GetTransactionData(recvItem.PaymentActivityBuzId);
                    if (eftTransaction != null)
                        refundableItem.AdditionalData = eftTransaction.AdditionalData;
                }
            }

            // Payments that are already fully refunded are left out of the list.
            if (refundableItem.RefundableAmount <= 0) continue;
            refundablePayments.Add(refundableItem);
        }

        // CASH rows are skipped in the loop, so this zero-valued CASH entry is always added. This
        // means a cash refund can always be chosen.
        refundableItem = new OrderRefundableItemDTO
        {
            IDNo = 0,
            PayBy = "CASH",
            PaidAmount = 0,
            RefundableAmount = 0
        };
        refundablePayments.Add(refundableItem);

        return refundablePayments;
    }

    /// <summary>
    /// Uses the same filter and amounts as GetRefundablePayments, with four differences. CASH rows
    /// are kept, no terminal AdditionalData is attached, rows with nothing left to refund are kept,
    /// and no extra CASH entry is added.
    /// </summary>
    public IEnumerable<OrderRefundableItemDTO> GetRefundableByPayments(string orderNo)
    {
        var recvAccts = RecvAcctService.ListByParentId(orderNo);
        // 以及退款 || 总支付金额为0不能退款 || Rounding不能退款  || 退款类型为Online不能退款 || 退款类型为GiftCard不能退款
        var filterRecvAccts = recvAccts.Where(x => (x.RelatedRecvID == 0 || x.IDNo == x.RelatedRecvID) && x.PaidAmount > 0 && x.PayBy.ToUpper() != "ROUNDING" && x.PayBy.ToUpper() != "ONLINE"
        && x.PayBy.ToUpper() != "GIFTCARD" && x.PayBy.ToUpper() != "DEPOSIT" && x.PaymentFlag != RecvAcctPaymentFlagEnum.Refunded);
        var refundablePayments = new List<OrderRefundableItemDTO>();
        var paymentMethods = PaymentMethodService.ListAll();
        foreach (var recvItem in filterRecvAccts)
        {
            var refundableItem = new OrderRefundableItemDTO();
            var refund = recvAccts.Where(x => x.IDNo != x.RelatedRecvID && x.RelatedRecvID > 0 && x.RelatedRecvID == recvItem.IDNo);
            decimal refundAmount = 0;
            if (refund != null && refund.Count() > 0)
            {
                refundAmount = refund.Sum(x => x.PaidAmount);
            }
            var method = paymentMethods.Where(x => x.Payment == recvItem.PayBy).FirstOrDefault();
            var isSurSplit = this.getSurchargeRefundable(method.LinkToDevice);
            refundableItem = new OrderRefundableItemDTO
            {
                IDNo = recvItem.IDNo,
                AccountDate = recvItem.AccountDate,
                PayBy = recvItem.PayBy,
                LinkToDevice = method.LinkToDevice,
                PaidAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.Tips,
                RefundableAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.SpecialCharge - recvItem.Tips + refundAmount,
                OrgrefundableAmount = recvItem.PaidAmount - (isSurSplit ? 0 : recvItem.Surcharge) - recvItem.SpecialCharge - recvItem.Tips
            };
            refundablePayments.Add(refundableItem);
        }
        return refundablePayments;
    }

    #endregion old

    #region new

    /// <summary>
    /// 退款后，还需要调用退款http://localhost:7011/Order/PaymentManage/OrderRefund
    /// </summary>
    /// <param name="orderNo"></param>
    /// <returns></returns>
    public IEnumerable<OrderRefundableItemDTO> GetRefundablePaymentsNew(string orderNo)
    {
        // Differs from GetRefundablePayments in three ways. Amounts take off only tips. The order
        // is loaded so its voucher can be listed. Extra entries are added for deposit, voucher and
        // points.
        var recvAccts = RecvAcctService.ListByParentId(orderNo);
        var order = OrderService.GetOrderByOrderNo(orderNo);
        // 以及退款 || 总支付金额为0不能退款 || Rounding不能退款  || 退款类型为Online不能退款 || 退款类型为GiftCard不能退款
        var filterRecvAccts = recvAccts.Where(x => (x.RelatedRecvID == 0 || x.IDNo == x.RelatedRecvID) && x.PaidAmount > 0 &&
        x.PayBy.ToUpper() != "ROUNDING" && x.PayBy.ToUpper() != "ONLINE"
       && x.PayBy.ToUpper() != "GIFTCARD"
       && x.PaymentFlag != RecvAcctPaymentFlagEnum.Refunded);
        var refundablePayments = new List<OrderRefundableItemDTO>();
        var paymentMethods = PaymentMethodService.ListAll();
        OrderRefundableItemDTO refundableItem;

        foreach (var recvItem in filterRecvAccts)
        {
            if (recvItem.PayBy == "CASH" || recvItem.PayBy == "DEPOSIT") continue; // 现金不能退
            refundableItem = new OrderRefundableItemDTO();
            var refund = recvAccts.Where(x =>
            x.IDNo != x.RelatedRecvID
            && x.RelatedRecvID > 0
            && x.RelatedRecvID == recvItem.IDNo);
            decimal refundAmount = 0;
            if (refund != null && refund.Count() > 0)
            {
                refundAmount = refund.Sum(x => x.PaidAmount);
            }
            var method = paymentMethods.Where(x => x.Payment == recvItem.PayBy).FirstOrDefault();
            var isSurSplit = this.getSurchargeRefundable(method.LinkToDevice);
            // Surcharge and special charge stay in every figure here. Example: paid 100, tips 5,
            // earlier refunds -30 gives PaidAmount 95, RefundableAmount 65 and OrgrefundableAmount
            // 95.
            refundableItem = new OrderRefundableItemDTO
            {
                IDNo = recvItem.IDNo,
                AccountDate = recvItem.AccountDate,
                PayBy = recvItem.PayBy,
                LinkToDevice = method.LinkToDevice,
                PaidAmount = recvItem.PaidAmount - recvItem.Tips,
                RefundableAmount = recvItem.PaidAmount - recvItem.Tips + refundAmount,
                OrgrefundableAmount = recvItem.PaidAmount - recvItem.Tips
            };

            if (method.LinkToDevice == LinkToDeviceEnum.SmallPayment ||
                method.LinkToDevice == LinkToDeviceEnum.SecondPayment)
            {
                if (!string.IsNullOrEmpty(recvItem.PaymentActivityBuzId))
                {
                    var eftTransaction = EftTransactionActiveService.GetTransactionData(recvItem.PaymentActivityBuzId);
                    if (eftTransaction != null)
                        refundableItem.AdditionalData = eftTransaction.AdditionalData;
                }
            }

            if (refundableItem.RefundableAmount <= 0) continue;
            refundablePayments.Add(refundableItem);
        }

        refundableItem = new OrderRefundableItemDTO
        {
            IDNo = 0,
            PayBy = "CASH",
            PaidAmount = 0,
            RefundableAmount = 0
        };
        refundablePayments.Add(refundableItem);
        #region 储值
        // Sums every DEPOSIT row, including the negative rows written by OrderRefundOthers. For
        // example, 40 paid and -15 refunded leaves 25 to offer.
        var depositRecvItem = recvAccts.Where(x => x.PayBy == "DEPOSIT");
        if (depositRecvItem != null && depositRecvItem.Any())
        {
            var depositAmount = depositRecvItem.Sum(od => od.PaidAmount);
            if (depositAmount > 0)
            {
                refundableItem = new OrderRefundableItemDTO
                {
                    IDNo = 0,
                    PayBy = "DEPOSIT",
                    PaidAmount = 0,
                    RefundableAmount = depositAmount
                };
                refundablePayments.Add(refundableItem);
            }
        }
        #endregion 储值

        #region 优惠券
        // A voucher on the order is listed as its own entry with zero amounts and carries
        // VoucherID. OrderRefundOthers later uses that ID to refund the voucher.
        if (!string.IsNullOrEmpty(order.VoucherID))
        {
            refundableItem = new OrderRefundableItemDTO
            {
                IDNo = 0,
                PayBy = "VOUCHER",
                PaidAmount = 0,
                RefundableAmount = 0,
                VoucherID = order.VoucherID
            };
            refundablePayments.Add(refundableItem);
        }
        #endregion 优惠券
        #region 积分
        // POINT discount rows include the negative rows that OrderRefundOthers adds when points
        // are refunded. Once all points have been given back, the sum is 0 and no entry is added.
        var usePoints = OrderDiscountsService.ListOrderDiscountsByDiscountsType(orderNo, "POINT");
        if (usePoints != null && usePoints.Any())
        {
            var refundPoint = usePoints.Sum(od => od.PointsUsed);
            var refundPointAmount = usePoints.Sum(od => od.Amount);
            if (refundPoint > 0)
            {
                refundableItem = new OrderRefundableItemDTO
                {
                    IDNo = 0,
                    PayBy = "POINT",
                    PaidAmount = 0,
                    RefundableAmount = refundPointAmount,
                    RefundablePoints = refundPoint
                };
                refundablePayments.Add(refundableItem);
            }
        }
        #endregion 积分

        return refundablePayments;
    }

    /// <summary>
    /// Uses the same selection as GetRefundableByPayments, but amounts follow the tips-only rule of
    /// GetRefundablePaymentsNew.
    /// </summary>
    public IEnumerable<OrderRefundableItemDTO> GetRefundableByPaymentsNew(string orderNo)
    {
        var recvAccts = RecvAcctService.ListByParentId(orderNo);
        // 以及退款 || 总支付金额为0不能退款 || Rounding不能退款  || 退款类型为Online不能退款 || 退款类型为GiftCard不能退款
        var filterRecvAccts = recvAccts.Where(x => (x.RelatedRecvID == 0 || x.IDNo == x.RelatedRecvID) && x.PaidAmount > 0 && x.PayBy.ToUpper() != "ROUNDING" && x.PayBy.ToUpper() != "ONLINE"
       && x.PayBy.ToUpper() != "GIFTCARD" && x.PayBy.ToUpper() != "DEPOSIT" && x.PaymentFlag != RecvAcctPaymentFlagEnum.Refunded);
        var refundablePayments = new List<OrderRefundableItemDTO>();
        var paymentMethods = PaymentMethodService.ListAll();
        foreach (var recvItem in filterRecvAccts)
        {
            var refundableItem = new OrderRefundableItemDTO();
            var refund = recvAccts.Where(x =>
            x.IDNo != x.RelatedRecvID
            && x.RelatedRecvID > 0
            && x.RelatedRecvID == recvItem.IDNo);
            decimal refundAmount = 0;
            if (refund != null && refund.Count() > 0)
            {
                refundAmount = refund.Sum(x => x.PaidAmount);
            }
            var method = paymentMethods.Where(x => x.Payment == recvItem.PayBy).FirstOrDefault();
            var isSurSplit = this.getSurchargeRefundable(method.LinkToDevice);
            refundableItem = new OrderRefundableItemDTO
            {
                IDNo = recvItem.IDNo,
                AccountDate = recvItem.AccountDate,
                PayBy = recvItem.PayBy,
                LinkToDevice = method.LinkToDevice,
                PaidAmount = recvItem.PaidAmount - recvItem.Tips,
                RefundableAmount = recvItem.PaidAmount - recvItem.Tips + refundAmount,
                OrgrefundableAmount = recvItem.PaidAmount - recvItem.Tips
            };
            refundablePayments.Add(refundableItem);
        }
        return refundablePayments;
    }
    #endregion new

    /// <summary>
    /// Decides whether a device's terminal keeps surcharge inside the refundable amount.
    /// SecondPayment reads LinkEFTPOSType2, and every other device, non-terminal ones included,
    /// reads LinkEFTPOSType. The same seven types make OrderRefund send the request as JSON rather
    /// than as a refund URL.
    /// </summary>
    public bool getSurchargeRefundable(LinkToDeviceEnum linkToDevice)
    {
        var profileRoot = ProfileService.GetProfileRootCache();
        var eftPOSType = profileRoot.GeneralInfo.LinkEFTPOSType;
        if (linkToDevice == LinkToDeviceEnum.SecondPayment)
        {
            eftPOSType = profileRoot.GeneralInfo.LinkEFTPOSType2;
        }
        return
            eftPOSType == EFTPOSTypeEnum.P17 ||
            eftPOSType == EFTPOSTypeEnum.P13 ||
            eftPOSType == EFTPOSTypeEnum.D200_NEW ||
            eftPOSType == EFTPOSTypeEnum.D200_OLD ||
            eftPOSType == EFTPOSTypeEnum.Elavon ||
            eftPOSType == EFTPOSTypeEnum.StoneP13n2Elavon ||
            eftPOSType == EFTPOSTypeEnum.StoneP13n2Smartpay;
    }

    /// <summary>
    /// 退款
    /// </summary>
    /// <param name="orderNo"></param>
    /// <param name="req"></param>
    /// <returns></returns>
    public OrderRefundResp OrderRefund(string orderNo, OrderRefundReq req)
    {
        var order = OrderService.GetOrderByOrderNo(orderNo);
        if (order == null) throw new MessageException(QuokkaMessageType.ObjectNotExist);

        // The amount is rounded before any check, so the limit checks and the stored negative row
        // all use the same two-decimal value.
        req.RefundAmount = Math.Round(req.RefundAmount, 2);

        if (order.ValidRefundAmount() < req.RefundAmount) throw new MessageException(QuokkaMessageType.RefundAmountExceedOrderTotal);

        var paymentMethods = PaymentMethodService.ListAll();
        var paymentMethod = paymentMethods.Where(x => x.Payment == req.PayBy).FirstOrDefault();

        //判断退款方式是否存在
        if (paymentMethod == null || req.RefundAmount <= 0)
        {
            if (req.PayBy.ToLower() != "online" && req.PayBy.ToLower() != "deposit")
                throw new MessageException(QuokkaMessageType.ObjectNotExist);
        }
        var allReceAccts = this.RecvAcctService.ListByParentId(orderNo);
        if (allReceAccts.Count() <= 0) throw new MessageException(QuokkaMessageType.ObjectNotExist);

        //判断退款支付信息是否以及退款过了
        var paidReceAccts = new List<RecvAcct>();
        // Dine-in and take-away orders paid before the meal are checked against all their payment
        // rows, whatever PayBy is. Other orders are checked only against rows of the requested
        // PayBy, and each PayBy other than CASH must have at least one row.
        var isAfterMeal = order.SourceKind == SourceKindEnum.InRestaurant
                          || order.SourceKind == SourceKindEnum.TakeOut;
        if (isAfterMeal && order.PayAfterDinner == false)
        {
            paidReceAccts = allReceAccts.ToList();
        }
        else
        {
            paidReceAccts = allReceAccts.Where(x => x.PayBy == req.PayBy).ToList();
            if (paidReceAccts.Count() <= 0 && req.PayBy != "CASH") throw new MessageException(QuokkaMessageType.ObjectNotExist);
        }

        //判断退款方式的支付金额之和是否大于退款金额
        var paidRecvAcctsAmount = paidReceAccts.Sum(x => x.PaidAmount);
        if (req.PayBy.ToUpper() != "CASH" && paidRecvAcctsAmount < req.RefundAmount) throw new MessageException(QuokkaMessageType.RefundAmountExceedOrderTotal);

        //判断单个退款方式退款的金额
        if (req.PayBy != "CASH" && req.IDNo > 0)
        {
            var allPaidRecvItem = allReceAccts.Where(x => x.IDNo == req.IDNo).FirstOrDefault();
            if (allPaidRecvItem == null) throw new MessageException(QuokkaMessageType.ObjectNotExist);
            var allPaidRefundItem =
                allReceAccts.Where(
                    x => x.PaidAmount < 0 && x.RelatedRecvID == req.IDNo);

            decimal allSingleRefundAmounts = 0;
            if (paidReceAccts != null && paidReceAccts.Count() > 0)
            {
                allSingleRefundAmounts = allPaidRefundItem.Sum(x => x.PaidAmount);
            }
            if ((allPaidRecvItem.PaidAmount + allSingleRefundAmounts) < req.RefundAmount)
            {
                throw new MessageException(QuokkaMessageType.RefundAmountExceedOrderTotal);
            }
        }

        // The version is worked out once, before any path is taken, and each response except the
        // pending-QR one returns it.
        var newVersion = OrderVersionResolver.GetUpdateVersion(order);

        decimal refundGst = req.RefundGst;
        if (req.CalGstByServer)
        {
            // Takes the GST out of a GST-inclusive amount. For example, 110 at a rate of 10 gives
            // 110 × (1 - 1/1.1) = 10, which is then rounded as money.
            refundGst = req.RefundAmount * (1M - 1M / (1M + order.CurrentGSTRate / 100M));
            refundGst = DigitHelper.MoneyRounding(refundGst);
        }

        if (paymentMethod != null)
        {
            //处理小卡退款
            if (paymentMethod.LinkToDevice == LinkToDeviceEnum.SmallPayment ||
                paymentMethod.LinkToDevice == LinkToDeviceEnum.SecondPayment)
            {
                var data = "";

                var profileRoot = ProfileService.GetProfileRootCache();
                // deviceId is 2 for the second terminal and 1 otherwise. It is sent as Seq in the
                // refund URL.
                var deviceId = paymentMethod.LinkToDevice == LinkToDeviceEnum.SecondPayment ? 2 : 1;
                var eftPOSType = paymentMethod.LinkToDevice == LinkToDeviceEnum.SecondPayment ? profileRoot.GeneralInfo.LinkEFTPOSType2 : profileRoot.GeneralInfo.LinkEFTPOSType;
                if (eftPOSType == EFTPOSTypeEnum.P17 ||
                    eftPOSType == EFTPOSTypeEnum.P13 ||
                    eftPOSType == EFTPOSTypeEnum.D200_NEW ||
                    eftPOSType == EFTPOSTypeEnum.D200_OLD ||
                    eftPOSType == EFTPOSTypeEnum.Elavon ||
                    eftPOSType == EFTPOSTypeEnum.StoneP13n2Elavon ||
                    eftPOSType == EFTPOSTypeEnum.StoneP13n2Smartpay)
                {

                    // P17和Stone支付方式,通过桌面POS来退款
                    data = JsonHelper.SerializeObject(req);
                }
                else
                {
                    // Amounts in the URL go through MoneyToCent, and the text fields are
                    // URL-encoded so that notes or names with spaces or & do not break the query.
                    data = string.Format("/eftui/refund?orderNo={0}&machineId={1}&opName={2}&merchantId={3}&branchId={4}&refundAmount={5}&refundIDNo={6}&notes={7}&refundGst={8}&Seq={9}",
                    orderNo, WebUtility.UrlEncode(req.MachineID), WebUtility.UrlEncode(req.OpName), RequestContext.MerchantId, RequestContext.BranchId,
                    DigitHelper.MoneyToCent(req.RefundAmount), req.IDNo, WebUtility.UrlEncode(req.Notes), DigitHelper.MoneyToCent(refundGst), deviceId);
                }

                return OrderRefundResp.ValueOf(true, orderNo, newVersion, true, data);
            }
        }

        //处理ALiPay,微信退款
        if (paymentMethod != null)
        {
            if (paymentMethod.LinkToDevice == LinkToDeviceEnum.Alipay ||
                paymentMethod.LinkToDevice == LinkToDeviceEnum.Wechat1 ||
                paymentMethod.LinkToDevice == LinkToDeviceEnum.Wechat2)
            {
                //通过 RoyalPay 退款
                var lastActivity = this.ChannelPaymentRecordRepository.QueryLatestPaymentActivity(orderNo, req.PayBy);
                if (lastActivity != null && lastActivity.Status != PayActivityStatusEnum.Success &&
                    lastActivity.Status != PayActivityStatusEnum.Fail)
                {
                    return OrderRefundResp.ValueOf(true, orderNo, lastActivity.OrderVersion, true, null, true, Math.Abs(lastActivity.Amount));
                }
                else
                {
                    var refundedRecvAcct = allReceAccts.Where(x => x.IDNo == req.IDNo).FirstOrDefault();
                    // Passes the original row that matches req.IDNo to RoyalPayRefund, together
                    // with the rounded amount and the GST. Item1 of the result is the success
                    // flag.
                    var payResult = this.QRPaymentFacade.RoyalPayRefund(refundedRecvAcct, paymentMethod.LinkToDevice, newVersion,
                        req.OpName, req.MachineID, req.RefundAmount, refundGst, req.IDNo, req.Notes);

                    if (payResult.Item1)
                    {
                        // CRM checkout and opening the drawer run only after a successful channel
                        // refund. Any exception from them is logged and does not change the result
                        // returned.
                        try
                        {
                            //CRM check out
                            this.CrmCheckOutFacade.CrmCheckOut(order, true, req.OpName, req.RefundMethod, req.RefundItems);
                            // With OnlyOpenDrawerForCashPayment set, the drawer opens only when
                            // PayBy is CASH. Without it, the drawer opens for every refund.
                            if (this.ProfileService.GetProfileRootCache().GeneralInfo.OnlyOpenDrawerForCashPayment)
                            {
                                if (req.PayBy == "CASH")
                                    this.PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq() { MachineID = req.MachineID, OpName = req.OpName, BusinessNo = order.OrderNo, Reason = req.Notes });
                            }
                            else
                                this.PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq() { MachineID = req.MachineID, OpName = req.OpName, BusinessNo = order.OrderNo, Reason = req.Notes });
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(ex);
                        }
                    }

                    return OrderRefundResp.ValueOf(payResult.Item1, orderNo, newVersion, payResult.Item2);
                }
            }
        }

        var orderModifiedTime = DateUtils.LocalTime;
        // Every other refund becomes a new negative row. allReceAccts was checked as non-empty
        // above, so Max is safe, and RelatedRecvID links the row to the payment it refunds.
        var recvAcct = new RecvAcct
        {
            IDNo = allReceAccts.Max(x => x.IDNo) + 1,
            OrderNo = orderNo,
            AccountDate = orderModifiedTime,
            PayBy = req.PayBy,
            PaidAmount = -System.Math.Abs(req.RefundAmount),
            Surcharge = 0,
            OpName = req.OpName,
            MachineID = req.MachineID,
            Notes = req.Notes,
            PaymentFlag = RecvAcctPaymentFlagEnum.Refund,
            RelatedRecvID = req.IDNo,//记录与refund支付项对应的支付记录
            RefundGst = -refundGst
        };
        // allAmountPaid is the total surcharge and allAmountPaidAfterRefund is the paid total of
        // rows other than DEPOSIT, before this refund. remain is what that total would be after
        // this refund.
        var allAmountPaid = allReceAccts.Sum(x => x.Surcharge);
        var allAmountPaidAfterRefund = allReceAccts.Where(x => x.PayBy != "DEPOSIT").Sum(x => x.PaidAmount);
        var remain = allAmountPaidAfterRefund - Math.Abs(recvAcct.PaidAmount);
        var allSpecialAmountPaid = allReceAccts.Sum(x => x.SpecialCharge);
        // If remain would drop below surcharge plus special charge, the shortfall is booked on
        // this refund row, special charge first. Example: paid 100, surcharge 3, special 2. A
        // refund of 97 leaves 3, so the shortfall of 2 goes to SpecialCharge -2. A refund of 99
        // gives SpecialCharge -2 and Surcharge -2.
        if (remain < allAmountPaid + allSpecialAmountPaid)
        {
            var sur = allAmountPaid + allSpecialAmountPaid - remain;
            if (sur > allSpecialAmountPaid)
            {
                recvAcct.SpecialCharge = allSpecialAmountPaid * -1;
                recvAcct.Surcharge = (sur - allSpecialAmountPaid) * -1;
            }
            else
            {
                recvAcct.SpecialCharge = -1 * sur;
            }
        }

        // OrderService records the row and applies ChangeCridt. Only Result is taken from what it
        // returns.
        var ret = OrderService.OrderRefund(recvAcct, req.ChangeCridt);
        // CRM checkout and the drawer follow the same rules as on the QR path. Their failures are
        // logged and do not change the result.
        try
        {
            //CRM check out
            this.CrmCheckOutFacade.CrmCheckOut(order, true, req.OpName, req.RefundMethod, req.RefundItems);
            if (this.ProfileService.GetProfileRootCache().GeneralInfo.OnlyOpenDrawerForCashPayment)
            {
                //开钱箱
                if (req.PayBy == "CASH")
                    this.PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq() { MachineID = req.MachineID, OpName = req.OpName, BusinessNo = order.OrderNo, Reason = req.Notes });
            }
            else
                this.PrintFacade.OpenDrawerByConfigInBackEnd(new OpenDrawerReq() { MachineID = req.MachineID, OpName = req.OpName, BusinessNo = order.OrderNo, Reason = req.Notes });
        }
        catch (Exception ex)
        {
            LogHelper.Error(ex);
        }

        return OrderRefundResp.ValueOf(ret.Result, orderNo, newVersion, false);
    }

    /// <summary>
    /// Refunds voucher, points and stored deposit, each only when the request asks for it, in that
    /// order. No unit of work is opened here. If a step throws, the error is logged and false is
    /// returned, and steps already done are not undone by this method.
    /// </summary>
    public OrderRefundResp OrderRefundOthers(string orderNo, OrderRefundOthersReq req)
    {

        var orders = OrderService.GetOrderByOrderNo(orderNo);
        var newVersion = OrderVersionResolver.GetUpdateVersion(orders);
        OrderRefundResp refresp = new OrderRefundResp();

        try
        {
            // The voucher row takes max IDNo + 1. The points step reads the maximum again so that
            // its row gets the next number after the voucher row.
            var discountMaxIdNo = OrderDiscountsService.GetMaxIDNo(orders.OrderNo);
            var discounts = OrderDiscountsService.ListOrderDiscountsByOrderNo(orders.OrderNo);
            var orderAmount = orders.Amount;
            //退优惠券
            if (!string.IsNullOrEmpty(req.VoucherID))
            {
                var cmdCoupon = new PosCoupndRefundCommand();
                cmdCoupon.merchantId = RequestContext.MerchantId;
                cmdCoupon.branchId = RequestContext.BranchId;
                cmdCoupon.memberCode = orders.MemberID;
                cmdCoupon.couponId = req.VoucherID;
                cmdCoupon.memberMerchantId = RequestContext.MerchantId;

                // The original voucher discount row gives the amount and notes. A negative copy
                // with DiscountFlag 1 is added to cancel it.
                var refundVoucher = discounts.Where(d => d.DiscountType == "VOUCHER" && d.VoucherID == req.VoucherID).FirstOrDefault();
                var couponDis = new OrderDiscounts()
                {
                    IDNo = discountMaxIdNo + 1,
                    OrderDate = DateUtils.LocalTime,
                    OrderNo = orderNo,
                    DiscountType = "VOUCHER",
                    VoucherID = req.VoucherID,
                    MemberCode = orders.MemberID,
                    DiscountFlag = 1,
                    Amount = -1 * refundVoucher.Amount,
                    Notes = refundVoucher.Notes
                };
                OrderDiscountsRepository.Add(couponDis);
                SettlementService.RefundCoupon(RequestContext.MerchantId, cmdCoupon);
                // The order's voucher is cleared and its Amount grows by the voucher value that
                // had been taken off.
                this.OrderService.UpdateOrderVoucher(orders.OrderNo, "", 0M, 0M);
                orderAmount += refundVoucher.Amount;
                this.OrderService.UpdateAmount(orders.OrderNo, orderAmount);
            }

            if (req.RefundPoints > 0)
            {
                discountMaxIdNo = OrderDiscountsService.GetMaxIDNo(orders.OrderNo);
                // Points and their money value are sent through MoneyToCent. orderNo is the order
                // number followed by "-" and the new discount IDNo, so a maximum of 2 gives a
                // suffix of "-3".
                var qyPoints = new PosPointRefundCommand
                {
                    merchantId = RequestContext.MerchantId,
                    branchId = RequestContext.BranchId,
                    memberCode = orders.MemberID,
                    refundPoints = DigitHelper.MoneyToCent(req.RefundPoints),
                    refundPointsAmount = DigitHelper.MoneyToCent(req.RefundPointsAmount),
                    memberMerchantId = RequestContext.MerchantId,
                    orderNo = orders.OrderNo + "-" + (discountMaxIdNo + 1).ToString(), 
                    crmSeq = orders.CrmSeq,
                };

                // This negative row makes the POINT sums in GetRefundablePaymentsNew go down by
                // the points refunded.
                var pointDis = new OrderDiscounts()
                {
                    IDNo = discountMaxIdNo + 1,
                    OrderDate = DateUtils.LocalTime,
                    OrderNo = orderNo,
                    DiscountType = "POINT",
                    PointsUsed = -1 * req.RefundPoints,
                    Amount = -1 * req.RefundPointsAmount,
                    MemberCode = orders.MemberID,
                    DiscountFlag = 1
                };
                OrderDiscountsRepository.Add(pointDis);
                SettlementService.RefundPoints(RequestContext.MerchantId, qyPoints);
                orderAmount += req.RefundPointsAmount;
                this.OrderService.UpdateAmount(orders.OrderNo, orderAmount);
            }

            // 退储值
            if (req.RefundAmount > 0)
            {
                // The suffix here reuses discountMaxIdNo as last read. This step adds no discount
                // row of its own.
                var allRecvAccts = this.RecvAcctService.ListByParentId(orderNo);
                var depReq = new PosDepositRefundCommand
                {
                    merchantId = RequestContext.MerchantId,
                    branchId = RequestContext.BranchId,
                    memberCode = orders.MemberID,
                    refundAmount = DigitHelper.MoneyToCent(req.RefundAmount),
                    orderNo = orders.OrderNo + "-" + (discountMaxIdNo + 1).ToString(),
                };

                var depositAmt = new RecvAcct
                {
                    IDNo = allRecvAccts.Select(x => x.IDNo).DefaultIfEmpty(0).Max() + 1,
                    OrderNo = orderNo,
                    AccountDate = DateUtils.LocalTime,
                    PayBy = "DEPOSIT",
                    PaidAmount = -1 * Math.Abs(req.RefundAmount),
                    Surcharge = 0,
                    OpName = req.OpName,
                    MachineID = req.MachineID,
                    Notes = "",
                    PaymentFlag = RecvAcctPaymentFlagEnum.Refund
                };
                this.RecvAcctService.Add(depositAmt);
                // The order's paid amount goes down by the deposit refunded, with no surcharge or
                // tips adjustment.
                this.OrderService.SubstractOrderPaidAmount(orderNo, Math.Abs(req.RefundAmount), 0, 0, 0, DateUtils.LocalTime, decimal.Zero);
                this.CrmCheckOutFacade.CrmCheckOut(orders, true, req.OpName, RefundMethod.RefundPaymentAmout, null);
            }

        }
        catch (Exception ex)
        {
            LogHelper.Error(ex);
            return OrderRefundResp.ValueOf(false, orderNo, newVersion, false);
        }
        return OrderRefundResp.ValueOf(true, orderNo, newVersion, true);
    }

    #endregion 订单退款

    /// <summary>
    /// Reprints terminal receipts for the chosen payment rows. If none are found, it returns true
    /// and does nothing. Payment methods not linked to a terminal return false.
    /// </summary>
    public bool ManualPrintReceipt(ManualPrintReceiptCommand command)
    {
        // get the specific recvAccts
        var recvItems = this.RecvAcctService.ListOrderRecvAcctByIDNos(command.OrderNo, command.IDNos);
        if (recvItems == null || recvItems.Count() <= 0)
            return true; // 没有记录,则不重印,不退款，不报异常

        var paymentMethods = this.PaymentMethodService.ListAll();
        var payBy = recvItems.FirstOrDefault().PayBy;
        // The PayBy of the first row alone picks the device and terminal type used for every row
        // in the list.
        var method = paymentMethods.FirstOrDefault(x => x.Payment == payBy);

        switch (method.LinkToDevice)
        {
            case LinkToDeviceEnum.SmallPayment:
            case LinkToDeviceEnum.SecondPayment:
                var profileRoot = this.ProfileService.GetProfileRootCache();
                var eftPOSType = profileRoot.GeneralInfo.LinkEFTPOSType;
                if (method.LinkToDevice == LinkToDeviceEnum.SecondPayment)
                {
                    eftPOSType = profileRoot.GeneralInfo.LinkEFTPOSType2;
                }
                foreach (var recvItem in recvItems)
                {
                    string trxId = recvItem.PaymentActivityBuzId;
                    // For Smartpay, the transaction id is the order number, "_" and the IDNo of
                    // the channel payment record. Other terminals use PaymentActivityBuzId as it
                    // is.
                    if (eftPOSType == EFTPOSTypeEnum.Smartpay)
                    {
                        var interaActivity = this.ChannelPaymentRecordRepository.GetById(recvItem.PaymentActivityBuzId);
                        trxId = recvItem.OrderNo + "_" + interaActivity.IDNo;

                    }
                    // Type 2 sends 0 and any other Type sends 1. The operator and order number go
                    // with each reprint.
                    this.EftActivityFacade.ReprintReceiptWithOpInfo(trxId, command.Type == 2 ? 0 : 1, command.OrderNo, command.OpName);
                }
                break;
            default:
                return false;
        }

        return true;
    }
}
