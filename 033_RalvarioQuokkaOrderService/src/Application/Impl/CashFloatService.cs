/*
 * Lists cash float records for a time range by passing both bounds unchanged to the repository
 * from the generic base service. The class defines no other members.
 */
using Microsoft.Extensions.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class CashFloatService : Ralvario.Infrastructure.Common.DDD.BaseService<CashFloat, ICashFloatRepository>, ICashFloatService
    {
        public IEnumerable<CashFloat> ListCashFlow(DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListCashFlow(startTime, endTime);
        }
    }
}
