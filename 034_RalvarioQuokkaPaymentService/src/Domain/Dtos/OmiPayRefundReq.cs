/*
 * OmiPay refund request carrying the channel order number, a new out_refund_no and an integer
 * amount.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayRefundReq
    {
        public string order_no { get; set; }

        public string out_refund_no { get; set; }

        /// <summary>
        /// 退款币种与原订单司机，ISO4217 3位字母货币代码
        /// </summary>
        public int amount { get; set; }
    }
}
