/*
 * PayLinx payment status query for one out_trade_no, carrying the merchant id, a nonce and a
 * signature.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class PayLinxPaymentStatusReq
    {
        public string merchant_id { get; set; }

        public string nonce_str { get; set; }

        public string out_trade_no { get; set; }
        
        public string sign { get; set; }
    }
}
