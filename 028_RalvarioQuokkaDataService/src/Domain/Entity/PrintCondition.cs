/*
 * Holds three condition strings, for bills, invoices and booking forms, in the printcondition
 * table.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("printcondition")]
    public class PrintCondition : AbstractBuzIdEntity
    {
        public string BillCondition { get; set; }
        public string InvoiceCondition { get; set; }

        public string BookingFormCondition { get; set; }
    }
}
