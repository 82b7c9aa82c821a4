// Small stand-in for Ninject, written for this project: a value handed to a constructor parameter of the given name.
namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }

        object GetValue(Type targetType);
    }
}
