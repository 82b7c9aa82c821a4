/*
 * Huepay refund status payload, extending QRRefundResp. Its fields are declared separately but
 * match HuepayRefundResp, and status holds the refund's current state.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayRefundStatusResp : QRRefundResp
    {
        public string requestId { get; set; }

        public string refundOrderId { get; set; }

        public string amount { get; set; }

        public string currency { get; set; }

        public string refundId { get; set; }

        public string originalTransactionId { get; set; }

        public string originalTransactionOrderId { get; set; }

        public string transactionType { get; set; }

        public string status { get; set; }

        public string clientId { get; set; }

        public string refundReason { get; set; }

        public string createTime { get; set; }

        public string endTime { get; set; }
    }
}
