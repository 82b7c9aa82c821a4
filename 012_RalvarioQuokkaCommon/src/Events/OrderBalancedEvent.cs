/*
 * Bus event carrying an order number, a member id and two source-kind values, one of which records
 * what triggered it.
 */
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Common.Events
{
    public class OrderBalancedEvent : IEvent
    {
        public string? OrderNo { get; set; }

        public string? MemberId { get; set; }

        public SourceKindEnum SourceKind { get; set; }

        /// <summary>
        /// 触发来源
        /// </summary>
        public SourceKindEnum OpFrom { get; set; }

    }
}
