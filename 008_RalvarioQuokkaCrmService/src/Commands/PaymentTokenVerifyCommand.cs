namespace Ralvario.Quokka.Crm.Service.Commands
{
    /// <summary>
    /// Command for checking a payment token for a customer.
    /// </summary>
    public class PaymentTokenVerifyCommand
    {
        private long customerId { get; set; }
        private string paymentToken { get; set; }
    }
}
