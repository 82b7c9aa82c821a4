/*
 * Persisted deposit by a member or customer, keyed by ID in deposittable. It records the amount,
 * payment method, surcharge, payment-terminal note, operator and machine, and refers to the member
 * by both VIPNo and MemberID.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("deposittable")]
    public class Deposit : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; }

        public int VIPNo { get; set; }
        public DateTime DepositDate { get; set; }
        public decimal Amount { get; set; }
        public string PaymentMethod { get; set; }
        public string Notes { get; set; }

        public string MachineID { get; set; }
        public string OpName { get; set; }

        public string MemberID { get; set; }
        public string CustomerName { get; set; }

        public string EFTPOSNote { get; set; }

        public decimal Surcharge { get; set; }
    }
}
