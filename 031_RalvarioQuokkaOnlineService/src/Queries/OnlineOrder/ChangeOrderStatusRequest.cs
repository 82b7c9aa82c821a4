/*
 * Posted whole as the JSON body by OnlineOrderService.ChangeOrderStatus, which also puts orderId
 * into the request URL path.
 */
namespace Ralvario.Quokka.Online.Service.Queries.OnlineOrder
{
    public class ChangeOrderStatusRequest
    {
        public string orderId { get; set; }
        public string invoiceNo { get; set; }
        public int actionType { get; set; }
        public string operateBy { get; set; }
        public string msg { get; set; }
    }
}
