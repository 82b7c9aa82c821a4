/*
 * One payment line: method name, decimal amount and surcharge.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class PosPayByReq
    {
        public string PaymentMethod { get; set; }
        public decimal Amount { get; set; }
        public decimal Surcharge { get; set; }
    }
}
