using System;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Commands;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Contract for receivable account records, payment updates and cash totals.
    /// </summary>
    public interface IRecvAcctRepository : IBaseRepository<RecvAcct>
    {
        bool UpdateOrderPayment(UpdateAcctCommand command);

        /// <summary>
        /// Sums the cash amount collected between startTime and endTime.
        /// </summary>
        decimal GetCashAmount(DateTime startTime, DateTime endTime);

        /// <summary>
        /// PIds of every payment row of the given bills.
        /// </summary>
        IEnumerable<long> ListPidsByOrderNos(List<string> orderNos);
    }
}
