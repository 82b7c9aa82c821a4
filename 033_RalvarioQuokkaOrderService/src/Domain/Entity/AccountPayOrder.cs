/*
 * Persisted account payment order for a guest, mapped to the AccountPayOrder table with
 * AccountPayOrderNo as its key. It records the amounts due and paid, change, rounding, surcharges
 * and tips, together with status, operator and machine.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("AccountPayOrder")]
    public class AccountPayOrder:AbstractBaseEntity
    {
        public long GuestId { get; set; }

        [IdField]
        public string AccountPayOrderNo { get; set; }

        public DateTime OrderDate { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal OrderPaidAmount { get; set; }

        public decimal Amount { get; set; }

        public string PayBy { get; set; }

        public decimal ChangeAmount { get; set; }

        public decimal RoundingAmount { get; set; }
        public AccountPayOrderStatus Status { get; set; }
        /// <summary>
        /// Nullable, so an order with no payment date set can be told apart from one that has a
        /// date.
        /// </summary>
        public DateTime? PayDate { get; set; }
        public decimal Surcharge { get; set; }
        public decimal SpecialCharge { get; set; }
        public decimal Tips { get; set; }
        public string OpName { get; set; }
        public string MachineID { get; set; }
        public string Notes { get; set; }
    }
}
