// Small stand-in for Ninject, written for this project: something that can build instances of a service type.
using Ninject.Parameters;

namespace Ninject.Syntax
{
    public interface IResolutionRoot
    {
        object Resolve(Type service, IEnumerable<IParameter> parameters);
    }
}
