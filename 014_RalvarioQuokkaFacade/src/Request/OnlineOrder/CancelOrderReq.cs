/*
 * Cancels an online order by its required ID and operator, with an optional free-text reason.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request.OnlineOrder
{
    public class CancelOrderReq
    {
        [Required]
        public string OnlineOrderId { set; get; }
        [Required]
        public string OperatedBy { set; get; }

        public string Reason { set; get; }
    }
}
