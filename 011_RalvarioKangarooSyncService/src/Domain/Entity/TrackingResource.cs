/*
 * Models a monitored resource and the stack of tracking events recorded for it. EnqueueEvent drops
 * a null event, an event that repeats the type and status of the top of the stack, and an event
 * that CanAddEvent rejects. It pushes each remaining event and copies its time and result into
 * LastTrackingAt and LastTrackingResult. CanAddEvent and CanMonitor both read those two fields,
 * and IsSameResource compares the four identifying fields.
 */
using Ralvario.Infrastructure.Common.DDD;
using System;
using System.Collections.Generic;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    [TableName("trackingresource")]
    public class TrackingResource : AbstractBuzIdEntity
    {
        /// <summary>
        /// 目标资源名称
        /// </summary>
        public string ResourceName { get; set; }
        /// <summary>
        /// 资源类型：MySQLDB,BillAPI
        /// </summary>
        public TrackingResourceTypeEnum ResourceType { get; set; }
        /// <summary>
        /// 资源标签：数据库,账单API
        /// </summary>
        public string ResourceLabel { get; set; }
        /// <summary>
        /// 正在跟踪的IP
        /// </summary>
        public string IpAddress { get; set; }
        /// <summary>
        /// 是否自动创建，禁止用户删除
        /// </summary>
        public bool AutoCreate { get; set; }
        /// <summary>
        /// 是否已删除：只改Flag，不删物理记录
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// 最后跟踪结果
        /// </summary>
        public decimal LastTrackingResult { get; set; }
        /// <summary>
        /// 最后跟踪时间
        /// </summary>
        public DateTime? LastTrackingAt { get; set; }
        /// <summary>
        /// 记录创建时间
        /// </summary>
        public DateTime CreateAt { get; set; }

        /// <summary>
        /// 跟踪事件列表
        /// </summary>
        public Stack<TrackingEvent> Events { get; set; }

        /// <summary>
        /// 加入事件
        /// </summary>
        /// <param name="trackingEvent"></param>
        public void EnqueueEvent(TrackingEvent trackingEvent)
        {
            if (null == trackingEvent)
            {
                return;
            }
            // Events stays null until the first non-null event arrives, so other readers must
            // allow for null.
            if (null == Events)
            {
                Events = new Stack<TrackingEvent>();
            }
            // The event is marked new before the filters run, so an event that is then rejected
            // still carries that mark.
            trackingEvent.MarkNew();
            //判断最新这条记录是否和当前这条一致，如果出现相同状态，则不记录
            if (Events.Count > 0 && Events.Peek() is var lastEvent
                && lastEvent.EventType == trackingEvent.EventType
                && lastEvent.EventStatus == trackingEvent.EventStatus)
            {
                // When consecutive events share a type and status, only the first is kept, so
                // LastTrackingAt stays at that first event's time.
                return;
            }
            //判断是否满足记录的条件
            if (!CanAddEvent(trackingEvent))
            {
                return;
            }
            // The newest event sits on top, which is what the repeat check reads through Peek.
            Events.Push(trackingEvent);
            LastTrackingAt = trackingEvent.CreateAt;
            LastTrackingResult = trackingEvent.TrackingResult;
            // Only a clean entity is switched to dirty; any other state it already has is kept.
            if (this.IsClean())
            {
                this.MarkDirty();
            }
        }

        /// <summary>
        /// 是否是同一个资源
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsSameResource(TrackingResource other)
        {
            // All four fields must be equal; a null other throws NullReferenceException.
            if (ResourceName == other.ResourceName
                && ResourceType == other.ResourceType
                && ResourceLabel == other.ResourceLabel
                && IpAddress == other.IpAddress)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否可以监测
        /// </summary>
        /// <returns></returns>
        public bool CanMonitor()
        {
            //判断最后捕获记录的时间是否在10分钟之内
            switch (ResourceType)
            {
                case TrackingResourceTypeEnum.CLOSEDBILL_API:
                case TrackingResourceTypeEnum.QUERYDEVICESTATUS_API:
                    // Only the two API types are throttled; every other type, and a resource that
                    // has never been tracked, can be monitored at once.
                    if (LastTrackingAt != null)
                    {
                        DateTime lastTime = ((DateTime)LastTrackingAt).AddMinutes(10);
                        // With LastTrackingAt at 10:00, a check at 10:09 returns false, and a
                        // check at 10:10 or later returns true.
                        if (lastTime.CompareTo(DateTime.Now) > 0)
                        {
                            return false;
                        }
                    }
                    break;
            }
            return true;
        }

        public bool CanAddEvent(TrackingEvent trackingEvent)
        {
            //判断距离最后一次成功记录的时间是否在10分钟之内,只记录失败状态的事件
            if (LastTrackingAt != null)
            {
                DateTime lastTime = ((DateTime)LastTrackingAt).AddMinutes(10);
                // The window is inclusive: an event created exactly ten minutes after
                // LastTrackingAt is still inside it.
                if (lastTime.CompareTo(trackingEvent.CreateAt) >= 0)
                {
                    switch (trackingEvent.EventType)
                    {
                        case TrackingEventTypeEnum.BILL_SPACE_AVAILABLE:
                        case TrackingEventTypeEnum.LOGFILE_SPACE_AVAILABLE:
                        case TrackingEventTypeEnum.UPLOADBILL_TRAFFIC:
                        case TrackingEventTypeEnum.LOCALSERVER_AVAILABLE:
                            //成功记录，判断监测的值是否一致
                            if (trackingEvent.EventStatus == "Success"
                                && LastTrackingResult == trackingEvent.TrackingResult)
                            {
                                // Example: with a last result of 35.5 at 12:00, a Success with
                                // 35.5 at 12:05 is dropped. The same value at 12:11, a different
                                // value, or a status other than Success is stored.
                                return false;
                            }
                            return true;
                        default:
                            break;
                    }
                }
            }
            return true;
        }
    }
}
