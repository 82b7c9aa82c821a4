/*
 * Serves member payment order lookups over a time range by passing the member id and both bounds
 * unchanged to an injected repository. Other behaviour for AccountPayOrder comes from the generic
 * base service.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    /// <summary>
    /// 会员支付订单服务的实现类
    /// </summary> 
    public class AccountPayOrderService : Ralvario.Infrastructure.Common.DDD.BaseService<AccountPayOrder, IAccountPayOrderRepository>, IAccountPayOrderService
    {

        /// <summary>
        /// Ninject fills this property; getGuestSuccessPayOrders dereferences it, so an instance
        /// built outside the container throws unless it is set first.
        /// </summary>
        [Inject]
        public IAccountPayOrderRepository AccountPayOrderRepository
        {
            get;
            set;
        }

        /// <summary>
        /// 通过会员ID获取会员订单信息
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<AccountPayOrder> getGuestSuccessPayOrders(long guestId, DateTime startTime, DateTime endTime)
        {
            return AccountPayOrderRepository.getGuestSuccessPayOrders(guestId, startTime, endTime);
        }
    }
}
