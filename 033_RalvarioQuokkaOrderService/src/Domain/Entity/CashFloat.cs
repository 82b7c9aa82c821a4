/*
 * Persisted cash-in or cash-out movement on a machine, keyed by ID in cashfloattable. It holds the
 * date, operator, description and an integer operation type that no enum constrains here.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("cashfloattable")]
    public class CashFloat : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; }
        public DateTime OpDate { get; set; }
        public decimal CashIn { get; set; }
        public decimal CashOut { get; set; }
        public int OpType { get; set; }
        public string OpName { get; set; }
        public string Description { get; set; }
        public string MachineID { get; set; }
    }
}
