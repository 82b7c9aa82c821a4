using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using System;

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 系统资源监控
    /// </summary>
    public interface IResourceMonitorService
    {
        /// <summary>
        /// 系统资源监控
        /// </summary>
        void Monitor();

        /// <summary>
        /// 清除追踪数据
        /// </summary>
        /// <param name="endTime"></param>
        void ClearTrackingData(DateTime endTime);
    }
}
