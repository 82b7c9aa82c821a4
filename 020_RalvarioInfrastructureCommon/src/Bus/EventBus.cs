/*
 * Keeps one handler list per event type, shared by all callers through Instance. Subscribe and
 * Publish take the same lock. Publish works on a snapshot of the list and calls the handlers
 * outside the lock.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Common.Bus
{
    /// <summary>
    /// In-process event bus: Publish hands an event to every handler subscribed to its type, in
    /// the order they subscribed, on the caller's thread.
    /// </summary>
    public sealed class EventBus
    {
        public static EventBus Instance { get; } = new EventBus();

        private readonly Dictionary<Type, List<object>> handlers = new Dictionary<Type, List<object>>();

        public void Subscribe<TEvent>(IEventHandler<TEvent> handler) where TEvent : IEvent
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(typeof(TEvent), out var list))
                {
                    handlers[typeof(TEvent)] = list = new List<object>();
                }
                // Contains uses Equals, so a handler subscribed twice is stored once and runs once
                // per event.
                if (!list.Contains(handler))
                {
                    list.Add(handler);
                }
            }
        }

        public void Publish<TEvent>(TEvent evt) where TEvent : IEvent
        {
            List<object> list;
            lock (handlers)
            {
                // The key is the generic TEvent, not the event's runtime type, so an event passed
                // as its base type reaches only that base type's handlers.
                if (!handlers.TryGetValue(typeof(TEvent), out list))
                {
                    return;
                }
                // The copy lets a handler subscribe during Publish without changing the list being
                // enumerated. A handler that throws stops the later handlers, and the exception
                // reaches the publisher.
                list = new List<object>(list);
            }
            foreach (IEventHandler<TEvent> handler in list)
            {
                handler.Handle(evt);
            }
        }
    }
}
