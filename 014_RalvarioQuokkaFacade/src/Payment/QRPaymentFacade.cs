using Ninject;
using System;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Payment;

/// <summary>
/// Starts, queries, closes and refunds channel payments: QR payments through the RoyalPay gateway
/// (credentials from the RoyalPay system parameters) and the payment records behind terminal
/// purchases and refunds. Every attempt is one ChannelPaymentActivity row; a refund row carries a
/// negative Amount and, for QR, the BuzId of the payment it refunds in LinkBuzId.
/// </summary>
public class QRPaymentFacade
{
    [Inject] public ISysParameterService SysParameterService { get; set; }
    [Inject] public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }
    [Inject] public IPaymentMethodService PaymentMethodService { get; set; }
    [Inject] public IRecvAcctService RecvAcctService { get; set; }
    [Inject] public IOrderService OrderService { get; set; }

    private readonly IQRPayService qrPayService = new RoyalPayService();

    /// <summary>
    /// Shows a QR code for the customer to scan.
    /// </summary>
    public QRCodeResp QRCode(ChannelPayCommand command, PaymentMethod paymentMethod)
    {
        return StartQRPay(command, paymentMethod, false);
    }

    /// <summary>
    /// Reads the customer's own code (ConsumerQrPayload).
    /// </summary>
    public QRCodeResp Scan(ChannelPayCommand command, PaymentMethod paymentMethod)
    {
        return StartQRPay(command, paymentMethod, true);
    }

    /// <summary>
    /// Records a terminal purchase (seq 2 is the second terminal) and returns the page of the EFT
    /// UI that drives it; the terminal result finds the record again by its BuzId or TxnRef.
    /// </summary>
    public string RedirectPage(ChannelPayCommand command)
    {
        var activity = NewActivity(command.OrderNo, command.OrderVersion, command.Channel,
            command.Seq == (int)SeqEnum.POS2 ? LinkToDeviceEnum.EFTPOSSubSidy : LinkToDeviceEnum.Linkly, command.OpName, command.MachineID);
        activity.Amount = command.PayAmount;
        activity.Surcharge = command.Surcharge;
        activity.Specialcharge = command.SpecialCharge;
        activity.Tips = command.Tips;
        activity.PayPurpose = command.PayPurpose;
        ChannelPaymentRecordRepository.Add(activity);
        return string.Format("/eftui/purchase?merchantId={0}&branchId={1}&transactionId={2}&machineId={3}&Seq={4}&amountCent={5}&surchargeCent={6}&sessionId={7}&linklyTxnRef={8}&isNew=1&tipCent={9}",
            RequestContext.MerchantId, RequestContext.BranchId, activity.BuzId, Uri.EscapeDataString(command.MachineID ?? ""),
            command.Seq == (int)SeqEnum.POS2 ? (int)SeqEnum.POS2 : (int)SeqEnum.POS1, DigitHelper.MoneyToCent(activity.Amount + activity.Specialcharge), DigitHelper.MoneyToCent(activity.Surcharge),
            activity.SessionId, Uri.EscapeDataString(activity.GetLinklyTxnRef()), DigitHelper.MoneyToCent(activity.Tips));
    }

    public QRPayStatusResp PaymentStatusQuery(QRPayStatusCommand command)
    {
        return qrPayService.PaymentStatusQuery(GetPaySetting(), command);
    }

    /// <summary>
    /// Asks the gateway for the state of a QR refund row.
    /// </summary>
    public QRRefundResp RefundStatusQuery(ChannelPaymentActivity refundActivity)
    {
        var payment = ChannelPaymentRecordRepository.GetById(refundActivity.LinkBuzId) ?? refundActivity;
        return qrPayService.RefundStatusQuery(GetPaySetting(), new QRRefundStatusCommand
        {
            OrderNo = payment.OrderNo,
            OrderVersion = payment.OrderVersion,
            LinkToDevice = payment.LinkToDevice,
            IDNo = payment.IDNo,
            RefundId = refundActivity.BuzId.ToString(),
            CooperatorRefundId = refundActivity.ChannelOrderId,
            Amount = Math.Abs(refundActivity.Amount)
        });
    }

    /// <summary>
    /// Books a successful QR refund as a refund receipt on the order, once: a receipt already
    /// carrying the refund's BuzId means it was booked before.
    /// </summary>
    public void QRRefundComplete(ChannelPaymentActivity refundActivity)
    {
        var buzId = refundActivity.BuzId.ToString();
        var recvAccts = RecvAcctService.ListByParentId(refundActivity.OrderNo).ToList();
        if (refundActivity.Status != PayActivityStatusEnum.Success || recvAccts.Any(x => x.PaymentActivityBuzId == buzId))
        {
            return;
        }
        var recvAcct = new RecvAcct
        {
            IDNo = recvAccts.Select(x => x.IDNo).DefaultIfEmpty(0).Max() + 1,
            OrderNo = refundActivity.OrderNo,
            AccountDate = DateUtils.LocalTime,
            PayBy = refundActivity.Channel,
            PaidAmount = -Math.Abs(refundActivity.Amount),
            OpName = refundActivity.OpName,
            MachineID = refundActivity.MachineID,
            Notes = refundActivity.Notes,
            PaymentFlag = RecvAcctPaymentFlagEnum.Refund,
            RelatedRecvID = refundActivity.LinkRecvIDNo,
            PaymentActivityBuzId = buzId,
            RefundGst = refundActivity.RefundGst
        };
        // Like CheckOutQuery: when the channel's net income falls below the surcharge it already
        // carried, the uncovered part is offset on this receipt.
        var channelRecvAccts = recvAccts.Where(x => x.PayBy == refundActivity.Channel);
        var surcharge = channelRecvAccts.Sum(x => x.Surcharge);
        var paid = channelRecvAccts.Sum(x => x.PaidAmount) - Math.Abs(recvAcct.PaidAmount);
        if (paid < surcharge)
        {
            recvAcct.Surcharge = (surcharge - paid) * -1;
        }
        OrderService.OrderRefund(recvAcct);
    }

    /// <summary>
    /// Refunds part or all of a QR payment. Item1 tells whether the gateway took the refund, Item2
    /// whether its outcome comes later (the refund is then booked by the status query).
    /// </summary>
    public Tuple<bool, bool> RoyalPayRefund(RecvAcct refundedRecvAcct, LinkToDeviceEnum linkToDevice, string newVersion,
        string opName, string machineId, decimal refundAmount, decimal refundGst, int idNo, string notes)
    {
        ChannelPaymentActivity payment = null;
        if (refundedRecvAcct != null)
        {
            var key = !string.IsNullOrWhiteSpace(refundedRecvAcct.PaymentActivityBuzId) ? refundedRecvAcct.PaymentActivityBuzId : refundedRecvAcct.Notes;
            if (long.TryParse(key, out var paymentBuzId))
            {
                payment = ChannelPaymentRecordRepository.GetById(paymentBuzId);
            }
        }
        if (payment == null)
        {
            LogHelper.Info("RoyalPayRefund: no QR payment found for receipt " + idNo);
            return Tuple.Create(false, false);
        }

        var refund = NewActivity(payment.OrderNo, newVersion, payment.Channel, linkToDevice, opName, machineId);
        refund.Amount = -Math.Abs(refundAmount);
        refund.RefundGst = -Math.Abs(refundGst);
        refund.LinkRecvIDNo = idNo;
        refund.LinkBuzId = payment.BuzId;
        refund.Notes = notes;
        refund.AutoSetupID();

        var resp = qrPayService.OrderRefund(GetPaySetting(), new QRCodeRefundCommand
        {
            OrderNo = payment.OrderNo,
            OrderVersion = payment.OrderVersion,
            LinkToDevice = payment.LinkToDevice,
            IDNo = payment.IDNo,
            TotalAmount = payment.Amount + payment.Surcharge + payment.Specialcharge + payment.Tips,
            RefundAmount = Math.Abs(refundAmount),
            RefundId = refund.BuzId.ToString(),
            CooperatorOrderId = payment.ChannelOrderId
        });
        refund.ChannelOrderId = resp.CooperatorRefundId;
        refund.ChannelReturnCode = resp.result_code;
        refund.SuccessTime = resp.SuccessTime;
        refund.Status = resp.RequestSuccess() ? resp.RefundStatus : PayActivityStatusEnum.Fail;
        ChannelPaymentRecordRepository.Add(refund);

        if (refund.Status == PayActivityStatusEnum.Fail)
        {
            return Tuple.Create(false, false);
        }
        QRRefundComplete(refund);
        return Tuple.Create(true, resp.AsyncRefund && refund.Status != PayActivityStatusEnum.Success);
    }

    /// <summary>
    /// Closes the QR order still open for an order version and channel. True when nothing is open
    /// or the gateway closed it; the record takes the status the gateway reports.
    /// </summary>
    public bool CloseRoyalPay(string orderNo, string orderVersion, string channel)
    {
        var activity = ChannelPaymentRecordRepository.SelectLatestPaymentActivity(orderNo, orderVersion, channel);
        if (activity == null || activity.Amount < 0
            || activity.Status == PayActivityStatusEnum.Success || activity.Status == PayActivityStatusEnum.Fail)
        {
            return true;
        }
        var resp = qrPayService.ClosePamentOrder(GetPaySetting(), orderNo, activity.OrderVersion, activity.LinkToDevice, activity.IDNo);
        if (!resp.RequestSuccess())
        {
            return false;
        }
        activity.ChannelReturnCode = resp.CooperatorStatus;
        activity.Status = resp.Status == PayActivityStatusEnum.Success ? PayActivityStatusEnum.Success : PayActivityStatusEnum.Fail;
        ChannelPaymentRecordRepository.UpdateById(activity, activity.BuzId.ToString());
        return true;
    }

    /// <summary>
    /// Records a terminal refund and returns the references the terminal request carries.
    /// </summary>
    public EftRefundResp TryRefund(EftRefundReq req)
    {
        var device = req.Seq == (int)SeqEnum.POS2 ? LinkToDeviceEnum.EFTPOSSubSidy : LinkToDeviceEnum.Linkly;
        // The refund goes back on the refunded receipt's payment method; without one, on the first
        // method linked to the terminal.
        var channel = RecvAcctService.ListByParentId(req.OrderNo).Where(x => x.IDNo == req.RefundIDNo).Select(x => x.PayBy).FirstOrDefault()
            ?? PaymentMethodService.ListAll().Where(x => x.LinkToDevice == device).Select(x => x.Payment).FirstOrDefault() ?? "EFTPOS";
        var order = OrderService.GetOrderByOrderNo(req.OrderNo);
        if (order == null)
        {
            throw new MessageException(QuokkaMessageType.OrderNotExist);
        }
        var refund = NewActivity(req.OrderNo, OrderVersionResolver.GetUpdateVersion(order), channel, device, req.OpName, req.MachineID);
        refund.Amount = -Math.Abs(req.Amount);
        refund.RefundGst = -Math.Abs(req.RefundGst);
        refund.LinkRecvIDNo = req.RefundIDNo;
        refund.Notes = req.Notes;
        refund.Status = PayActivityStatusEnum.Paying;
        ChannelPaymentRecordRepository.Add(refund);
        return ToRefundResp(refund);
    }

    /// <summary>
    /// The refund of this transaction id while it is still open, or null.
    /// </summary>
    public EftRefundResp GetExistProcessingRefund(string transactionId)
    {
        if (!long.TryParse(transactionId, out var buzId))
        {
            return null;
        }
        var refund = ChannelPaymentRecordRepository.GetById(buzId);
        return refund != null && refund.Amount < 0 && IsOpen(refund) ? ToRefundResp(refund) : null;
    }

    /// <summary>
    /// Retries an unfinished terminal payment under a new record (the old one is marked failed)
    /// and returns the new transaction id; a successful payment returns its own id.
    /// </summary>
    public long RetryTransaction(long transactionId)
    {
        var old = ChannelPaymentRecordRepository.GetById(transactionId);
        if (old == null)
        {
            throw new MessageException(QuokkaMessageType.NotFound, transactionId.ToString());
        }
        if (old.Status == PayActivityStatusEnum.Success)
        {
            return old.BuzId;
        }
        var retry = NewActivity(old.OrderNo, old.OrderVersion, old.Channel, old.LinkToDevice, old.OpName, old.MachineID);
        retry.Amount = old.Amount;
        retry.Surcharge = old.Surcharge;
        retry.Specialcharge = old.Specialcharge;
        retry.Tips = old.Tips;
        retry.RefundGst = old.RefundGst;
        retry.LinkRecvIDNo = old.LinkRecvIDNo;
        retry.Notes = old.Notes;
        retry.PayPurpose = old.PayPurpose;
        ChannelPaymentRecordRepository.Add(retry);
        old.Status = PayActivityStatusEnum.Fail;
        ChannelPaymentRecordRepository.UpdateById(old, old.BuzId.ToString());
        return retry.BuzId;
    }

    /// <summary>
    /// What the order's terminal payments still hold: successful payments less successful refunds.
    /// </summary>
    public decimal GetOrderEftPosPayAmount(string orderNo)
    {
        return ChannelPaymentRecordRepository.ListOrderPaymentActivity(orderNo)
            .Where(x => x.IsEFTPOSPayment() && x.Status == PayActivityStatusEnum.Success)
            .Sum(x => x.Amount);
    }

    /// <summary>
    /// The order's latest terminal refund from this machine whose result never came back, or null.
    /// </summary>
    public EftUnkownActivityResp GetLastUnkownRefundActivity(string orderNo, string machineId)
    {
        var refund = ChannelPaymentRecordRepository.ListOrderPaymentActivity(orderNo)
            .Where(x => x.IsEFTPOSPayment() && x.Amount < 0 && x.MachineID == machineId && IsOpen(x))
            .OrderByDescending(x => x.PaymentTime).FirstOrDefault();
        return refund == null ? null : new EftUnkownActivityResp { TransactionId = refund.BuzId.ToString(), Amount = Math.Abs(refund.Amount) };
    }

    private QRCodeResp StartQRPay(ChannelPayCommand command, PaymentMethod paymentMethod, bool scan)
    {
        var activity = NewActivity(command.OrderNo, command.OrderVersion, command.Channel, paymentMethod.LinkToDevice, command.OpName, command.MachineID);
        activity.Amount = command.PayAmount;
        activity.Surcharge = command.Surcharge;
        activity.Specialcharge = command.SpecialCharge;
        activity.Tips = command.Tips;
        activity.PayPurpose = command.PayPurpose;
        var req = new QRCodeReqCommand
        {
            description = "Order " + command.OrderNo,
            price = DigitHelper.MoneyToCent(command.Amount),
            currency = activity.Currency,
            channel = command.ThirdChannel(paymentMethod.LinkToDevice),
            consumerQrPayload = command.ConsumerQrPayload
        };
        var setting = GetPaySetting();
        var resp = scan
            ? qrPayService.ScanPay(setting, req, activity.OrderNo, activity.OrderVersion, activity.LinkToDevice, activity.IDNo)
            : qrPayService.QRCodePay(setting, req, activity.OrderNo, activity.OrderVersion, activity.LinkToDevice, activity.IDNo);
        activity.ChannelOrderId = resp.CooperatorOrderId;
        activity.CodeUrl = resp.CodeUrl;
        activity.ChannelReturnCode = resp.return_code;
        activity.Status = resp.RequestSuccess() ? PayActivityStatusEnum.Paying : PayActivityStatusEnum.Fail;
        ChannelPaymentRecordRepository.Add(activity);
        return resp;
    }

    /// <summary>
    /// A new record numbered after the order's existing ones (IDNo goes into the gateway order id).
    /// </summary>
    private ChannelPaymentActivity NewActivity(string orderNo, string orderVersion, string channel, LinkToDeviceEnum linkToDevice, string opName, string machineId)
    {
        var activity = new ChannelPaymentActivity
        {
            OrderNo = orderNo,
            OrderVersion = orderVersion,
            Channel = channel,
            LinkToDevice = linkToDevice,
            OpName = opName,
            MachineID = machineId,
            Currency = "AUD",
            PaymentTime = DateUtils.LocalTime,
            IDNo = ChannelPaymentRecordRepository.ListOrderPaymentActivity(orderNo).Count() + 1,
            SessionId = Guid.NewGuid().ToString(),
            Status = PayActivityStatusEnum.Init
        };
        activity.AutoSetupID();
        return activity;
    }

    private static bool IsOpen(ChannelPaymentActivity activity)
    {
        return activity.Status == PayActivityStatusEnum.Init || activity.Status == PayActivityStatusEnum.Paying;
    }

    private static EftRefundResp ToRefundResp(ChannelPaymentActivity refund)
    {
        return new EftRefundResp
        {
            TransactionId = refund.BuzId.ToString(),
            SessionId = refund.SessionId,
            PosRefOrderNo = refund.GetLinklyTxnRef(),
            AmountCent = DigitHelper.MoneyToCent(Math.Abs(refund.Amount))
        };
    }

    private RoyalPaySetting GetPaySetting()
    {
        return new RoyalPaySetting
        {
            RoyalPayPartnerCode = SysParameterService.GetFromCache("RoyalPayPartnerCode", SysParamTypeEnum.RoyalPay)?.ParamValue,
            RoyalPayCredentialCode = SysParameterService.GetFromCache("RoyalPayCredentialCode", SysParamTypeEnum.RoyalPay)?.ParamValue
        };
    }
}
