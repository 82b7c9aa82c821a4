/*
 * Holds the Huepay payment status payload, extending QRPayStatusResp, with every field, amount
 * included, kept as a string.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayPaymentStatusResp : QRPayStatusResp
    {
        public string requestId { get; set; }

        public string transactionOrderId { get; set; }

        public string amount { get; set; }

        public string currency { get; set; }

        public string customerBearsTheServiceFee { get; set; }

        public string transactionId { get; set; }

        public string transactionType { get; set; }

        /// <summary>
        /// In ChannelPayResponseConverter.GetHuepayStatus only SUCCEED and FAILED are final values,
        /// and anything else reads as still paying.
        /// </summary>
        public string status { get; set; }

        public string clientId { get; set; }

        public string createTime { get; set; }

        public string endTime { get; set; }
    }
}
