/*
 * Carries a delivery action on an online order, identified by its required ID and operator.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request.OnlineOrder
{
    public class DeliveryOrderReq
    {
        [Required]
        public string OnlineOrderId { set; get; }
        [Required]
        public string OperatedBy { set; get; }
    }
}
