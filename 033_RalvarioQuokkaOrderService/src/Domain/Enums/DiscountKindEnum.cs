namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Discount kinds; the values are fixed integer codes.
    /// </summary>
    public enum DiscountKindEnum
    {
        /// <summary>
        /// Zero is the default for an unset field.
        /// </summary>
        AllDiscount = 0,
        ItemDiscount = 1,
        DollarDiscount = 2,
        VoucherDiscount = 3,
        MemberDiscount = 4
    }
}
