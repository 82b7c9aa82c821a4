/*
 * Reacts to an order-balanced event by making sure the order's member is present in the member
 * memory cache. Handle queues the work with Task.Run and returns at once. SyncMemberData then runs
 * on a thread-pool thread and sets merchant and branch on RequestContext from QuokkaStaticConfig.
 * It then looks up the member's cache entry and asks KitchenScreenFacade to refresh only on a
 * miss. Any exception is logged there.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Events;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 订单结账完成事件处理器
    /// </summary>
    public class OrderBalancedEventHandler : IEventHandler<OrderBalancedEvent>
    {
        /// <summary>
        /// 会员服务
        /// </summary>
        [Inject]
        public Crm.Service.Application.IMemberService MemberService { get; set; }

        /// <summary>
        /// 内存缓存管理器
        /// </summary>
        [Inject]
        public IMemoryCacheManager MemoryCacheManager { get; set; }

        [Inject]
        public KitchenScreenFacade KitchenScreenFacade { get; set; }

        /// <summary>
        /// 处理订单结账完成事件
        /// </summary>
        /// <param name="event">订单结账完成事件</param>
        public void Handle(OrderBalancedEvent @event)
        {
            // A null event is dropped without queuing any work.
            if (@event == null) return;

            // 异步执行数据同步操作
            Task.Run(() =>
            {
                // The task is neither awaited nor stored, so Handle never waits for the sync and
                // never sees its outcome; failures are handled inside SyncMemberData.
                SyncMemberData(@event);
            });
        }

        private void SyncMemberData(OrderBalancedEvent @event)
        {
            try
            {
                // Orders without a member id need no cache work.
                if (string.IsNullOrWhiteSpace(@event.MemberId))
                    return;
                // Merchant and branch are set before the cache lookup and facade call so that
                // those calls run with the configured ids.
                Infrastructure.Common.Entities.RequestContext.MerchantId = QuokkaStaticConfig.MerchantId;
                Infrastructure.Common.Entities.RequestContext.BranchId = QuokkaStaticConfig.BranchId;
                // For MemberId "M100" the key is "Member_M100".
                string cacheKey = $"Member_{@event.MemberId}";
                var cachedMemberInfo = MemoryCacheManager.Get<Crm.Service.Dommain.Dtos.KDSMemberDisplayInfoDTO>(new CacheKey(cacheKey, 120, true));
                // Only a missing entry triggers a refresh; an entry already cached is left
                // unchanged.
                if (cachedMemberInfo == null)
                {
                    KitchenScreenFacade.refreshCacheMembers(new List<string> { @event.MemberId });
                }
            }
            catch (Exception ex)
            {
                // Catching here keeps an exception in the background task from going unobserved;
                // it is logged and the sync is abandoned.
                LogHelper.Error(ex);
            }
        }
    }
}
