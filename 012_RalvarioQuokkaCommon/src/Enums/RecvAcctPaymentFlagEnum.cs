namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Kind of a payment row (RecvAcct.PaymentFlag, stored as an int). Takings and the daily
    /// report count 0 as payments, net change (1) and refunds (2) out of the counts, and sum 3 as
    /// deposits taken.
    /// </summary>
    public enum RecvAcctPaymentFlagEnum
    {
        News = 0,
        Change = 1,
        Refund = 2,
        PledgeCharged = 3,
        PledgeUsed = 4
    }
}
