namespace Ralvario.Quokka.Common.Config
{
    /// <summary>
    /// Fixed values shared by the Quokka services.
    /// </summary>
    public class QuokkaConstants
    {
        /// <summary>
        /// Prefix of an account pay order number; a channel payment whose order number starts
        /// with it pays an account order, not a sales order.
        /// </summary>
        public const string ACCOUNT_PAY_ORDER_PREX = "AP";

        /// <summary>
        /// Lock shared by the jobs that take online orders and their stock, so only one runs at a
        /// time.
        /// </summary>
        public static readonly object StockLockObject = new object();
    }
}
