namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Kind of a payment row (RecvAcct.PaymentFlag, stored as an int). Takings and the daily
    /// report count 0 as payments, net change (1) and refunds (2) out of the counts, and sum 3 as
    /// deposits taken. A terminal's refund receipt (COMPLETED) is a refund.
    /// </summary>
    public enum RecvAcctPaymentFlagEnum
    {
        News = 0,
        Sale = 0,
        Change = 1,
        Adjust = 1,
        Refund = 2,
        Refunded = 2,
        COMPLETED = 2,
        PledgeCharged = 3,
        Pledge = 3,
        PledgeUsed = 4,
        SwipePledge = 4,
        NoSettlement = 5
    }
}
