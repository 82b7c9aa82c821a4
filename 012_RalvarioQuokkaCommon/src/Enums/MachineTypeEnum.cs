namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Product kind of a terminal; stored as an int in machineid.MachineType, where 0 is a POS pad,
    /// 1 a KDS pad and 2 an ADS (TV) pad. Names that share a value are one kind under the names
    /// different screens use.
    /// </summary>
    public enum MachineTypeEnum
    {
        Unknown = -1,
        UnKnown = -1,
        POS = 0,
        Own = 0,
        KDS = 1,
        KITCHEN = 1,
        TV = 2,
        KIOSK = 3,
        Kiosk = 3,
        SelfOrdering = 3,
        DigitalMenu = 3,
        TO = 4,
        tablet = 4,
        WebappPixel8Pro = 5,
        /// <summary>
        /// The web admin portal, which binds no machine licence.
        /// </summary>
        AdminPortal = 6,
        /// <summary>
        /// A handheld POS: the customer signs on it, not at the counter.
        /// </summary>
        MPOS = 7,
        Mobile = 7,
        EFT = 8,
        CashDrawerAndBillPrinter = 9,
        Controller = 10,
        Compact = 11,
    }
}
