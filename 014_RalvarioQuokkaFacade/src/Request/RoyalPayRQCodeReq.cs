/*
 * Carries the order number for a RoyalPayRQCode request.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class RoyalPayRQCodeReq
    {
        public string OrderNo { get; set; }
    }
}
