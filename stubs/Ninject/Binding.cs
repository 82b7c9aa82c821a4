// Small stand-in for Ninject, written for this project: one service-to-implementation binding and its singleton slot.
using Ninject.Syntax;

namespace Ninject
{
    internal sealed class Binding : IBindingInSyntax
    {
        public Binding(Type implementation)
        {
            Implementation = implementation;
        }

        public Type Implementation { get; set; }

        public bool Singleton { get; private set; }

        // Set as soon as the singleton is constructed (so property cycles on the building thread see it).
        public object Instance { get; set; }

        // Set once the singleton is fully built; other threads read only this without the lock.
        public volatile object Ready;

        public IBindingInSyntax InSingletonScope()
        {
            Singleton = true;
            return this;
        }
    }
}
