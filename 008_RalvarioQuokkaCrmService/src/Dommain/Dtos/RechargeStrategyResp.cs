/*
 * Merchant recharge option that pairs a RechargeAmount with a GiftAmount, both ints.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class RechargeStrategyResp
    {
        public long StrategyId { get; set; }
        public string MerchantId { get; set; }
        public int RechargeAmount { get; set; }
        public int GiftAmount { get; set; }
    }
}
