// Small stand-in for Ninject, written for this project: thrown when the kernel cannot build a requested type.
namespace Ninject
{
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }
}
