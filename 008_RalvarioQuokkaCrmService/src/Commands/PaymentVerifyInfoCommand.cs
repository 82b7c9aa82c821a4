/*
 * JSON body posted by the other PaymentTokenVerify overload, with member code, payment key and
 * amount.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PaymentVerifyInfoCommand
    {
        public string memberCode { get; set; }
        public string paymentKey { get; set; }
        public int amount { get; set; }
    }
}
