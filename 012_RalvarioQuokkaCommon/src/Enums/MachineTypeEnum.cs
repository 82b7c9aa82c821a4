namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Product kind of a terminal; stored as an int in machineid.MachineType, where 0 is a POS pad,
    /// 1 a KDS pad and 2 an ADS (TV) pad.
    /// </summary>
    public enum MachineTypeEnum
    {
        Unknown = -1,
        POS = 0,
        KDS = 1,
        TV = 2,
        KIOSK = 3,
        TO = 4,
        WebappPixel8Pro = 5,
        /// <summary>
        /// The web admin portal, which binds no machine licence.
        /// </summary>
        AdminPortal = 6,
    }
}
