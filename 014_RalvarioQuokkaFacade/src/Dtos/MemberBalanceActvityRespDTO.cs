namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Both balances are declared private.
    /// </summary>
    public class MemberBalanceActvityRespDTO
    {
        private int CardBalance { get; set; }

        private int GiftBalance { get; set; }
    }
}
