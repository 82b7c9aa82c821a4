namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Point redemption limits of the member's merchant; each value is nullable, and null means no value was given.
    /// </summary>
    public class RedeemRuleDTO
    {
        public decimal? BasePoint { get; set; }

        public decimal? RedeemAmount { get; set; }

        public decimal? MinUsePoint { get; set; }

        public decimal? MaxUsePoint { get; set; }

        public decimal? PayAmountLimit { get; set; }
    }
}
