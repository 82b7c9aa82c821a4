using System;

namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// With Flags, a zero member cannot be tested with HasFlag, because HasFlag(0) is true for
    /// every value.
    /// </summary>
    [Flags]
    public enum BillKindEnum
    {
        /// <summary>
        /// Zero, so it is also the value when no other kind is set.
        /// </summary>
        TableService = 0,
        QuickSale = 1,
        PhoneOrder = 2,
        // Kinds the order screens name besides the three above.
        Bill_Bar = 4,
        NoProcess = 8,
        Standard = 16,
        TakeOut = 32
    }
}
