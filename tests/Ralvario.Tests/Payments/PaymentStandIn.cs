namespace Ralvario.Tests.Payments
{
    /// <summary>
    /// The payment web services' stand-in (stubs/PaymentServices) on a free port, for the tests of
    /// one class.
    /// </summary>
    public sealed class PaymentStandIn : StandIn
    {
        public PaymentStandIn() : base("PaymentServices", "/api/vs/eft/callback/none/display")
        {
        }
    }
}
