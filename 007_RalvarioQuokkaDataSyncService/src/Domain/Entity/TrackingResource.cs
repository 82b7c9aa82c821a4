/*
 * Represents a monitored resource in the trackingresource table, holding its latest tracking time
 * and result and a stack of new events. EnqueueEvent drops null events, repeats of the top event's
 * type and status, and events that CanAddEvent rejects. It pushes the rest, copies each one's time
 * and result onto the resource, and marks the resource dirty if it was clean. CanMonitor limits
 * BIGQUERY and SQLSERVER resources to one check per ten minutes.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service.Domain.Entity
{
    [TableName("trackingresource")]
    public class TrackingResource : AbstractBuzIdEntity
    {
        public string ResourceName { get; set; }

        public TrackingResourceTypeEnum ResourceType { get; set; }

        public string ResourceLabel { get; set; }

        public string IpAddress { get; set; }

        public bool AutoCreate { get; set; }

        public bool IsDeleted { get; set; }

        public decimal LastTrackingResult { get; set; }

        public DateTime? LastTrackingAt { get; set; }

        public DateTime CreateAt { get; set; }


        public Stack<TrackingEvent> Events { get; set; }

        public void EnqueueEvent(TrackingEvent trackingEvent)
        {
            if (trackingEvent == null)
            {
                return;
            }
            if (Events == null)
            {
                Events = new Stack<TrackingEvent>();
            }
            trackingEvent.MarkNew();
            // Only the most recently pushed event is compared here, so a match with an older event
            // further down the stack is still accepted.
            if (Events.Count > 0 && Events.Peek() is var lastEvent)
            {
                if (lastEvent.EventType == trackingEvent.EventType && lastEvent.EventStatus == trackingEvent.EventStatus)
                {
                    return;
                }
            }
            if (!CanAddEvent(trackingEvent))
            {
                return;
            }
            Events.Push(trackingEvent);
            // CanAddEvent reads these two values, so they are updated only after that check has
            // passed.
            LastTrackingAt = trackingEvent.CreateAt;
            LastTrackingResult = trackingEvent.TrackingResult;
            if (IsClean())
            {
                MarkDirty();
            }
        }

        public bool IsSameResource(TrackingResource other)
        {
            if (ResourceName == other.ResourceName && ResourceType == other.ResourceType
                && ResourceLabel == other.ResourceLabel && IpAddress == other.IpAddress)
            {
                return true;
            }
            return false;
        }

        public bool CanMonitor()
        {
            switch (ResourceType)
            {
                case TrackingResourceTypeEnum.BIGQUERY: 
                case TrackingResourceTypeEnum.SQLSERVER:
                    // Compared against local DateTime.Now. For example, a check at 10:00 blocks
                    // monitoring until 10:10, when the comparison is no longer positive.
                    if (LastTrackingAt.HasValue && LastTrackingAt.Value.AddMinutes(10).CompareTo(DateTime.Now) > 0)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        public bool CanAddEvent(TrackingEvent trackingEvent)
        {
            if (LastTrackingAt == null
                || LastTrackingAt.Value.AddMinutes(10).CompareTo(trackingEvent.CreateAt) < 0)
            {
                return true;
            }
            switch (trackingEvent.EventType)
            {
                case TrackingEventTypeEnum.HEALTHCONNECTION:
                case TrackingEventTypeEnum.BIGQUERY:
                case TrackingEventTypeEnum.SQLQRCODE:
                case TrackingEventTypeEnum.LOCALSERVER_AVAILABLE:
                    // Inside the window, a Success event of these types that repeats the last
                    // result is dropped. A non-Success status or a changed result still passes.
                    if (trackingEvent.EventStatus == "Success" && LastTrackingResult == trackingEvent.TrackingResult)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }
    }
}
