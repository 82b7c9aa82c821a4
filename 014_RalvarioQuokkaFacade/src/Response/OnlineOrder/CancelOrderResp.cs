/*
 * Reports an online order cancellation: the local and online order numbers, a completion flag and
 * a message.
 */
namespace Ralvario.Quokka.Facade.Response.OnlineOrder
{
    public class CancelOrderResp
    {
        public string? OrderNo { get; set; }
        
        public string? OnlineOrderId { get; set; }
        
        public bool IsCompleted { get; set; }
        
        public string? Message { get; set; }
    }
}
