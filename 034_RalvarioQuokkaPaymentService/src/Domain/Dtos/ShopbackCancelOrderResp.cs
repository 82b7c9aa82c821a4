/*
 * Shopback cancel reply that adds trace and reference IDs to QRCodeResp.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackCancelOrderResp:QRCodeResp
    {
        public string traceId { get;set; }

        public string referenceId { get; set;}
    }
}
