namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// EFTPOS terminal family linked to the store; stored as an int in profile.LinkEFTPOSType, where
    /// 0 means none. Names that share a value are one family under the names different screens
    /// use.
    /// </summary>
    public enum EFTPOSTypeEnum
    {
        None = 0,
        Tyro = 1,
        TYRO = 1,
        // What the Tyro callbacks are marked with.
        Cloud = 1,
        Yinlian = 2,
        Omise = 3,
        Linkly = 4,
        LINKLY = 4,
        LinklyCloud = 4,
        Mx51 = 4,
        MX51 = 4,
        PyroV4 = 5,
        EFTSimulator = 6,
        IngenicoRbaMPE = 7,
        Eftpos_Int = 8,
        EFTPOSInternal = 8,
        Verifone = 9,
        IngenicoIWL = 10,
        Eftpos_Simulator = 11,
        Pax = 12,
        PAX = 12,
        Kore = 13,
        // Terminal families the payment facades (014 Payment) branch on.
        Windcave = 14,
        WINDCAVE = 14,
        LinklyTCPIP = 15,
        MX51_TCPIP = 15,
        LinklyDesk = 15,
        LinklyCloudUAT = 15,
        WestpacQuickWire = 16,
        Westpac = 16,
        FiservEPX = 17,
        WorldlinePaySDK = 18,
        Worldline = 18,
        FiservCloudPOS = 19,
        Fiserv = 19,
        CashInDrawer = 20,
        SmartPayClassic = 21,
        AdyenTerminalApi = 22,
        TyroTTP = 23,
        DoYo = 24,
        TETRA = 25,
        TETRA_MTPOS = 26,
        KMC = 27,
        KMC_MTPOS = 28,
        STORECLOUD = 29,
        STORECLOUD_MTPOS = 30,
        STORECLOUD_1_CUSTOMER = 31,
        STORECLOUD_2_CUSTOMER = 32,
        STORECLOUD_3_CUSTOMER = 33,
        STORECLOUD_4_CUSTOMER = 34,
        // Terminal families the order refund and payment screens (014 Order) branch on.
        P17 = 35,
        P13 = 36,
        D200_NEW = 37,
        D200_OLD = 38,
        Elavon = 39,
        StoneP13n2Elavon = 40,
        StoneP13n2Smartpay = 41,
        SmartPay = 42,
        Smartpay = 42,
        Kounta = 43,
        // Terminal families the store data screen (014 Data) names.
        OldSPI = 44,
        SPI = 45,
        Spi = 45,
        Stripe = 46,
        RalvarioPay = 47,
        // Terminal families named once: the refund rule (WindcaveV2) and the
        // pairing request (UST, SMARTRO).
        WindcaveV2 = 48,
        UST = 49,
        SMARTRO = 50,
    }
}
