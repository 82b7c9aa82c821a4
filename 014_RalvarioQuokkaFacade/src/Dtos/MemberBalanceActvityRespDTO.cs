/*
 * Reports a member's card and gift balances as whole-number ints.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class MemberBalanceActvityRespDTO
    {
        public int CardBalance { get; set; }

        public int GiftBalance { get; set; }
    }
}
