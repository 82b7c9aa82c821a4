/*
 * Provides deposit lookups on top of the generic base service: a member's deposits picked from an
 * id list, and a cash total over a time range.
 */
using Microsoft.Extensions.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class DepositService : Ralvario.Infrastructure.Common.DDD.BaseService<Deposit, IDepositRepository>, IDepositService
    {
        public IEnumerable<Deposit> ListMemberDeposits(string memberId, string Ids)
        {
            // Ids is comma-separated and empty pieces are dropped, so "3,,5," requests ids 3 and
            // 5. Rows with a null MemberID are excluded, and the rest match only when both sides
            // are equal after trimming. A null Ids throws, and a null memberId throws once a row
            // has a non-null MemberID.
            return GetRepository().ListByIds(Ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), null).Where(x => x.MemberID != null && x.MemberID.Trim() == memberId.Trim());
        }

        public decimal GetCashAmount(DateTime startTime, DateTime endTime)
        {
            return GetRepository().GetCashAmount(startTime, endTime);
        }
    }
}
