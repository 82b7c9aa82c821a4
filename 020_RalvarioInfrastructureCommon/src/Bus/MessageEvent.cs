/*
 * Bus event carrying free-form message text tagged by a type string.
 */
namespace Ralvario.Infrastructure.Common.Bus
{
    public class MessageEvent : IEvent
    {
        public string MessageType { get; set; }
        public string Message { get; set; }
    }
}
