namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Device or channel a payment method is taken through; stored as an int in
    /// payment.LinkToDevice, where 0 means none. Names that share a value are one link under the
    /// names different screens use: 1 is the first card terminal, whose channel payments the Tyro
    /// reconciliation reads (LinkToDevice in (1)), 8 the second; 3 and 4 are the RoyalPay wallets
    /// (LinkToDevice in (3, 4)), and the QR channel names share them, so a method linked to a wallet
    /// starts its QR payment, is repaired and is refunded through RoyalPay.
    /// </summary>
    public enum LinkToDeviceEnum
    {
        none = 0,
        NONE = 0,
        DoNotLink = 0,
        Unknow = 0,
        不联动 = 0,
        EFTPOS = 1,
        Eftpos = 1,
        SmallPayment = 1,
        Linkly = 1,
        LINKLY = 1,
        Terminal = 1,
        Giftcard = 2,
        WeChat = 3,
        WechatPay = 3,
        WECHAT = 3,
        WECHATPAY = 3,
        Wechat1 = 3,
        QRPOS = 3,
        STORECLOUD = 3,
        Alipayer = 4,
        Alipay = 4,
        Pax = 4,
        KMC = 4,
        ShopBack = 5,
        Shopback = 5,
        SHOPBACK = 5,
        EFTPOSSubSidy = 8,
        SecondPayment = 8,
        EFTPOS2 = 8,
        KMC_RETRY = 8,
        Wechat2 = 9,
        付款将自动关闭 = 10,
    }
}
