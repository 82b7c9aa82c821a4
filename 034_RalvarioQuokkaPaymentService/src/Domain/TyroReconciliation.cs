/*
 * Reconciliation header for one merchant, terminal and terminal business day, holding the total
 * and the list of TyroReconcilTransaction lines it covers.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;

namespace Ralvario.Quokka.Payment.Service.Domain
{

    [TableName("tyroreconciliation")]
    public class TyroReconciliation:AbstractBuzIdEntity
    {
        public int MerID { get; set; }
        public int TerminalID { get; set; }

        public decimal Total { get; set; }

        public string TerminalBusinessDay { get; set; }

        public DateTime CreateAt { get; set; }

        public IList<TyroReconcilTransaction> Transactions { get; set; }
    }
}
