namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    /// <summary>
    /// Carries a terminal transaction result with a flag telling a new transaction apart from a
    /// status check.
    /// </summary>
    public class LinklyActiveDTO
    {
        /// <summary>
        /// Is new transaction (true) or a isActive (false)
        /// </summary>
        public bool IsNewTransaction { get; set; }

        public LinklyTransactionResp LinklyTransactionResp { get; set; }
    }
}
