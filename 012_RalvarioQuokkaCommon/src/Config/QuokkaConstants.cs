using System.Collections.Generic;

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
        /// Pay-by code of a cash payment.
        /// </summary>
        public const string CASH = "CASH";

        /// <summary>
        /// Lock shared by the jobs that take online orders and their stock, so only one runs at a
        /// time.
        /// </summary>
        public static readonly object StockLockObject = new object();

        /// <summary>
        /// Date format of the account-sales statements, year first so the text parses back as a
        /// date.
        /// </summary>
        public const string DATE_FORMAT_YYDDMM_DOT = "yyyy.MM.dd";

        /// <summary>
        /// Merchants whose order lists and reports leave out credit orders of zero amount without
        /// items (voided orders); empty unless the host adds merchant ids.
        /// </summary>
        public static readonly List<string> hideVoidMerchants = new List<string>();

        /// <summary>
        /// Web portal that requests no local endpoint matches are forwarded to; chosen at start by
        /// the region of the branch.
        /// </summary>
        public static string PROXY_WEB_URL;

        /// <summary>
        /// JSON file where the IoT registration job records that this device is registered.
        /// </summary>
        public static readonly string REGISTRATION_FILE = System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
            "Ralvario", "iot", "registration-status.json");
    }
}
