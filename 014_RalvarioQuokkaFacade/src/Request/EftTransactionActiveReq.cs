/*
 * Records one EFTPOS transaction result: terminal type, pay status, refund flag, result code and
 * text, card type, customer and merchant receipts, transaction and session IDs, and amounts split
 * into base, transaction, tip and surcharge, with environment, channel and extra data.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    public class EftTransactionActiveReq
    {
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public PayActivityStatusEnum PayStatus { get; set; }
        public bool IsRefund { get; set; }
        public string Result { get; set; }
        public string ResultText { get; set; }
        public string CardType { get; set; }
        public string CustomerReceipt { get; set; }
        public string MerchantReceipt { get; set; }
        public string TransactionId { get; set; }
        public string LinklySessionId { get; set; }
        public string TransactionReference { get; set; }
        public string MachineID { get; set; }
        public decimal BaseAmount { get; set; }
        public decimal TransactionAmount { get; set; }
        public decimal TipAmount { get; set; }
        public decimal Surcharge { get; set; }
        /// <summary>
        /// 附加费金额
        /// </summary>
        public decimal SurchargeAmount { get => Surcharge; set => Surcharge = value; }
        public EftEnvironmentEnum EftEnvironment { get; set; }
        public string Channel { get; set; }
        public string AdditionalData { get; set; }
        public int Seq { get; set; }
    }
}
