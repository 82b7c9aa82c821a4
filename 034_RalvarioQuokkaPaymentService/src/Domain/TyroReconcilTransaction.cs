/*
 * One transaction line from a reconciliation for a terminal business day, stored in
 * tyroreconciltransaction with the reconciliation outcome and a note.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("tyroreconciltransaction")]
    public class TyroReconcilTransaction:AbstractBuzIdEntity
    {
        public string TerminalBusinessDay { get; set; }
        public int MerId { get; set; }
        public int TerminalID { get; set; }
        public decimal Amount { get; set; }

        public string CardType { get; set; }

        public string MerchantReference { get; set; }

        public string LocalDateTime { get; set; }

        public string TransType { get; set; }

        public string TyroReference { get; set; }

        public ReconcilResultEnum ReconcilResult { get; set; }

        /// <summary>
        /// Computed from ReconcilResult on every read: the enum member name, or the number as text
        /// for a value with no named member.
        /// </summary>
        public string ReconcilResultDesc
        {
            get
            {
                return ReconcilResult.ToString();
            }
        }

        public string ReconcilNote { get; set; }

        public DateTime CreateAt { get; set; }

        public DateTime UpdateAt { get; set; }
    }
}
