// Small stand-in for Ninject, written for this project: the typed Get over any resolution root.
using Ninject.Parameters;
using Ninject.Syntax;

namespace Ninject
{
    public static class ResolutionExtensions
    {
        public static T Get<T>(this IResolutionRoot root, params IParameter[] parameters)
        {
            return (T)root.Resolve(typeof(T), parameters);
        }
    }
}
