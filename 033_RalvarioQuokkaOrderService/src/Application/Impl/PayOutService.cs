/*
 * Serves PayOut records through the generic BaseService. Its one added query passes a time window
 * straight to IPayOutRepository.ListPayOut, with no filtering or transformation of its own.
 */
using Ralvario.Quokka.Order.Service.Domain.Repository;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class PayOutService : BaseService<PayOut, IPayOutRepository>, IPayOutService
    {
        public IEnumerable<PayOut> ListPayOut(DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListPayOut(startTime, endTime);
        }
        
    }
}
