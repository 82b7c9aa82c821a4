/*
 * OnlineOrderReceiver storage: one receiver by online order id or by orderNo, and every receiver
 * under an orderNo. It also lists paid receivers and unsynced source-type receivers within a time
 * range, and batch-updates the sync flag for a list of online order ids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOnlineOrderReceiverRepository:IBaseRepository<OnlineOrderReceiver>
    {
        OnlineOrderReceiver SelectOnlineOrderByOnlineOrderId(string onlineOrderId);
        /// <summary>
        /// Returns one receiver, while SelectAllOnlineOrderByOrderNo returns every receiver for the
        /// same orderNo.
        /// </summary>
        OnlineOrderReceiver SelectOnlineOrderByOrderNo(string orderNo);
        IEnumerable<OnlineOrderReceiver> SelectPaidOnlineOrderByTime(DateTime startTime,DateTime endTime);
        IEnumerable<OnlineOrderReceiver> SelectUnSyncSourceTypeOrderByTime(DateTime startTime,DateTime endTime);

        void BatchUpdateSyncFlagByOnlineOrderIds(List<string> oloOrderIds);

        /// <summary>
        /// 查询账单下所有的线上单
        /// </summary>
        /// <param name="orderNo"></param>
        IEnumerable<OnlineOrderReceiver> SelectAllOnlineOrderByOrderNo(string orderNo);
    }
}
