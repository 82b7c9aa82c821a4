/*
 * Deposit storage adding a decimal cash amount for a start and end time.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IDepositRepository:IBaseRepository<Entity.Deposit>
    {
        decimal GetCashAmount(DateTime startTime, DateTime endTime);
    }
}
