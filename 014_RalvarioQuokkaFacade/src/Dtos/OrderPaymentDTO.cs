using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// The payments of an order, and whether a card refund through the terminal is still allowed.
    /// </summary>
    public class OrderPaymentDTO
    {
        public string OrderNo { get; set; }

        public bool AllowEFTPOSRefund { get; set; }

        public IList<OrderPaymentItemDTO> Payments { get; set; }
    }
}
