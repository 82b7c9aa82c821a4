namespace Ralvario.Quokka.Facade.Request.GiftCard
{
    /// <summary>
    /// Card number, payment password and amount, checked before paying by gift card.
    /// </summary>
    public class PosGiftCardPaymentVerificationPosReq
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardCode { get; set; }
        /// <summary>
        /// 支付密码
        /// </summary>
        public string paymentPassword { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal paymentAmount { get; set; }
    }
}
