using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 追踪事件仓储
    /// </summary>
    public interface ITrackingEventRepository : IBaseRepository<TrackingEvent>
    {
        /// <summary>
        /// 清除追数据
        /// </summary>
        /// <param name="endTime"></param>
        void ClearTrackingData(DateTime endTime);
    }
}
