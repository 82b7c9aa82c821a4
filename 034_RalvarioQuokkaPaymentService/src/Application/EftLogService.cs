/*
 * Looks up stored communication log entries by key, machine ID and sequence number, and deletes
 * entries by an end date. Each method forwards its arguments unchanged to the repository from the
 * BaseService base, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Service.Application
{
    public class EftLogService : BaseService<EftLog, IEftLogRepository>, IEftLogService
    {

        /// <summary>
        /// 检索通信记录
        /// </summary>
        /// <param name="logKey"></param>
        /// <param name="machineID"></param>
        /// <param name="Seq"></param>
        /// <returns></returns>
        public IEnumerable<EftLog> ListEftLogByKey(string logKey, string machineID,int Seq)
        {
            // The three filters are passed through as given, so handling of null or 0 is decided
            // by the repository.
            return GetRepository().ListEftLogByKey(logKey, machineID,Seq);
        }

        /// <summary>
        /// 从截止时间开始，清空日志
        /// </summary>
        /// <param name="endDate"></param>
        public void RemoveExpiredLogs(DateTime endDate) {
            GetRepository().RemoveExpiredLogs(endDate);
        }
    }
}
