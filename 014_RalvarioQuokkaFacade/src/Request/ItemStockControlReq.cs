/*
 * Turns stock control on or off for a required item code and sets a stock quantity that may be
 * fractional.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class ItemStockControlReq
    {
        [Required]
        public string ItemCode { get; set; }

        public bool StockControl { get; set; }

        public decimal StockQty { get; set; }
    }
}
