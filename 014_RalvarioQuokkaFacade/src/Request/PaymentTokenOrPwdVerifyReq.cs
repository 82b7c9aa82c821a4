/*
 * Asks to verify a member's payment token for an amount to pay, with the member given by a string
 * ID.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class PaymentTokenOrPwdVerifyReq
    {
        public string MemberID { get; set; }
        /// <summary>
        /// 支付令牌
        /// </summary>
        public string PaymentToken { get; set; }
        /// <summary>
        /// 需要支付金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
