/*
 * Pairs a merchant's strategy id with whole-number recharge and gift amounts.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class RechargeStrategyDTO
    {
        public long StrategyId { get; set; }

        public string MerchantId { get; set; }

        public int RechargeAmount { get; set; }

        public int GiftAmount { get; set; }
    }
}
