/*
 * Bit flags for performance areas; combine values with bitwise OR, and None (zero) means no area.
 */
using System;

namespace Ralvario.Quokka.Common.Diagnostics
{
    [Flags]
    public enum PerfCategory
    {
        None = 0,
        Order = 1 << 0,
        Checkout = 1 << 1,
        Menu = 1 << 2,
        Print = 1 << 3,
        Booking = 1 << 4,
        OnlineOrder = 1 << 5,
        Api = 1 << 6,
    }
}
