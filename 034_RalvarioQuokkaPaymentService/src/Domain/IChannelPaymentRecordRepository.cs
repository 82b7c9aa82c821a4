/*
 * Repository contract for ChannelPaymentActivity records. They are queried by order number with or
 * without order version and channel, by channel order ID, session ID or ID number, or by time
 * window. The Select and Query methods return a single record, and the List methods return
 * sequences. ListEFTPaymentActivity is the query TyroReconciliationService.ExcuteReconcil calls to
 * load the payments it matches against, passing midnight of the reconcil date and the following
 * midnight as the window.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public interface IChannelPaymentRecordRepository : IBaseRepository<ChannelPaymentActivity>
    {
        IEnumerable<ChannelPaymentActivity> ListValidPaymentActivity(string orderNo, string orderVersion, string channel);

        IEnumerable<ChannelPaymentActivity> ListOrderPaymentActivity(string orderNo, string channel);

        IEnumerable<ChannelPaymentActivity> ListOrderPaymentActivity(string orderNo);

        ChannelPaymentActivity SelectPaymentActivityByChannelOrderId(string orderNo, string orderVersion, string chenelOrderId, string channel);

        ChannelPaymentActivity QueryLatestPaymentActivity(string orderNo, string channel);

        IEnumerable<ChannelPaymentActivity> ListAllMerchantRepairRoyalPaymentActivity(DateTime startTime, DateTime endTime);

        /// <summary>
        /// 查询对账支付记录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        IEnumerable<ChannelPaymentActivity> ListEFTPaymentActivity(DateTime startTime, DateTime endTime);

        ChannelPaymentActivity SelectPaymentActivityBySessionId(string sessionId);
        ChannelPaymentActivity SelectLatestPaymentActivity(string orderNo, string orderVersion, string channel);
        ChannelPaymentActivity SelectPaymentActivityByIDNo(string orderNo, string channel, string idNo);
    }
}
