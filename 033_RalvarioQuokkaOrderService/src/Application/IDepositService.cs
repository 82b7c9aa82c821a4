/*
 * Declares Deposit services on IBaseService: listing a member's deposits filtered by an Ids
 * string, and totalling a decimal cash amount over a time window.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface IDepositService : IBaseService<Deposit>
    {
        IEnumerable<Deposit> ListMemberDeposits(string memberId, string Ids);

        decimal GetCashAmount(DateTime startTime, DateTime endTime);
    }
}
