// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: the messages the terminal returns.
namespace Ralvario.Quokka.Common.PCEFTPOS.Model
{
    public abstract class EFTResponse
    {
        public string Merchant { get; set; } = "00";

        public bool Success { get; set; }

        public string ResponseCode { get; set; } = "";

        public string ResponseText { get; set; } = "";
    }

    /// <summary>
    /// A prompt shown on the terminal, one entry a line.
    /// </summary>
    public class EFTDisplayResponse : EFTResponse
    {
        public string[] DisplayText { get; set; } = new[] { "" };
    }

    public class EFTReceiptResponse : EFTResponse
    {
        public string[] ReceiptText { get; set; } = new[] { "" };
    }

    public class EFTReprintReceiptResponse : EFTResponse
    {
        /// <summary>
        /// The transaction whose receipt this is.
        /// </summary>
        public string TxnRef { get; set; } = "";

        public string[] ReceiptText { get; set; } = new[] { "" };
    }

    public class EFTTransactionResponse : EFTResponse
    {
        public TransactionType TxnType { get; set; }

        public string TxnRef { get; set; } = "";

        public decimal AmtPurchase { get; set; }

        public decimal AmtTip { get; set; }

        public string CardType { get; set; } = "";

        /// <summary>
        /// Card name code the terminal reports (0 when unknown).
        /// </summary>
        public int CardName { get; set; }

        public string[] ReceiptText { get; set; } = new[] { "" };
    }

    public class EFTGetLastTransactionResponse : EFTResponse
    {
        public TransactionType TxnType { get; set; }

        public string TxnRef { get; set; } = "";

        public decimal AmtPurchase { get; set; }

        public decimal AmtTip { get; set; }

        public string CardType { get; set; } = "";

        public int CardName { get; set; }
    }
}
