namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// QR code payment provider of the store; stored as an int in profile.QRCodePayType, where 0
    /// means none.
    /// </summary>
    public enum QRCodePayTypeEnum
    {
        None = 0,
        // The numbers follow the providers' SysParamTypeEnum values there (2, set on upgraded
        // profiles, is RoyalPay).
        PayLinx = 20,
        OmiPay = 21,
        Huepay = 29,
    }
}
