/*
 * Wraps a single 64-bit identifier as a result object.
 */
namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class BuzIdResult
    {
        public long BuzId { get; set; }
    }
}
