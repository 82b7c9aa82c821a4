namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Both members are private, so callers cannot set or read them.
    /// </summary>
    public class PaymentTokenVerifyReq
    {
        private long CustomerId { get; set; }
        /// <summary>
        /// 支付令牌
        /// </summary>
        private string PaymentToken { get; set; }
    }
}
