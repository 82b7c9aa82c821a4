/*
 * Maps one received payment to the recvacct table, split by MonthYY. Each row is keyed by IDNo and
 * belongs to an order through OrderNo. It records the pay method, paid amount, surcharge, special
 * charge and tips, plus the operator, machine, deposit id and notes. It also keeps gift-card
 * balance and expiry, a transfer flag, a checkout flow id, a payment flag, a related receipt id, a
 * payment activity id and a refunded GST amount.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("recvacct"), TableSplit(TableSplitAlgorithmEnum.MonthYY)]
    public class RecvAcct : AbstractBaseEntity
    {

        [IdField]
        public int IDNo { get; set; } // IDNo (Primary key)

        /// <summary>
        /// Parent key, so several receipt rows can share one OrderNo when an order is paid in parts
        /// or refunded.
        /// </summary>
        [ParentIdField]
        public string OrderNo { get; set; } // OrderNo (Primary key) (length: 20)

        public DateTime AccountDate { get; set; }

        public string PayBy { get; set; } // PayBy (length: 20)

        public decimal PaidAmount { get; set; } // PaidAmount

        public decimal Surcharge { get; set; } // Surcharge

        public decimal SpecialCharge { get; set; } // SpecialCharge

        public decimal Tips { get; set; } // Tips

        public string OpName { get; set; } // OpName (length: 20)

        public string MachineID { get; set; } // MachineID

        public int DepositID { get; set; } // DepositID

        public string Notes { get; set; } // Notes

        public decimal GiftCardBalance { get; set; } // GiftCardBalance

        public DateTime? GiftCardExpireDate { get; set; } // GiftCardExpireDate

        public bool Transfer { get; set; } // Transfer

        public string CheckOutFlowId { get; set; } // CheckOutFlowId (length: 36)

        public RecvAcctPaymentFlagEnum PaymentFlag { get; set; } // PaymentFlag

        public int RelatedRecvID { get; set; } // RelatedRecvID

        public string PaymentActivityBuzId { get; set; } // PaymentActivityBuzId (length: 60)

        public decimal RefundGst { get; set; } // RefundGst
    }

}
