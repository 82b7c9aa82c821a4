/*
 * Records which internal order number belongs to an online order id, and looks those records up by
 * either key or by a time range, all through the base class's repository.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class OnlineOrderReceiverService : BaseService<OnlineOrderReceiver, IOnlineOrderReceiverRepository>,
        IOnlineOrderReceiverService
    {
        public OnlineOrderReceiver SelectOnlineOrderByOnlineOrderId(string onlineOrderId)
        {
            return GetRepository().SelectOnlineOrderByOnlineOrderId(onlineOrderId);
        }

        public OnlineOrderReceiver SelectOnlineOrderByOrderNo(string orderNo)
        {
            return GetRepository().SelectOnlineOrderByOrderNo(orderNo);
        }

        public void SaveOnlineOrderReceiver(string onlineOrderSn, string orderNo)
        {
            // An existing record for this online order id makes the call do nothing, so its stored
            // order number is never replaced with orderNo.
            var info = GetRepository().SelectOnlineOrderByOnlineOrderId(onlineOrderSn);
            if (info == null)
            {
                var onlineOrder = new OnlineOrderReceiver
                {
                    OnlineOrderId = onlineOrderSn,
                    OrderNo = orderNo,
                    CreateAt = DateUtils.LocalTime,
                };
                // Added straight to the repository with no unit of work opened here; CreateAt
                // comes from DateUtils.LocalTime.
                GetRepository().Add(onlineOrder);
            }
        }

        public IEnumerable<OnlineOrderReceiver> SelectPaidOnlineOrderByTime(DateTime startTime, DateTime endTime)
        {
            return GetRepository().SelectPaidOnlineOrderByTime(startTime, endTime);
        }

        public IEnumerable<OnlineOrderReceiver> SelectAllOnlineOrderByOrderNo(string orderNo)
        {
            return GetRepository().SelectAllOnlineOrderByOrderNo(orderNo);
        }
    }
}
