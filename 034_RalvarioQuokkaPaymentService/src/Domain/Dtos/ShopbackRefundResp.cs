/*
 * Shopback refund reply that adds trace, Shopback order and reference IDs to QRRefundResp.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackRefundResp : QRRefundResp
    {
        public string traceId { get; set; }

        public string shopbackOrderId { get; set; }

        public string referenceId { get; set; }
    }
}
