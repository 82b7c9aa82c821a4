namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Zero, Unpaid, is the default for a new bill.
    /// </summary>
    public enum OrderPaymentStatusEnum
    {
        Unpaid = 0,
        Paid = 1,
        /// <summary>
        /// PartialPayment is 2, not in between Unpaid and Paid, so do not compare these values by
        /// order.
        /// </summary>
        PartialPayment = 2,
        /// <summary>
        /// Order searches only: a cancelled order (from the cancelled-sales records).
        /// </summary>
        Cancelled = 3,
        /// <summary>
        /// Order searches only: orders in any payment state.
        /// </summary>
        All = -1
    }
}
