/*
 * Wraps a plain Action<TEvent> as an IEventHandler<TEvent>, so a lambda or method can stand in for
 * a handler object. Handle just invokes the stored delegate, and a null action throws there.
 * Equality and hashing follow the wrapped delegate, so two wrappers of the same method and target
 * compare equal.
 */
using System;

namespace Ralvario.Infrastructure.Common.Bus
{
    public sealed class ActionDelegatedEventHandler<TEvent> 
        : IEventHandler<TEvent> where TEvent : IEvent
    {
        private readonly Action<TEvent> action;

        public ActionDelegatedEventHandler(Action<TEvent> action)
        {
            this.action = action;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            if ((obj == null))
                return false;

            ActionDelegatedEventHandler<TEvent> handler = obj as ActionDelegatedEventHandler<TEvent>;

            if (handler == null)
                return false;

            return object.Equals(action, handler.action);
        }

        public override int GetHashCode()
        {
            return action?.GetHashCode() ?? 0;
        }

        public void Handle(TEvent message)
        {
            this.action(message);
        }
    }
}
