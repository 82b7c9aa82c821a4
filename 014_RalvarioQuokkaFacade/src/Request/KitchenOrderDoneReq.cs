/*
 * Kitchen requests to mark order lines done or to reprint them. Each names a required order number
 * and lists lines by IDNo. Done lines carry a done quantity, while reprint lines carry a BuzId and
 * the reprint request also requires a machine ID.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class KitchenOrderDoneReprintReq
    {
        [Required]
        public string OrderNo { get; set; }
        [Required]
        public string MachineID { get; set; }
        public List<KitchenOrderItemDoneReprintReq> Items { get; set; }
    }
    public class KitchenOrderDoneReq
    {
        [Required]
        public string OrderNo { get; set; }
        public List<KitchenOrderItemDoneReq> Items { get; set; }
    }
    public class KitchenOrderItemDoneReprintReq
    {
        public long BuzId { get; set; }
        public int IDNo { get; set; }
    }
    public class KitchenOrderItemDoneReq
    {
        public int IDNo { get; set; }
        public decimal DoneQty { get; set; }
    }
}
