/*
 * Adds the fields of a RoyalPay refund reply to the common QR refund result, with an integer
 * amount beside the base decimal Amount.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class RoyalRefundResp : QRRefundResp
    {
        public string refund_id { get; set; }

        public string partner_refund_id { get; set; }

        public int amount { get; set; }

        public string currency { get; set; }
        
        public string settlement_date{ get; set; }
    }
}
