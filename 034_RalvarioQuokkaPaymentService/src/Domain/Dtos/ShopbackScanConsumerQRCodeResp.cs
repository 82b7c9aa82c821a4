/*
 * Reply to a consumer QR scan request, adding the same four Shopback fields as ShopbackQRCodeResp.
 */
namespace  Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackScanConsumerQRCodeResp : QRCodeResp
    {
        public string traceId { get;set; }

        public string qrCode { get; set; }

        public string qrType { get; set; }

        public string referenceId { get; set; }

    }
}
