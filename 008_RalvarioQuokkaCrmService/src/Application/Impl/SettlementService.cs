/*
 * Implements settlement by forwarding each command to a remote service. Every method builds a URL
 * from StaticConfig.Settings.ServiceUrl plus a fixed path, creates a new HttpHelper<string> and
 * returns the RespMessage from HTTPJsonPost unchanged. The only shared inputs are that static
 * configuration and RequestContext. With no local checks, failures surface only through the
 * returned message or from HttpHelper itself.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Commands;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class SettlementService : ISettlementService
    {

        public RespMessage<string> OrderPayment(PosOrderSettlementCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/order/order-payment";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> OrderPaymentCancel(PosOrderSettlementCancelCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/order/order-cancel";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> SendInvoiceEmail(string merchantId, InvoiceMailMainCommand command)
        {
            // The merchant segment of the path is read from RequestContext.MerchantId.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/order/{RequestContext.MerchantId}/invoice-email";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> RefundCoupon(string merchantId, PosCoupndRefundCommand command)
        {
            // The merchant segment comes from RequestContext.MerchantId, as in the invoice email
            // path.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/coupon-right/{RequestContext.MerchantId}/refund";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> RefundPoints(string merchantId, PosPointRefundCommand command)
        {
            // Same RequestContext.MerchantId source for the merchant segment as the coupon refund.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-point/{RequestContext.MerchantId}/refund";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> RefundDeposit(string merchantId, PosDepositRefundCommand command)
        {
            // Unlike the coupon and point refunds, this path has no merchant segment.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/order/partialRefundDeposit";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> PointsAdjustment(string merchantId, long customerId, PosPointsAdjustmentCommand command)
        {
            // Both segments come from the arguments. For example, merchantId M1 and customerId 42
            // give .../merchant-point/M1/points-activities/42.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-point/{merchantId}/points-activities/{customerId}";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }
    }
}
