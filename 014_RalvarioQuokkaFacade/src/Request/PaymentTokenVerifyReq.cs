/*
 * Asks to verify a payment token for a customer given by a numeric ID.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class PaymentTokenVerifyReq
    {
        public long CustomerId { get; set; }
        /// <summary>
        /// 支付令牌
        /// </summary>
        public string PaymentToken { get; set; }
    }
}
