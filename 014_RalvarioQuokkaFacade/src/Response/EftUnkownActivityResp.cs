/*
 * Pairs an EFT transaction ID with its decimal amount.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class EftUnkownActivityResp
    {
        public string? TransactionId { get; set; }
        
        public decimal Amount { get; set; }
    }
}
