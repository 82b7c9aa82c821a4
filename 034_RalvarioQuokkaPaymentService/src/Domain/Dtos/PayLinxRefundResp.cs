/*
 * Adds the fields of a PayLinx refund reply to the common QR refund result, including decimal
 * refund amounts and a separate CNY amount.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class PayLinxRefundResp : QRRefundResp
    {
        public string nonce_str { get; set; }

        public string out_trade_no { get; set; }

        public string out_refund_no { get; set; }

        public decimal refund_amount_cny { get; set; }
        
        public decimal refund_amount { get; set; }

        public string sign { get; set; }
    }

}
