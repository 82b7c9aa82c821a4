using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    ///<Summary>
    /// 会员支付订单Service接口
    ///</Summary>
    public interface IAccountPayOrderService : IBaseService<AccountPayOrder>
    {

        /// <summary>
        /// 根据会员ID和开始结束时间查询支付成功订单
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        List<AccountPayOrder> getGuestSuccessPayOrders(long guestId, DateTime startTime, DateTime endTime);
    }
}
