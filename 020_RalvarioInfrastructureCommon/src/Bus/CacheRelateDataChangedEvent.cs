/*
 * Bus event naming a cache key whose data changed, plus its cache time.
 */
namespace Ralvario.Infrastructure.Common.Bus
{
    public class CacheRelateDataChangedEvent : IEvent
    {
        public string CacheKey { get; set; }

        public int CacheTime { get; set; }
    }
}
