/*
 * Declares CashFloat services on IBaseService, adding ListCashFlow to list CashFloat records
 * between a start time and an end time.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface ICashFloatService:IBaseService<CashFloat>
    {
        IEnumerable<CashFloat> ListCashFlow(DateTime startTime, DateTime endTime);

    }
}
