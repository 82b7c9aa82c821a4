/*
 * Holds the result of one EFTPOS sale or refund on a machine, stored in efttransactionactive with
 * status, card, receipt and amounts. Tips normalizes the stored tip by terminal type. IsSame
 * compares a fresh result with a stored one to decide whether anything changed.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("efttransactionactive")]
    public class EftTransactionActive : AbstractBuzIdEntity
    {
        public EFTPOSTypeEnum EFTPOSType { get; set; }

        public EftEnvironmentEnum EftEnvironment { get; set; }

        public PayActivityStatusEnum PayStatus { get; set; }

        public string OrderNo { get; set; }

        public bool IsRefund { get; set; }

        public string Result { get; set; }

        public string ResultText { get; set; }

        public string CardType { get; set; }

        public string CustomerReceipt { get; set; }

        public string TransactionId { get; set; }

        /// <summary>
        /// Linkly SessionId
        /// </summary>
        public string LinklySessionId { get; set; }

        public string MachineID { get; set; }

        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 不含小费and附加费
        /// </summary>
        public decimal BaseAmount { get; set; }

        public decimal TransactionAmount { get; set; }

        public decimal TipAmount { get; set; }

        /// <summary>
        /// Tips But In Dollar
        /// </summary>
        public decimal Tips
        {
            // For Yinlian, TipAmount is divided by 100, so a stored 250 reads as 2.50. Every other
            // type returns TipAmount unchanged.
            get
            {
                if(this.EFTPOSType == EFTPOSTypeEnum.Yinlian)
                {
                    return this.TipAmount / 100;
                }
                else
                {
                    return this.TipAmount;
                }
            }
        }

        /// <summary>
        /// Not In Yinlian
        /// </summary>
        public decimal Surcharge { get; set; }

        /// <summary>
        /// Target:Linkly
        /// </summary>
        public string AdditionalData { get; set; }

        public int Seq { get; set; }

        public string Channel { get; set; }

        public bool IsNeedPrint()
        {
            return true;
        }

        /// <summary>
        /// other must not be null, because it is dereferenced at once.
        /// </summary>
        public bool IsSame(EftTransactionActive other)
        {
            // Receipt presence must match: when exactly one side has a non-blank CustomerReceipt
            // the results differ, even if every other field agrees. The receipt text itself is
            // never compared.
            if(!string.IsNullOrWhiteSpace(other.CustomerReceipt) && string.IsNullOrWhiteSpace(this.CustomerReceipt))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(other.CustomerReceipt) && !string.IsNullOrWhiteSpace(this.CustomerReceipt))
            {
                return false;
            }

            //等于
            if(this.TransactionId == other.TransactionId
                && this.Result == other.Result
                && this.CardType == other.CardType
                && this.MachineID == other.MachineID
                && this.OrderNo == other.OrderNo
                && this.BaseAmount == other.BaseAmount &&
                this.EftEnvironment == other.EftEnvironment)
            {
                // Reached only when TransactionId, Result, CardType, MachineID, OrderNo,
                // BaseAmount and EftEnvironment all match. PayStatus, TipAmount, Surcharge and
                // TransactionAmount play no part.
                return true;
            }
            return false;
        }
    }
   
}
