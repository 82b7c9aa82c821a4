/*
 * Records and reads intermediate transaction states. TransactionComplete loads every stored state
 * for the same transaction ID and stamps the new state with the local time. It then adds the state
 * only when none of the stored ones reports IsSame against it, so repeated reports of one state
 * are stored once. The list and get methods forward their filters to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
     public class EftTransactionActiveService : BaseService<EftTransactionActive, IEftTransactionActiveRepository>, IEftTransactionActiveService
    {

        /// <summary>
        /// Trasaction Complete
        /// </summary>
        /// <param name="transactionActive"></param>
        public void TransactionComplete(EftTransactionActive transactionActive)
        {
            var transactions = ListTransactionData(transactionActive.TransactionId);

            // CreateAt is overwritten with the local time, whatever value the caller set.
            transactionActive.CreateAt = DateUtils.LocalTime;

            // When no states are stored for this ID, Any returns false and the state is added.
            // When IsSame matches a stored state, the add is skipped without any signal.
            if (!transactions.Any(x => x.IsSame(transactionActive)))
            {
                Add(transactionActive);
            }
        }

        /// <summary>
        /// 获取中间过程交易数据
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public IEnumerable<EftTransactionActive> ListTransactionData(string transactionId)
        {
            return GetRepository().ListTransactionData(transactionId);
        }

        /// <summary>
        /// 获取最后一笔的交易状态
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public EftTransactionActive GetTransactionData(string transactionId)
        {
            return GetRepository().GetEftTransactionData(transactionId);
        }

        public IEnumerable<EftTransactionActive> ListTransactionDataByOrder(string orderNo)
        {
            return GetRepository().ListTransactionDataByOrder(orderNo);
        }

        /// <summary>
        /// Get Transaction List by Time Range
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public IEnumerable<EftTransactionActive> ListTransactionDataByTime(string machineId,DateTime startTime ,DateTime endTime, int Seq)
        {
            // Seq is forwarded unchanged, and 0 is not turned into 1 here as the machine pair
            // service does.
            return GetRepository().ListTransactionDataByTime(machineId, startTime, endTime, Seq);
        }
    }
}
