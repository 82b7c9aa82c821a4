/*
 * Adds RoyalPay's snake_case QR reply fields to QRCodeResp. Here code_url, qrcode_img and pay_url
 * sit beside the base CodeUrl, QRCodeImg and PayUrl, and nothing here copies one set into the
 * other.
 */
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class RoyalPayQRCodeResp : QRCodeResp
    {
        public string channel { get; set; }

        public string partner_code { get; set; }

        public string full_name { get; set; }

        public string partner_name { get; set; }
     
        public string order_id { get; set; }

        public string partner_order_id { get; set; }
        
        public string code_url { get; set;}

        public string qrcode_img { get; set;}

        public string pay_url { get; set; }

       
    }
}
