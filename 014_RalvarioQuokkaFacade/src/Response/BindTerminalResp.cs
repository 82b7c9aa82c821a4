/*
 * Reports whether binding a terminal succeeded, along with a message, a user name, a token and a
 * loyalty switch.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class BindTerminalResp
    {
        public bool BindResult { get; set; }

        public string? BindMsg { get; set; }

        public string? UserName { get; set; }

        public string? Token { get; set; }

        public bool LoyaltyEnable { get; set; }
    }
}
