/*
 * Body posted by AuthService.SendVerifyCode, with a string type and an int scene.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class SendVerifyCodeCommand
    {
        public string loginCode { get; set; }
        public string type { get; set; }
        public int scene { get; set; }
    }
}
