/*
 * Declares settlement calls that all return a string-typed RespMessage. Order payment and its
 * cancellation take only a command, while invoice email and the coupon, point and deposit refunds
 * also take a merchant id. Points adjustment takes a customer id as well.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Commands;


namespace Ralvario.Quokka.Crm.Service.Application
{
    /// <summary>
    /// 公共部分
    /// 结账相关
    /// </summary>
    public interface ISettlementService
    {
        RespMessage<string> OrderPayment(PosOrderSettlementCommand command);

        RespMessage<string> OrderPaymentCancel(PosOrderSettlementCancelCommand command);

        RespMessage<string> SendInvoiceEmail(string merchantId, InvoiceMailMainCommand command);

        RespMessage<string> RefundCoupon(string merchantId, PosCoupndRefundCommand command);

        RespMessage<string> RefundPoints(string merchantId, PosPointRefundCommand command);

        RespMessage<string> RefundDeposit(string merchantId, PosDepositRefundCommand command);

        RespMessage<string> PointsAdjustment(string merchantId, long customerId, PosPointsAdjustmentCommand command);
    }
}
