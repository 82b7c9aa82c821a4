namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One order line refunded by a menu refund, with the quantity refunded.
    /// </summary>
    public class RefundItem
    {
        public int IDNo { get; set; }

        public decimal RefundQty { get; set; }
    }
}
