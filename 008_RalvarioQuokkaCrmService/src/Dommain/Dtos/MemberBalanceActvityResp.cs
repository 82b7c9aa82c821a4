/*
 * Holds two balances, CardBalance and GiftBalance, as ints.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class MemberBalanceActvityResp
    {
        public int CardBalance { get; set; }
        public int GiftBalance { get; set; }
    }
}
