/*
 * Current flow state; Pairing is the zero default.
 */
namespace Ralvario.Quokka.Common.Enums
{
    public enum SpiFlow
    {
        Pairing,
        Transaction,
        Idle

    }
}
