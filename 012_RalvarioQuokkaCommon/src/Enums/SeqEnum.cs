namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Which of the store's two terminal settings a request is for: POS1 uses LinkEFTPOSType,
    /// POS2 uses LinkEFTPOSType2.
    /// </summary>
    public enum SeqEnum
    {
        POS1 = 1,
        POS2 = 2,
    }
}
