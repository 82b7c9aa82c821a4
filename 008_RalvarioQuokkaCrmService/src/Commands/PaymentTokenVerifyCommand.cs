/*
 * Customer id and payment token that AuthService.PaymentTokenVerify sends by GET.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PaymentTokenVerifyCommand
    {
        public long customerId { get; set; }
        public string paymentToken { get; set; }
    }
}
