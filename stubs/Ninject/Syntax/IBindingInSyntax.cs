// Small stand-in for Ninject, written for this project: sets the lifetime of a binding (transient unless told otherwise).
namespace Ninject.Syntax
{
    public interface IBindingInSyntax
    {
        IBindingInSyntax InSingletonScope();
    }
}
