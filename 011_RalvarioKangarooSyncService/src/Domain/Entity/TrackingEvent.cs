using Ralvario.Infrastructure.Common.DDD;
using System;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    /// <summary>
    /// 跟踪资源事件，只会有新增、完成、失败的状态
    /// </summary>
    [TableName("trackingevent")]
    public class TrackingEvent : AbstractBuzIdEntity
    {
        /// <summary>
        /// 资源Id
        /// </summary>
        [ParentIdField]
        public long ResourceBuzId { get; set; }
        /// <summary>
        /// 事件类型
        /// </summary>
        public TrackingEventTypeEnum EventType { get; set; }
        /// <summary>
        /// 追踪结果
        /// </summary>
        public decimal TrackingResult { get; set; }
        /// <summary>
        /// 事件状态：Success
        /// </summary>
        public string EventStatus { get; set; }
        /// <summary>
        /// 记录创建时间
        /// </summary>
        public DateTime CreateAt { get; set; }
    }
}
