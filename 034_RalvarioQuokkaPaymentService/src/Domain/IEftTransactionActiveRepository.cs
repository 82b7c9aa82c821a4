/*
 * Data-access contract for EftTransactionActive records. Records are read by transaction ID as one
 * record or a sequence, by order number, or by machine ID, time window and Seq; the service
 * interface mirrors these reads.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public interface IEftTransactionActiveRepository : IBaseRepository<EftTransactionActive>
    {
        EftTransactionActive GetEftTransactionData(string transactionId);

        IEnumerable<EftTransactionActive> ListTransactionData(string transactionId);

        IEnumerable<EftTransactionActive> ListTransactionDataByOrder(string orderNo);

        IEnumerable<EftTransactionActive> ListTransactionDataByTime(string machineId, DateTime startTime, DateTime endTime,int Seq);
    }
}
