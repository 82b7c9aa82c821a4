/*
 * OmiPay's reply to a QR order, extending QRCodeResp with the channel order number, the QR-code
 * content and a payment page URL.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class OmiPayQRCodeResp : QRCodeResp
    {
        /// <summary>
        /// 由噢米支付统一下单成功后生成的订单号 当 return_code=200 时返回
        /// </summary>
        public string order_no { get; set; }

        public string qrcode { get; set; }

        public string pay_url { get; set; }
    }
}
