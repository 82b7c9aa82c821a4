// Small stand-in for Ninject, written for this project: the Bind<T>() step that leads to To<TImplementation>().
using Ninject.Syntax;

namespace Ninject
{
    internal sealed class BindingBuilder<T> : IBindingToSyntax<T>
    {
        private readonly Binding binding;

        public BindingBuilder(Binding binding)
        {
            this.binding = binding;
        }

        public IBindingInSyntax To<TImplementation>() where TImplementation : T
        {
            binding.Implementation = typeof(TImplementation);
            return binding;
        }
    }
}
