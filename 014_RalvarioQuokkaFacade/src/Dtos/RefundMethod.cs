namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// How a refund is made: by menu items (the items and quantities are listed) or by an amount
    /// of the payments.
    /// </summary>
    public enum RefundMethod
    {
        RefundPaymentAmout = 0,
        /// <summary>
        /// A checkout that refunds nothing: counted as by payment amount.
        /// </summary>
        Default = 0,
        MenuRefund = 1
    }
}
