/*
 * Huepay's reply to a QR-code creation request, extending QRCodeResp with order and transaction
 * identifiers, a status, and a nextAction that tells the caller what to do next.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayQRCodeResp : QRCodeResp
    {
        public string requestId { get; set; }

        public string transactionOrderId { get; set; }

        public string amount { get; set; }

        public string currency { get; set; }

        public string transactionId { get; set; }

        public string transactionType { get; set; }

        public string status { get; set; }

        public string clientId { get; set; }

        public string createTime { get; set; }

        public HuepayNextAction nextAction { get; set; }
    }

    /// <summary>
    /// Describes the follow-up step: an action type plus the url and HTTP method to use with it.
    /// </summary>
    public class HuepayNextAction
    {
        public string actionType { get; set; }
        public string url { get; set; }

        public string method { get; set; }
    }
}
