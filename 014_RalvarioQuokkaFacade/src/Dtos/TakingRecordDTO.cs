/*
 * Adds a total sum amount to a TakingRecord for returning to callers.
 */
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class TakingRecordDTO : TakingRecord
    {
        public decimal TotalSumAmount {get;set;}
    }
}
