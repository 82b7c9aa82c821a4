/*
 * Contract for the EftTransactionActive service. It marks a transaction complete and reads
 * transactions by transaction ID (as one record or a sequence), by order number, or by machine,
 * time window and Seq.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    #region Interface
    public interface IEftTransactionActiveService : IBaseService<EftTransactionActive>
    { 
        void TransactionComplete(EftTransactionActive transactionActive);

        IEnumerable<EftTransactionActive> ListTransactionData(string transactionId);

        EftTransactionActive GetTransactionData(string transactionId);
        IEnumerable<EftTransactionActive> ListTransactionDataByOrder(string orderNo);

        /// <summary>
        /// The signature mirrors IEftTransactionActiveRepository.ListTransactionDataByTime,
        /// including the Seq argument placed after the time window.
        /// </summary>
        IEnumerable<EftTransactionActive> ListTransactionDataByTime(string machineId, DateTime startTime, DateTime endTime,int Seq);
    }
    #endregion
}
