/*
 * Requests a Huepay refund of a string amount against originalTransactionId, under a new
 * refundOrderId, with a reason and a notification URL.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayRefundReq
    {
        public string requestId { get; set; }

        public string refundOrderId { get; set; }

        public string amount { get; set; }

        public string notificationUrl { get; set; }

        public string originalTransactionId { get; set; }

        public string refundReason { get; set; }
    }
}
