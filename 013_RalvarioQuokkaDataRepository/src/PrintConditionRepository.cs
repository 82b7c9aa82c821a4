/*
 * Maps print condition rows to the generic repository by naming the BuzId and the bill, invoice
 * and booking-form condition columns; everything else is inherited.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;


namespace Ralvario.Quokka.Data.Repository
{
    public class PrintConditionRepository : BaseRepository<PrintCondition>, IPrintConditionRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "BillCondition", "InvoiceCondition", "BookingFormCondition" };
        }
    }
}
