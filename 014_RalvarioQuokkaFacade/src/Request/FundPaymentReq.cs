/*
 * One payment item within a member fund activity; Amount and Surcharge are integers, not decimals.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class FundPaymentReq
    {
        public string PaymentMethod { get; set; }
        public int Amount { get; set; }
        public string EFTPOSNote { get; set; }
        public int Surcharge { get; set; }
    }
}
