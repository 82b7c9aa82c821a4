/*
 * Maps a pay-out to the payouttable table, with an integer ID key, payment date, amount, operator,
 * a short description and the machine that recorded it.
 */
using Ralvario.Infrastructure.Common.DDD;
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("payouttable")]
    public class PayOut : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; } // ID (Primary key)

        public DateTime PaymentDate { get; set; } // PaymentDate

        public decimal Amount { get; set; } // Amount

        public string OpName { get; set; } // OpName (length: 20)

        public string Description { get; set; } // Description (length: 50)

        public string MachineID { get; set; } // MachineID
    }
}
