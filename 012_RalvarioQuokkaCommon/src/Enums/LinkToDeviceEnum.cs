namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Device or channel a payment method is taken through; stored as an int in
    /// payment.LinkToDevice, where 0 means none.
    /// </summary>
    public enum LinkToDeviceEnum
    {
        none = 0,
        EFTPOS = 1,
        Giftcard = 2,
        WeChat = 3,
        Alipayer = 4,
        ShopBack = 5,
        QRPOS = 6,
        Pax = 7,
        Linkly = 8,
        EFTPOSSubSidy = 9,
    }
}
