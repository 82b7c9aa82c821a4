namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// How a QR channel takes payment; stored as an int in the ShopbackMode profile parameter.
    /// QR shows a code for the customer to scan, SCAN reads the customer's own code.
    /// </summary>
    public enum QRCodePayModeEnum
    {
        Sandbox = 0,
        QR = 1,
        SCAN = 2,
    }
}
