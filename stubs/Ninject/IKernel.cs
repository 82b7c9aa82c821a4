// Small stand-in for Ninject, written for this project: a kernel both takes bindings and resolves them.
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel : IBindingRoot, IResolutionRoot
    {
    }
}
