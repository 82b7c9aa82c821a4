using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// 在线订单
    /// </summary>
    public interface IOnlineOrderReceiverService : IBaseService<OnlineOrderReceiver>
    {
        /// <summary>
        /// 根据id查询在线订单
        /// </summary>
        /// <param name="onlineOrderId"></param>
        /// <returns></returns> 
        OnlineOrderReceiver SelectOnlineOrderByOnlineOrderId(string onlineOrderId);

        /// <summary>
        ///  根据企业单号查询在线订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        OnlineOrderReceiver SelectOnlineOrderByOrderNo(string orderNo);

        /// <summary>
        /// 更新在线订单
        /// </summary>
        /// <param name="onlineOrderSn"></param>
        /// <param name="orderNo"></param>
        void SaveOnlineOrderReceiver(string onlineOrderSn, string orderNo);

        /// <summary>
        /// 获取指定时间内的线上订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        IEnumerable<OnlineOrderReceiver> SelectPaidOnlineOrderByTime(DateTime startTime, DateTime endTime);

        /// <summary>
        /// 查询订单下所有在线订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        IEnumerable<OnlineOrderReceiver> SelectAllOnlineOrderByOrderNo(string orderNo);
    }
}
