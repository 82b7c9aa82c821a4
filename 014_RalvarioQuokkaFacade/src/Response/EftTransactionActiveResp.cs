/*
 * Describes one EFT transaction for display, exposing its stored amounts and status plus read-only
 * text views derived from them. Newtonsoft attributes keep the raw customer receipt and the
 * creation time out of the JSON, while their derived forms are still serialized.
 */
using Newtonsoft.Json;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Response
{
    public class EftTransactionActiveResp
    {
        public long BuzId { get; set; }

        public PayActivityStatusEnum PayStatus { get; set; }

        /// <summary>
        /// 本地订单号
        /// </summary>
        public string? OrderNo { get; set; }

        public string? Result { get; set; }

        public string? ResultText { get; set; }

        /// <summary>
        /// 不要发送到POS STC，那是给小票打印机用的
        /// </summary>
        [JsonIgnore]
        public string? CustomerReceipt { get; set; }

        public string? TransactionId { get; set; }

        public string? MachineID { get; set; }

        [JsonIgnore]
        public DateTime CreateAt { get; set; }

        public decimal TransactionAmount { get; set; }

        public decimal TipAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal Tips { get; set; }

        public bool IsRefund { get; set; }

        /// <summary>
        /// Depends only on IsRefund: true gives "Refund" and false gives "Purchase".
        /// </summary>
        public string TransTypeDesc
        {
            get
            {
                if (IsRefund)
                    return "Refund";
                return "Purchase";
            }
        }

        /// <summary>
        /// True when CustomerReceipt holds any non-whitespace text. The flag is serialized even
        /// though the receipt itself is ignored.
        /// </summary>
        public bool HasCustomerReceipt
        {
            get { return !string.IsNullOrWhiteSpace(CustomerReceipt); }
        }

        public bool HasMerReceipt { get; set; }

        public string PayStatusDesc => PayStatus.ToString();

        /// <summary>
        /// Formats CreateAt to the minute, dropping the seconds; this is the only form of the
        /// creation time that reaches the JSON.
        /// </summary>
        public string CreateTime => CreateAt.ToString("yyyy-MM-dd HH:mm");
    }
}
