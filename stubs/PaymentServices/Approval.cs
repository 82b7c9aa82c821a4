// The payment stand-ins' rule for what the card holder or customer does, by the amount's cents.
namespace PaymentServices
{
    public static class Approval
    {
        /// <summary>
        /// Cents 51 are declined; every other amount is approved.
        /// </summary>
        public static bool Approves(long cents) => cents % 100 != 51;

        /// <summary>
        /// Cents 52: the Linkly terminal asks for the card holder's signature, which the POS accepts or declines.
        /// </summary>
        public static bool AsksSignature(long cents) => cents % 100 == 52;

        public static long Cents(decimal dollars) => (long)Math.Round(dollars * 100m);
    }
}
