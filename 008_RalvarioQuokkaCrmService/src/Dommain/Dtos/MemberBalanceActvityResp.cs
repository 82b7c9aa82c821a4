namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    /// <summary>
    /// Balance reply for a member with card and gift balances.
    /// </summary>
    public class MemberBalanceActvityResp
    {
        private int CardBalance { get; set; }
        private int GiftBalance { get; set; }
    }
}
