/*
 * Reacts to a CacheRelateDataChangedEvent by removing the matching entry from the memory cache,
 * then the general cache, blocking on each. Both managers are Ninject property-injected and must
 * be set before Handle runs.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Infrastructure.Common.Caching
{
    public class CleanCacheHandler :
           IEventHandler<CacheRelateDataChangedEvent>
    {
        [Inject]
        public IMemoryCacheManager StaticCacheManager
        {
            get; set;
        }

        [Inject]
        public IGeneralCacheManager GeneralCacheManager
        {
            get; set;
        }

        public void Handle(CacheRelateDataChangedEvent evt)
        {
            // Built with the default merchant prefix, so it targets the current RequestContext
            // merchant and branch.
            CacheKey cacheKey = new CacheKey(evt.CacheKey, evt.CacheTime);

            // A faulted removal surfaces here as AggregateException and the second removal is
            // skipped.
            this.StaticCacheManager.RemoveAsync(cacheKey).Wait();

            this.GeneralCacheManager.RemoveAsync(cacheKey).Wait();
        }
    }
}
