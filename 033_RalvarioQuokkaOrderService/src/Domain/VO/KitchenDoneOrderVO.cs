using System;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// An order whose screen rows are all finished, with its totals and last done time.
    /// </summary>
    public class KitchenDoneOrderVO
    {
        public string OrderNo { get; set; }

        public decimal Qty { get; set; }

        public decimal DoneQty { get; set; }

        public DateTime DoneAt { get; set; }

        /// <summary>
        /// Number of rows not yet finished; zero for every listed order.
        /// </summary>
        public int Unfinished { get; set; }
    }
}
