// One transaction of the Windcave stand-in, by the POS's TxnRef.
namespace PaymentServices
{
    public class WindcaveTxn
    {
        public string TxnType { get; set; }

        public string TxnRef { get; set; }

        public decimal Amount { get; set; }

        public DateTime Started { get; set; } = DateTime.Now;

        /// <summary>
        /// Set when the POS pressed the terminal's CANCEL button.
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// Why the transaction is declined at once (a refund with no purchase to match), or null.
        /// </summary>
        public string Refused { get; set; }

        /// <summary>
        /// The purchase a matched refund refers to.
        /// </summary>
        public WindcaveTxn Purchase { get; set; }

        /// <summary>
        /// What matched refunds have taken back from this purchase.
        /// </summary>
        public decimal Refunded { get; set; }

        public bool Complete { get; set; }

        public bool Approved { get; set; }

        public string ResultCode { get; set; }

        public string ResultText { get; set; }

        /// <summary>
        /// The terminal's reference of the transaction (Result.TR), which a matched refund names as DpsTxnRef.
        /// </summary>
        public string TerminalRef { get; set; }

        public string[] Receipt { get; set; }
    }
}
