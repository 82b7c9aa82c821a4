/*
 * Starts channel payments, reconciles their status and applies EFTPOS completion notifications to
 * stored payment activity records. ChannelPay picks a payment method from the full method list by
 * channel and linked device. It then either requests a QR or scan flow from QRPaymentFacade or
 * returns a redirect URL. CheckOutQuery reads the latest activity for an order, version and
 * channel, refreshes records that are not final from the channel and writes them back, and for a
 * completed QR refund also posts an offsetting receipt through OrderService. NotifyPayComplete
 * copies terminal results onto an activity, recomputes its amounts per terminal type, and appends
 * a refund receipt for negative LINKLY or KMC_RETRY amounts.
 */
using Ninject;

using System;
using System.Linq;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Helper;

using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Data.Service.Application.Impl;

using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Application.Impl;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;


using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;

using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Application.Impl;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Facade.Payment;

public class ChannelPaymentFacade
{
    /// <summary>
    /// Dependencies are set by Ninject property injection, and every member below dereferences them
    /// without null checks.
    /// </summary>
    [Inject] public ISysParameterService SysParameterService { get; set; }
    [Inject] public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }
    [Inject] public QRPaymentFacade QRPaymentFacade { get; set; }
    [Inject] public PaymentMethodService PaymentMethodService { get; set; }
    [Inject] public IRecvAcctService RecvAcctService { get; set; }
    [Inject] public IOrderHeadRepository OrderHeadRepository { get; set; }
    [Inject] public IOrderService OrderService { get; set; }
    [Inject] public IProfileService ProfileService { get; set; }

    /// <summary>
    /// Finds the first method whose Payment equals the channel and whose device is STORECLOUD, KMC
    /// or SHOPBACK. SHOPBACK reads an int from the cached ShopbackMode profile parameter and casts
    /// it to the mode enum; the other two devices always get QR.
    /// </summary>
    public QRCodePayModeEnum ChannelPayMode(string channel)
    {
        var paymentMethod = PaymentMethodService.ListAll().Where(x => x.Payment == channel && (LinkToDeviceEnum.STORECLOUD == x.LinkToDevice || LinkToDeviceEnum.KMC == x.LinkToDevice || LinkToDeviceEnum.SHOPBACK == x.LinkToDevice)).FirstOrDefault();
        if (paymentMethod == null)
        {
            // A channel with only LINKLY or KMC_RETRY methods, or none at all, throws here instead
            // of getting a default mode.
            throw new MessageException("Payment channel not support");
        }

        if (paymentMethod.LinkToDevice == LinkToDeviceEnum.SHOPBACK)
        {
            return (QRCodePayModeEnum)SysParameterService.GetFromCache(
                SysParamKeyEnum.ShopbackMode.ToString(),
                SysParamTypeEnum.Profile)
                .GetIntValue();
        }

        return QRCodePayModeEnum.QR;
    }

    //The only task of this method is to start the payment flow
    public ChannelPayResp ChannelPay(ChannelPayCommand channelPayCommand)
    {
        // Fetched once and reused for both the QR-capable lookup and the redirect lookups below.
        var paymentMethods = PaymentMethodService.ListAll();

        var paymentMethod = paymentMethods.Where(x => x.Payment == channelPayCommand.Channel
            && (LinkToDeviceEnum.STORECLOUD == x.LinkToDevice || LinkToDeviceEnum.KMC == x.LinkToDevice || LinkToDeviceEnum.SHOPBACK == x.LinkToDevice))
            .FirstOrDefault();
        if (paymentMethod != null)
        {
            QRCodeResp result = null;

            // STORECLOUD and KMC stay on QR; only SHOPBACK can switch to SCAN through the system
            // parameter.
            var qrPayMode = QRCodePayModeEnum.QR;

            if (paymentMethod.LinkToDevice == LinkToDeviceEnum.SHOPBACK)
            {
                qrPayMode = (QRCodePayModeEnum)SysParameterService.GetFromCache(
                    SysParamKeyEnum.ShopbackMode.ToString(),
                    SysParamTypeEnum.Profile)
                    .GetIntValue();
            }

            // Any mode other than SCAN, including an unrecognised integer cast from the parameter,
            // takes the QR code path.
            if (qrPayMode == QRCodePayModeEnum.SCAN)
            {
                result = QRPaymentFacade.Scan(channelPayCommand, paymentMethod);
            }
            else
            {
                result = QRPaymentFacade.QRCode(channelPayCommand, paymentMethod);
            }

            // A failed channel request is logged with its return code and surfaced to the caller
            // as CANNOT_GENERATE_QR_CODE.
            if (!result.RequestSuccess())
            {
                LogHelper.Info("ChannelPay error,return code:" + result.return_code);
                throw new MessageException(QuokkaMessageType.CANNOT_GENERATE_QR_CODE, "");
            }

            // A QR response carries the code URL and image and no redirect URL; the redirect
            // response below is the reverse.
            return ChannelPayResp.ValueOf(
                channelPayCommand.OrderNo,
                channelPayCommand.OrderVersion,
                result.CodeUrl,
                result.QRCodeImg,
                null);
        }
        else
        {
            // With no QR-capable method, the channel falls back to a LINKLY redirect method.
            var redirectPaymentMethod = paymentMethods.Where(x => x.Payment == channelPayCommand.Channel
            && LinkToDeviceEnum.LINKLY == x.LinkToDevice).FirstOrDefault();

            //eftpos terminal had expired need to try qr payment
            if (channelPayCommand.Seq == (int)SeqEnum.POS2)
            {
                // For a POS2 sequence the LINKLY result is discarded and replaced by a KMC_RETRY
                // lookup, so POS2 requests never redirect through a LINKLY method.
                redirectPaymentMethod = paymentMethods.Where(x => x.Payment == channelPayCommand.Channel
                   && LinkToDeviceEnum.KMC_RETRY == x.LinkToDevice).FirstOrDefault();
            }

            if (redirectPaymentMethod != null)
            {
                // The URL is built from the command alone; the matched method only decides whether
                // a redirect happens.
                var codeUrl = QRPaymentFacade.RedirectPage(channelPayCommand);
                return ChannelPayResp.ValueOf(
                channelPayCommand.OrderNo,
                channelPayCommand.OrderVersion,
                null,
                null,
                codeUrl);
            }
        }
        // Reached when the channel matches neither a QR-capable nor a redirect method, so callers
        // receive null rather than an exception.
        return null;
    }

    /// <summary>
    /// Returns a status snapshot for the latest activity. Success and Fail records are returned as
    /// stored. Other QR records are first re-queried from the channel, and a successful query is
    /// saved, so repeated polling converges on a final status.
    /// </summary>
    public PaymentStatusDTO CheckOutQuery(string orderNo, string orderVersion, string channel)
    {
        var resut = new PaymentStatusDTO();

        var paymentActivity = ChannelPaymentRecordRepository.SelectLatestPaymentActivity(orderNo, orderVersion, channel);
        // With no activity yet, the caller sees Init with every amount zero and no ChannelOrderId.
        if (paymentActivity == null)
        {
            resut.status = PayActivityStatusEnum.Init;
            resut.Amount = 0;
            resut.Surcharge = 0;
            resut.Tips = 0;
            resut.SpecialCharge = 0;
            return resut;
        }

        // Success and Fail are final: no remote query and no write happen for them.
        if (paymentActivity.Status == PayActivityStatusEnum.Success
            || paymentActivity.Status == PayActivityStatusEnum.Fail)
        {
            resut.ChannelOrderId = paymentActivity.BuzId.ToString();

            // A failed EFTPOS payment is reported as Init unless the profile links one of the
            // seven listed MTPOS or STORECLOUD customer types. The change is made only on the
            // in-memory object and is never saved, so the stored record keeps Fail.
            if (paymentActivity.IsEFTPOSPayment() && paymentActivity.Status == PayActivityStatusEnum.Fail)
            {
                var profile = ProfileService.GetProfileRootCache();
                var isLinkToEftMtPos =
                    profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.TETRA_MTPOS
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.KMC_MTPOS
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.STORECLOUD_MTPOS
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.STORECLOUD_1_CUSTOMER
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.STORECLOUD_2_CUSTOMER
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.STORECLOUD_3_CUSTOMER
                    || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.STORECLOUD_4_CUSTOMER;
                if (!isLinkToEftMtPos)
                {
                    paymentActivity.Status = PayActivityStatusEnum.Init;
                }
            }

            resut.status = paymentActivity.Status;
            resut.Amount = paymentActivity.Amount;
            resut.Surcharge = paymentActivity.Surcharge;
            resut.Tips = paymentActivity.Tips;
            resut.SpecialCharge = paymentActivity.Specialcharge;
            return resut;
        }

        //Receipt QR code is paid through QR code
        if (paymentActivity.IsQRCodePay())
        {
            //Negative payment receipt is refund request
            if (paymentActivity.Amount > 0)
            {
                // The channel order is identified by order number, version, device, IDNo and the
                // stored channel order id.
                var query = new QRPayStatusCommand
                {
                    OrderNo = orderNo,
                    OrderVersion = orderVersion,
                    LinkToDevice = paymentActivity.LinkToDevice,
                    IDNo = paymentActivity.IDNo,
                    CooperatorOrderId = paymentActivity.ChannelOrderId
                };
                var queryResult = QRPaymentFacade.PaymentStatusQuery(query);
                // A failed status query leaves the record untouched and unsaved; the method then
                // reports its prior values.
                if (queryResult.RequestSuccess())
                {
                    paymentActivity.ChannelOrderId = queryResult.CooperatorOrderId;
                    paymentActivity.RealAmount = queryResult.Amount;
                    paymentActivity.Rate = queryResult.Rate;
                    paymentActivity.CustomerInfo = queryResult.CustomerInfo;
                    paymentActivity.SuccessTime = queryResult.SuccessTime;
                    paymentActivity.ChannelReturnCode = queryResult.CooperatorStatus;
                    // The channel's status is saved, so once it becomes Success or Fail, later
                    // calls take the final branch above.
                    paymentActivity.Status = queryResult.Status;
                    ChannelPaymentRecordRepository.UpdateById(paymentActivity, paymentActivity.BuzId.ToString());
                }
            }
            else
            {
                // Zero amounts also land in this refund branch, because only strictly positive
                // amounts are queried as payments.
                var refundQuery = QRPaymentFacade.RefundStatusQuery(paymentActivity);
                if (refundQuery.RequestSuccess())
                {
                    paymentActivity.ChannelOrderId = refundQuery.CooperatorRefundId;
                    paymentActivity.RealAmount = refundQuery.Amount;
                    paymentActivity.SuccessTime = refundQuery.SuccessTime;
                    paymentActivity.ChannelReturnCode = refundQuery.result_code;
                    paymentActivity.Status = refundQuery.RefundStatus;
                    ChannelPaymentRecordRepository.UpdateById(paymentActivity, paymentActivity.BuzId.ToString());

                    //After the refund is completed, change the offset receipt
                    if (paymentActivity.Status == PayActivityStatusEnum.Success)
                    {
                    // The order's receipts are listed before the new receipt exists, so the sums
                    // below exclude it.
                    var recvAccts = RecvAcctService.ListByParentId(orderNo);
                    var currentTime = DateUtils.LocalTime;
                    var recvAcct = new RecvAcct
                    {
                        IDNo = recvAccts.Select(x => x.IDNo).DefaultIfEmpty(0).Max() + 1,
                        OrderNo = orderNo,
                        AccountDate = currentTime,
                        PayBy = paymentActivity.Channel,
                        PaidAmount = paymentActivity.Amount,
                        Surcharge = 0,
                        OpName = paymentActivity.OpName,
                        MachineID = paymentActivity.MachineID,
                        Notes = paymentActivity.Notes,
                        PaymentFlag = RecvAcctPaymentFlagEnum.COMPLETED,
                        RelatedRecvID = paymentActivity.LinkRecvIDNo,
                        PaymentActivityBuzId = paymentActivity.BuzId.ToString(),
                        RefundGst = paymentActivity.RefundGst
                    };

                    // Only receipts paid through this same channel count toward the surcharge
                    // check.
                    var currentPayRecvAccts = recvAccts.Where(x => x.PayBy == paymentActivity.Channel);
                    var surcharge = currentPayRecvAccts.Sum(x => x.Surcharge);
                    // Example: same-channel receipts paid 50 with surcharge 2 and a refund of -49
                    // give paid = 50 - 49 = 1, which is below 2, so the receipt gets Surcharge -1.
                    var paid = currentPayRecvAccts.Sum(x => x.PaidAmount) - Math.Abs(recvAcct.PaidAmount);
                    //Deducting a refund causes the net income to be less than the surcharge already offset, and the remaining surcharge is offset.
                    if (paid < surcharge)
                    {
                        recvAcct.Surcharge = (surcharge - paid) * -1;
                    }
                    OrderService.OrderRefund(recvAcct);
                    }
                }
            }
        }

        // Statuses that are not final report the possibly refreshed status, while the amounts come
        // from the stored Amount and charges, not from the channel's RealAmount.
        resut.ChannelOrderId = paymentActivity.BuzId.ToString();
        resut.status = paymentActivity.Status;
        resut.Amount = paymentActivity.Amount;
        resut.Surcharge = paymentActivity.Surcharge;
        resut.SpecialCharge = paymentActivity.Specialcharge;
        resut.Tips = paymentActivity.Tips;
        return resut;
    }

    /// <summary>
    /// Returns the updated and saved activity, or null when the activity is null, is not EFTPOS, or
    /// repeats the stored status and return code. A null return therefore means nothing was
    /// written.
    /// </summary>
    public ChannelPaymentActivity NotifyPayComplete(ChannelPaymentActivity paymentActivity, EftTransactionActive eftTransactionActive)
    {
        if (paymentActivity == null)
        {
            return null;
        }

        if (paymentActivity.IsEFTPOSPayment())
        {
            // A duplicate notification with the same status and result is ignored without saving.
            // For EFTPOS activities, eftTransactionActive must be non-null.
            if (paymentActivity.Status == eftTransactionActive.PayStatus
                && paymentActivity.ChannelReturnCode == eftTransactionActive.Result)
            {
                return null;
            }

            paymentActivity.ChannelReturnCode = eftTransactionActive.Result;
            paymentActivity.Status = eftTransactionActive.PayStatus;

            // Statuses other than Success only overwrite the status and return code before the
            // save below.
            if (paymentActivity.Status == PayActivityStatusEnum.Success)
            {
                paymentActivity.SuccessTime = DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm:ss");
                // The terminal's surcharge is taken for every type except KMC and STORECLOUD,
                // which keep the activity's own surcharge.
                if (eftTransactionActive.EFTPOSType != EFTPOSTypeEnum.KMC
                    && eftTransactionActive.EFTPOSType != EFTPOSTypeEnum.STORECLOUD)
                {
                    paymentActivity.Surcharge = eftTransactionActive.Surcharge;
                }

                if (eftTransactionActive.EFTPOSType == EFTPOSTypeEnum.LINKLY)
                {
                    paymentActivity.Tips = eftTransactionActive.Tips;
                    paymentActivity.RealAmount = eftTransactionActive.BaseAmount;
                }
                else if (eftTransactionActive.EFTPOSType == EFTPOSTypeEnum.KMC)
                {
                    // KMC amounts are divided by 100. Example: TransactionAmount 2500, Surcharge
                    // 0.5 and Specialcharge 0 give Amount 25 - 0.5 = 24.5. Terminal tips are
                    // likewise divided by 100 and added to existing tips.
                    paymentActivity.Amount =
                        eftTransactionActive.TransactionAmount / 100 - paymentActivity.Surcharge - paymentActivity.Specialcharge;
                    paymentActivity.Tips = paymentActivity.Tips + eftTransactionActive.Tips / 100;
                    // The gross is rebuilt from its parts, so with 2 in tips the example gives
                    // 24.5 + 0.5 + 0 + 2 = 27.
                    paymentActivity.RealAmount = paymentActivity.Amount + paymentActivity.Surcharge + paymentActivity.Specialcharge + paymentActivity.Tips;
                }
                else if (eftTransactionActive.EFTPOSType == EFTPOSTypeEnum.TETRA)
                {
                    // TETRA adds terminal tips to existing tips, and its gross uses
                    // TransactionAmount with the accumulated tips.
                    paymentActivity.Tips = paymentActivity.Tips + eftTransactionActive.Tips;
                    paymentActivity.RealAmount = eftTransactionActive.TransactionAmount
                        + eftTransactionActive.Surcharge
                        + paymentActivity.Tips;
                }
                else if (eftTransactionActive.EFTPOSType == EFTPOSTypeEnum.STORECLOUD)
                {
                    // STORECLOUD also accumulates tips, but its gross adds only this terminal's
                    // tips to BaseAmount.
                    paymentActivity.Tips = paymentActivity.Tips + eftTransactionActive.Tips;
                    paymentActivity.RealAmount = eftTransactionActive.BaseAmount
                        + eftTransactionActive.Tips
                        + eftTransactionActive.Surcharge;
                }
                else
                {
                    // LINKLY and unlisted types replace tips rather than adding to them.
                    paymentActivity.Tips = eftTransactionActive.Tips;
                    paymentActivity.RealAmount = eftTransactionActive.BaseAmount
                        + eftTransactionActive.Tips
                        + eftTransactionActive.Surcharge;
                }

                // A negative Amount marks a refund, and RealAmount is forced negative whatever
                // sign the terminal reported.
                if (paymentActivity.Amount < 0)
                {
                    paymentActivity.RealAmount = -1 * Math.Abs(paymentActivity.RealAmount);
                }

                // Only LINKLY and KMC_RETRY refunds post a receipt here; other devices just save
                // the activity.
                if (paymentActivity.LinkToDevice == LinkToDeviceEnum.LINKLY
                    || paymentActivity.LinkToDevice == LinkToDeviceEnum.KMC_RETRY)
                {
                    if (paymentActivity.Amount < 0)
                    {
                        decimal specialCharge = 0;
                        decimal surcharge = 0;
                        var recvAccts = RecvAcctService.ListByParentId(paymentActivity.OrderNo);
                        // DEPOSIT receipts are left out of the charge reversal calculation.
                        recvAccts = recvAccts.Where(x => x.PayBy != "DEPOSIT");
                        if (recvAccts != null && recvAccts.Any())
                        {
                            var recvSurcharge = recvAccts.Sum(x => x.Surcharge);
                            var recvPaid = recvAccts.Sum(x => x.PaidAmount) - Math.Abs(paymentActivity.Amount);
                            var recvSpecialCharge = recvAccts.Sum(x => x.SpecialCharge);
                            // When the refund leaves net paid below the charges already collected,
                            // the shortfall is reversed, special charge first. Example: paid 100,
                            // surcharge 3, special 2, refund -98 gives recvPaid 2 and shortfall 3,
                            // so special is -2 and surcharge -1.
                            if (recvPaid < recvSurcharge + recvSpecialCharge)
                            {
                                var recvUnsufficientSurCharge = recvSurcharge + recvSpecialCharge - recvPaid;
                                if (recvUnsufficientSurCharge > recvSpecialCharge)
                                {
                                    specialCharge = recvSpecialCharge * -1;
                                    surcharge = (recvUnsufficientSurCharge - recvSpecialCharge) * -1;
                                }
                                else
                                {
                                    specialCharge = -1 * recvUnsufficientSurCharge;
                                }

                            }
                        }

                        // AccountDate uses the activity's PaymentTime, whereas CheckOutQuery's
                        // refund receipt uses the current local time.
                        RecvAcctService.Append(new RecvAcct
                        {
                            PaymentFlag = RecvAcctPaymentFlagEnum.COMPLETED,
                            AccountDate = paymentActivity.PaymentTime,
                            MachineID = paymentActivity.MachineID,
                            OpName = paymentActivity.OpName,
                            OrderNo = paymentActivity.OrderNo,
                            PaidAmount = paymentActivity.Amount,
                            PayBy = paymentActivity.Channel,
                            RelatedRecvID = paymentActivity.LinkRecvIDNo,
                            PaymentActivityBuzId = paymentActivity.BuzId.ToString(),
                            Notes = paymentActivity.Notes,
                            RefundGst = paymentActivity.RefundGst,
                            Surcharge = surcharge,
                            SpecialCharge = specialCharge
                        });
                        // The refund amount and GST are passed negated, making them positive, and
                        // the reversed charges are passed as absolute values.
                        OrderService.SubstractOrderPaidAmount(paymentActivity.OrderNo, -paymentActivity.Amount, -paymentActivity.RefundGst, Math.Abs(surcharge), 0, paymentActivity.PaymentTime, Math.Abs(specialCharge));
                    }
                }
            }
            // Saved on every status change that is not a duplicate, successful or not.
            ChannelPaymentRecordRepository.UpdateById(paymentActivity, paymentActivity.BuzId.ToString());
            return paymentActivity;
        }
        return null;
    }

    /// <summary>
    /// Lists successful positive payments that no receipt references through PaymentActivityBuzId
    /// or Notes. Credit orders always get an empty list.
    /// </summary>
    public List<PaymentStatusDTO> UnfinishedPayQuery(string orderNo)
    {
        var orderHead = OrderHeadRepository.GetById(orderNo);
        if (orderHead.Credit)
        {
            return new List<PaymentStatusDTO>();
        }


        //Query successful records with a positive transaction amount that is not offset
        var paymentActivitys = ChannelPaymentRecordRepository.ListOrderPaymentActivity(orderNo).Where(x =>
        {
            if (x.Status == PayActivityStatusEnum.Success)
            {
                var finishTime = x.PaymentTime;
                //Starting from the system date three days ago, the records that have not been offset, more than three days are automatically offset in the system
                var startTime = DateTime.Today.AddDays(-3);
                var flag = finishTime.CompareTo(startTime);
                if (flag > 0)
                {
                    return x.Amount > 0;
                }
            }
            return false;
        });

        var recvAccts = RecvAcctService.ListOrderRecvAcct(orderNo);

        var list = new List<PaymentStatusDTO>();

        foreach (var item in paymentActivitys)
        {
            // A receipt matching the activity's BuzId in either field counts as already appended.
            var hasAppended = recvAccts.Any(x =>
                x.PaymentActivityBuzId == (item.BuzId.ToString() ?? "")
                || x.Notes == (item.BuzId.ToString() ?? ""));

            if (!hasAppended)
            {
                var resut = new PaymentStatusDTO();
                resut.status = item.Status;
                resut.Amount = item.Amount;
                resut.Surcharge = item.Surcharge;
                resut.Tips = item.Tips;
                resut.SpecialCharge = item.Specialcharge;
                resut.Channel = item.Channel;
                resut.ChannelOrderId = item.BuzId.ToString();
                list.Add(resut);
            }
        }

        return list;
    }

    /// <summary>
    /// Passes straight through to the repository with the same time range.
    /// </summary>
    public IEnumerable<ChannelPaymentActivity> ListAllMerchantRepairRoyalPaymentActivity(DateTime startTime, DateTime endTime)
    {
        return ChannelPaymentRecordRepository.ListAllMerchantRepairRoyalPaymentActivity(startTime, endTime);
    }

    /// <summary>
    /// Looks up by session id only, with no device or status filter applied here.
    /// </summary>
    public ChannelPaymentActivity LinklyPaymentActivityBySessionId(string sessionId)
    {
        return ChannelPaymentRecordRepository.SelectPaymentActivityBySessionId(sessionId);
    }

    /// <summary>
    /// Refreshes refund status the same way as CheckOutQuery's refund branch. Instead of posting a
    /// receipt itself, it hands every successful query, whatever the resulting status, to
    /// QRRefundComplete. A failed query changes nothing.
    /// </summary>
    public void RoyalRefundQuery(ChannelPaymentActivity paymentActivity)
    {
        var refundQuery = QRPaymentFacade.RefundStatusQuery(paymentActivity);
        if (refundQuery.RequestSuccess())
        {
            paymentActivity.ChannelOrderId = refundQuery.CooperatorRefundId;
            paymentActivity.RealAmount = refundQuery.Amount;
            paymentActivity.SuccessTime = refundQuery.SuccessTime;
            paymentActivity.ChannelReturnCode = refundQuery.result_code;
            paymentActivity.Status = refundQuery.RefundStatus;
            ChannelPaymentRecordRepository.UpdateById(paymentActivity, paymentActivity.BuzId.ToString());
            QRPaymentFacade.QRRefundComplete(paymentActivity);
        }
    }
}
