namespace Ralvario.Quokka.Hardware.Commands.Base
{
    /// <summary>
    /// The font last selected while command bytes are built; CommandItem reads it to size and
    /// restore the font around currency symbols printed as images.
    /// </summary>
    public enum EscFont
    {
        FontA,
        FontB,
        FontC,
        FontG,
        RedFontA,
        RedFontB,
        RedFontC
    }
}
