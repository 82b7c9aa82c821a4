namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// EFTPOS terminal family linked to the store; stored as an int in profile.LinkEFTPOSType, where
    /// 0 means none.
    /// </summary>
    public enum EFTPOSTypeEnum
    {
        None = 0,
    }
}
