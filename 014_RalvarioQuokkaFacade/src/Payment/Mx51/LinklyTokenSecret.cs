/*
 * Wraps a single secret string in an object of its own.
 */
namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyTokenSecret
    {
        public string Secret { get; set; }
    }
}
