namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Pairing state a terminal pairing response reports in PairStatus: 1 paired, 2 unpaired.
    /// </summary>
    public enum MachinePairStatusEnum
    {
        Paired = 1,
        Unpaired = 2,
    }
}
