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
        // The order's own rules name the unset kind so.
        None = 0,
        ItemDiscount = 1,
        DollarDiscount = 2,
        VoucherDiscount = 3,
        MemberDiscount = 4,
        // Kinds the bill and invoice printers name besides the five above.
        Percent = 5,
        NoSVCIncludeTax = 6,
        ITEMLIST = 7,
        ORDER = 8,
        REDEEM = 9
    }
}
