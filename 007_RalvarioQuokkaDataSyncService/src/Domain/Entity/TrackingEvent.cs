/*
 * Maps to the trackingevent table as one observation of a resource, linked through ResourceBuzId
 * as the parent id. TrackingResource.EnqueueEvent reads its type, status, result and time to
 * decide whether to keep it.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.DataSync.Service.Domain.Entity
{
    [TableName("trackingevent")]
    public class TrackingEvent : AbstractBuzIdEntity
    {
        [ParentIdField]
        public long ResourceBuzId { get; set; }

        public TrackingEventTypeEnum EventType { get; set; }

        public decimal TrackingResult { get; set; }

        public string EventStatus { get; set; }

        public DateTime CreateAt { get; set; }

    }
}
