/*
 * Asks for lines of a required order number to be redone, each line giving its IDNo and a redo
 * quantity that may be fractional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class KitchenOrderRedoReq
    {
        [Required]
        public string OrderNo { get; set; }
        public List<KitchenOrderItemRedoReq> Items { get; set; }
    }

    public class KitchenOrderItemRedoReq
    {
        public int IDNo { get; set; }
        public decimal RedoQty { get; set; }
    }
}
