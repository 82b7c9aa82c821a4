/*
 * Shopback QR creation reply that adds trace ID, QR code text, QR type and reference ID to
 * QRCodeResp.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackQRCodeResp : QRCodeResp
    {
        public  string traceId { get;set; }

        public string qrCode { get; set; }

        public string qrType { get; set; }

        public string referenceId { get; set; }

    }
}
