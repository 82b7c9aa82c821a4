namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A voucher discount applied to an order. DiscountFlag 0 marks a use and 1 a refund.
    /// </summary>
    public class OrderPanelDiscountDTO
    {
        public int DiscountFlag { get; set; }

        public string DiscountType { get; set; }

        public string VoucherID { get; set; }

        public string VoucherDesc { get; set; }
    }
}
