// Small stand-in for Ninject, written for this project: marks a property the kernel fills after construction.
namespace Ninject
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InjectAttribute : Attribute
    {
    }
}
