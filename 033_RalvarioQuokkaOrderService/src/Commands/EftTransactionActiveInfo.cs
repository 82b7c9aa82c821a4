/*
 * Holds the state of a card-terminal transaction: terminal type, pay status, refund flag, result
 * code and text, receipts, identifiers, base, transaction, tip and surcharge amounts. Unless set,
 * IsRefund is false, EftEnvironment is Real and Seq is 0.
 */
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Commands
{
    public class EftTransactionActiveInfo
    {
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public int PayStatus { get; set; }
        public bool IsRefund { get; set; } = false;
        public string Result { get; set; }
        public string ResultText { get; set; }
        public string CardType { get; set; }
        public string CustomerReceipt { get; set; }
        public string MerchantReceipt { get; set; }
        public string TransactionId { get; set; }
        public string LinklySessionId { get; set; }
        public string TransactionReference { get; set; }
        public string MachineID { get; set; }
        public decimal BaseAmount
        {
            get; set;
        }
        public decimal TransactionAmount
        {
            get; set;
        }

        public decimal TipAmount
        {
            get; set;
        }
        /// <summary>
        /// Has no storage of its own and reads and writes Surcharge, so setting either property
        /// changes both. For example, SurchargeAmount = 1.50m makes Surcharge return 1.50.
        /// </summary>
        public decimal SurchargeAmount
        {
            get
            {
                return this.Surcharge;
            }
            set {
                this.Surcharge = value;
            }
        }
        public decimal Surcharge
        {
            get; set;
        }
        public EftEnvironmentEnum EftEnvironment { get; set; } = EftEnvironmentEnum.Real;

        public string Channel { get; set; }
        public string AdditionalData { get; set; }

        public int Seq { get; set; } = 0;
    }
}
