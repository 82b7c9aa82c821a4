/*
 * Contract for a bus subscriber that handles one event type.
 */
namespace Ralvario.Infrastructure.Common.Bus
{
    public interface IEventHandler<TEvent>
      where TEvent : IEvent
    {
        void Handle(TEvent evt);
    }
}
