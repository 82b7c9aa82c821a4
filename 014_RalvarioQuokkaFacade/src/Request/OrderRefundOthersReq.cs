namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Refund of an order's non-cash values: a voucher (by its ID), points with their money value,
    /// and an amount of stored value.
    /// </summary>
    public class OrderRefundOthersReq
    {
        public string VoucherID { get; set; }

        public decimal RefundPoints { get; set; }

        public decimal RefundPointsAmount { get; set; }

        public decimal RefundAmount { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }
    }
}
