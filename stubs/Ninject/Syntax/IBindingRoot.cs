// Small stand-in for Ninject, written for this project: the place bindings are declared.
namespace Ninject.Syntax
{
    public interface IBindingRoot
    {
        IBindingToSyntax<T> Bind<T>();
    }
}
