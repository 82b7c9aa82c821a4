/*
 * OmiPay's reply to a refund, extending QRRefundResp with order and refund numbers, currency, an
 * integer amount and the refund time.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayRefundResp : QRRefundResp
    {
        public string order_no { get; set; }
        public string refund_no { get; set; }
        public string currency { get; set; }
        public int amount { get; set; }
        public string refund_time { get; set; }
    }
}
