/*
 * Contract for the EftLog service. Besides the base service members, it lists logs by key, machine
 * ID and Seq, and removes expired logs given an end date. Both signatures match IEftLogRepository.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public interface IEftLogService : IBaseService<EftLog>
    {
        IEnumerable<EftLog> ListEftLogByKey(string logKey, string machineID, int Seq);
        void RemoveExpiredLogs(DateTime endDate);
    }
}
