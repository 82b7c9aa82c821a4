namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Voucher amount and voucher discount of the orders.
    /// </summary>
    public class DailyReportVoucher
    {
        public decimal VoucherAmount { get; set; }
        public decimal VoucherDiscount { get; set; }
    }
}
