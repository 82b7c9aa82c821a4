/*
 * CashFloat storage adding a list by start and end time, under the method name ListCashFlow.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ICashFloatRepository:IBaseRepository<CashFloat>
    {
        IEnumerable<CashFloat> ListCashFlow(DateTime startTime, DateTime endTime);
    }
}
