namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// EFTPOS terminal family linked to the store; stored as an int in profile.LinkEFTPOSType, where
    /// 0 means none.
    /// </summary>
    public enum EFTPOSTypeEnum
    {
        None = 0,
        Tyro = 1,
        Yinlian = 2,
        Omise = 3,
        Linkly = 4,
        PyroV4 = 5,
        EFTSimulator = 6,
        IngenicoRbaMPE = 7,
        Eftpos_Int = 8,
        Verifone = 9,
        IngenicoIWL = 10,
        Eftpos_Simulator = 11,
        Pax = 12,
        Kore = 13,
    }
}
