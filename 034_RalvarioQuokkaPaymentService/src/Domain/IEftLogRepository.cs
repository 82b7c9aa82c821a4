/*
 * Data-access contract behind IEftLogService, with the same two members: logs by key, machine ID
 * and Seq, and removal of expired logs.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public interface IEftLogRepository : IBaseRepository<EftLog>
    {
        IEnumerable<EftLog> ListEftLogByKey(string logKey, string machineID, int Seq);
        void RemoveExpiredLogs(DateTime endDate);
    }
}
