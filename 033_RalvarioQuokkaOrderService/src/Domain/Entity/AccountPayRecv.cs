/*
 * Persisted payment received on account, keyed by the integer PId and tied to its parent order
 * through OrderNo, which is marked as ParentIdField.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("AccountPayRecv")]
    public class AccountPayRecv : AbstractBaseEntity
    {
        [IdField]
        public int PId { get; set; }

        [ParentIdField]
        public string OrderNo { get; set; }

        public long GuestId { get; set; }
        public DateTime AccountDate { get; set; }
        public string PayBy { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal Surcharge { get; set; }

        public decimal SpecialCharge { get; set; }

        public decimal Tips { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }

        public string Notes { get; set; }

        public RecvAcctPaymentFlagEnum PaymentFlag { get; set; }

        /// <summary>
        /// Integer link to another receipt record, which holds zero when it is not assigned.
        /// </summary>
        public int RelatedRecvID { get; set; }

        public string PaymentActivityBuzId { get; set; }
    }
}
