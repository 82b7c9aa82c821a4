/*
 * Serves a display client with order data bounded by today's business start time, which is
 * computed from the branch's begin and end hours in the cached profile via BusinessTimeRule. The
 * list and done-order queries use that start time as their default lower bound when the caller
 * passes no time. Status updates go to the order service first, and orders set to ReadyToCall are
 * then forwarded to the online order flow.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Dtos.Kds;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Facade.OnlineOrder;
using Ralvario.Quokka.Order.Service.Domain.Service;

namespace Ralvario.Quokka.Facade.Order
{
    /// <summary>
    /// Ads门面
    /// </summary>
    public class AdsFacade
    {
        /// <summary>
        /// Ninject fills these properties by property injection, so an instance created with new
        /// instead of through the kernel has every dependency null.
        /// </summary>
        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public IMachineService MachineService { get; set; }

        [Inject]
        public IKitchenScreenService KDSService { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Inject]
        public IOnlineOrderReceiverRepository OnlineOrderReceiverRepository { get; set; }

        [Inject]
        public OnlineOrderFacade OnlineOrderFacade { get; set; }

        public ADSProfileDTO GetProfile(string machineId)
        {
            // The only output is the opening time derived from the branch's begin and end hours,
            // and machineId does not affect it.
            var profile = ProfileService.GetProfileRootCache();
            var beginTime = profile.BranchInfo.BeginTime;
            var endTime = profile.BranchInfo.EndTime;
            var time = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            return new ADSProfileDTO
            {
                OpeningTime = time
            };
        }

        public IEnumerable<ADSOrdersDTO> ListOrdersAfterSpecialTime(DateTime? time)
        {
            // A null time falls back to today's order start time, computed the same way as in
            // GetProfile.
            if (!time.HasValue)
            {
                var profileRoot = ProfileService.GetProfileRootCache();
                var beginTime = profileRoot.BranchInfo.BeginTime;
                var endTime = profileRoot.BranchInfo.EndTime;
                time = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);
            }

            var dtos = new List<ADSOrdersDTO>();
            var items = OrderService.ListOrdersAfterSpecialTime(time.Value);
            foreach (var item in items)
            {
                // Only Ads-sourced orders whose Credit is false are skipped, while Ads orders with
                // Credit true and orders from any other source are returned.
                if (item.SourceKind == Common.SourceKindEnum.Ads && !item.Credit)
                {
                    // ADS上已完成预提交的订单不传给ADS
                    continue;
                }
                var dto = EntityUtils.Mapper<OrderHead, ADSOrdersDTO>(item);
                // PaymentStatus reduces Credit to Paid or Unpaid, while ActPaymentStatus passes
                // the order's own PaymentStatus through unchanged.
                dto.PaymentStatus = item.Credit ? (int)OrderPaymentStatusEnum.Paid : (int)OrderPaymentStatusEnum.Unpaid;
                dto.ActPaymentStatus = item.PaymentStatus;
                dtos.Add(dto);
            }

            return dtos;
        }

        public bool UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status)
        {
            // The local update runs first, and its result is what the method returns, whatever the
            // online step below does.
            var ret = OrderService.UpdateOrderNotifyStatus(orderNo, status);

            try
            {
                // 若设置为备货完成，且是云端来的订单，设置云端订单状态为备货完成
                if (status == OrderNotifyStatus.ReadyToCall)
                {
                    var onlineOrder = OnlineOrderReceiverRepository.SelectOnlineOrderByOrderNo(orderNo);
                    // A null result means the order has no online counterpart, so nothing is
                    // forwarded.
                    if (onlineOrder != null)
                    {
                        var req = new Ralvario.Quokka.Facade.Request.OnlineOrder.PreparedOrderReq();
                        req.OnlineOrderId = onlineOrder.OnlineOrderId;
                        req.OperatedBy = "ADS";
                        OnlineOrderFacade.Prepared(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the online notification are logged and swallowed here, so they never
                // change the returned result.
                LogHelper.Error("ADS通知云端订单备货完成失败", ex);
            }

            return ret;
        }

        public IEnumerable<KitchenDoneOrderVO> GetDoneOrders(DateTime? time)
        {
            var profileRoot = ProfileService.GetProfileRootCache();
            var beginTime = profileRoot.BranchInfo.BeginTime;
            var endTime = profileRoot.BranchInfo.EndTime;
            // Today's start time is always computed because it serves as the first argument even
            // when the caller supplies a time.
            var todayBeginTime = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            if (!time.HasValue)
            {
                time = todayBeginTime;
            }

            // When time was null, both time arguments are the same start time.
            return KDSService.GetKDSDoneOrders(todayBeginTime, time.Value, 0);
        }

    }
}
