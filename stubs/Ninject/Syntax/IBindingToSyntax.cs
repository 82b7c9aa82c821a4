// Small stand-in for Ninject, written for this project: names the implementation of a binding.
namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax To<TImplementation>() where TImplementation : T;
    }
}
