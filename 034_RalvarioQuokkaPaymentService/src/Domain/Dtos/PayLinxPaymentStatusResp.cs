/*
 * Extends the common QR payment status result with the raw fields of a PayLinx status reply, such
 * as trade state, exchange rate, fees, pay time and signature.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class PayLinxPaymentStatusResp: QRPayStatusResp
    {
        public string nonce_str { get; set; }

        public string out_trade_no { get; set; }

        public string trade_state { get; set; }

        public decimal exchange_rate { get; set; }

        public decimal total_fee { get; set; }

        public string total_fee_cny { get; set; }

        public string sign { get; set; }

        public string pay_time { get; set; }

    }
}
