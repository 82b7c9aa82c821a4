/*
 * Defines a handler whose PlaceOrder method takes a place-order request and returns a
 * ResponseMessage reference.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Request.OnlineOrder;

namespace Ralvario.Quokka.Handler.Extention
{
    public class OnlineOrderHandler
    {
        public ResponseMessage PlaceOrder(PlaceOrderReq placeOrder)
        {
            return null;
        }
    }
}
