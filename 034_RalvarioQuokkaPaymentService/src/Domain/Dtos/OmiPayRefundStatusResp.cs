/*
 * OmiPay refund status payload, extending QRRefundResp, keyed by out_refund_no with currency, an
 * integer amount, and refund and success times.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayRefundStatusResp : QRRefundResp
    {
        public string out_refund_no { get; set; }

        public string currency { get; set; }

        public int amount { get; set; }

        public string refund_time { get; set; }

        public string success_time { get; set; }

    }
}
