/*
 * Exchange rule held in MemberInformationResp.ExchangeRules, giving a target code and name, a
 * decimal RedeemPoint and an int ExchangeNumberCount.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ExchangeRuleResp
    {
        private string ExchangeTargetType { get; set; }
        public string ExchangeTargetCode { get; set; }
        public string ExchangeTargetName { get; set; }
        public decimal RedeemPoint { get; set; }
        public int ExchangeNumberCount { get; set; }
    }
}
