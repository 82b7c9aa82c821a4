namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// QR code payment provider of the store; stored as an int in profile.QRCodePayType, where 0
    /// means none.
    /// </summary>
    public enum QRCodePayTypeEnum
    {
        None = 0,
    }
}
