/*
 * Point redemption settings, each a nullable decimal, so callers must handle a missing value.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class RedeemRuleResp
    {
        public decimal? BasePoint { get; set; }
        public decimal? RedeemAmount { get; set; }
        public decimal? MinUsePoint { get; set; }
        public decimal? MaxUsePoint { get; set; }
        public decimal? PayAmountLimit { get; set; }
    }
}
