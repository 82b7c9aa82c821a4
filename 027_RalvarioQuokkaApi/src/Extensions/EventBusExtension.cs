/*
 * Startup extension that resolves two handlers from the Ninject kernel and subscribes them to the
 * process-wide EventBus singleton: one for cache-related data changes and one for order-balanced
 * events. It then returns the builder so the call can be chained in pipeline setup.
 */
using Microsoft.AspNetCore.Builder;
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Events;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Extensions
{
    /// <summary>
    /// EventBus配置
    /// </summary>
    public static class EventBusExtension
    {
        /// <summary>
        /// 配置事件
        /// </summary>
        /// <param name="applicationBuilder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UseEventBus(this IApplicationBuilder applicationBuilder)
        {
            //清理缓存
            var cacheHandler = StaticUtility.Kernel.Get<CleanCacheHandler>();
            // The single instance resolved above receives every CacheRelateDataChangedEvent
            // published afterwards.
            EventBus.Instance.Subscribe<CacheRelateDataChangedEvent>(cacheHandler);

            //订单余额,积分购物车
            var orderBalancedHandler = StaticUtility.Kernel.Get<OrderBalancedEventHandler>();
            EventBus.Instance.Subscribe<OrderBalancedEvent>(orderBalancedHandler);

            return applicationBuilder;
        }
    }
}
