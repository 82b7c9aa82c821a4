/*
 * Adds the fields of a Shopback order status reply to the common status result. Its own string
 * status and integer amounts sit beside the base Status enum and decimal Amount.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackOrderStatusResp:QRPayStatusResp
    {
        public string traceId { get;set; }

        public string createdAt { get; set; }

        public string updatedAt { get; set; }

        public string shopbackOrderId { get; set; }

        public string referenceId { get; set; }

        public string status { get; set; }

        public int orderAmount { get; set; }

        public int refundAmount { get; set; }
        
        public string failureReason { get; set; }

        public string currency { get; set; }
    }
}
