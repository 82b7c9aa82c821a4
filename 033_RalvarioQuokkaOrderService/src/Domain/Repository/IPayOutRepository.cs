/*
 * PayOut storage adding a list by start and end time, the same ListPayOut that IPayOutService
 * declares.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IPayOutRepository : IBaseRepository<PayOut>
    {
        IEnumerable<PayOut> ListPayOut(DateTime startTime, DateTime endTime);
    }
}
