// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: the requests the POS sends.
namespace Ralvario.Quokka.Common.PCEFTPOS.Model
{
    public abstract class EFTRequest
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }

    /// <summary>
    /// One purchase analysis tag, e.g. ("AMT", "1250").
    /// </summary>
    public class PadTag
    {
        public PadTag(string name, string data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; set; }

        public string Data { get; set; }
    }

    /// <summary>
    /// Holds only the fields this project uses; the SDK's transaction request has many more, such
    /// as Merchant and AmtCash, which are absent here.
    /// </summary>
    public class EFTTransactionRequest : EFTRequest
    {
        public TransactionType TxnType { get; set; } = TransactionType.PURCHASE;

        /// <summary>
        /// Dollars, e.g. 12.50.
        /// </summary>
        public decimal AmtPurchase { get; set; }

        public bool EnableTip { get; set; }

        public string TxnRef { get; set; }

        public string CurrencyCode { get; set; } = "AUD";

        public ReceiptCutModeType CutReceipt { get; set; }

        public ReceiptPrintModeType ReceiptAutoPrint { get; set; }

        public List<PadTag> PurchaseAnalysisData { get; set; } = new List<PadTag>();

        public override string ToString()
        {
            return "EFTTransactionRequest " + TxnType + " " + TxnRef;
        }
    }

    public class EFTGetLastTransactionRequest : EFTRequest
    {
        public EFTGetLastTransactionRequest(string txnRef)
        {
            TxnRef = txnRef;
        }

        public string TxnRef { get; set; }
    }

    public class EFTReprintReceiptRequest : EFTRequest
    {
        public ReceiptCutModeType CutReceipt { get; set; }

        public ReceiptPrintModeType ReceiptAutoPrint { get; set; }

        public string OriginalTxnRef { get; set; }
    }

    public class EFTSendKeyRequest : EFTRequest
    {
        public EFTPOSKey Key { get; set; }

        public string Data { get; set; }
    }
}
