namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// Where an order or an operation on it comes from; stored as an int in OrderH.SourceKind and
    /// compared with the online order's SourceType. 1 = in store (POS), 2 = online.
    /// </summary>
    public enum SourceKindEnum
    {
        None = 0,
        Pos = 1,
        Online = 2,
        Local = 3,
        App = 4,
        QrCode = 5,
        Uber = 6,
        Easi = 7,
        Deliverect = 8,
        VivaCashier = 9,
        Panda = 10,
        MenuLog = 11,
        Osk = 12,
        AppOrder = 13,
        WeChatOrdr = 14,
        ZomatoOrdr = 15,
        OfflineRetail = 16,
        RalvarioTO = 17,
        Ads = 18,
        InRestaurant = 19,
        TakeOut = 20,
        ScanCodeOrder = 21,
        MOBILE = 22,
        CHANNEL = 23,
        // Upper-case spellings used by some callers.
        POS = Pos,
        ONLINE = Online,
    }
}
