/*
 * Shopback error reply that adds a status code, trace ID and message to QRCodeResp.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackExceptionResp : QRCodeResp
    {
        public int statusCode { get; set; }

        public string traceId { get;set; }

        public string message { get;set; }
    }
}
