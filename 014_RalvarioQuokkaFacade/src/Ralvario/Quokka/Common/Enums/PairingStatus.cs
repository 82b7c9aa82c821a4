/*
 * Pairing connection states; PairedConnected is the zero default.
 */
namespace Ralvario.Quokka.Common.Enums
{
    public enum PairingStatus
    {
        PairedConnected,
        PairedConnecting,
        Unpaired,
        PairedError
    }
}
