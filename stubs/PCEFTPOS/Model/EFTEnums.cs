// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: the option types its requests carry.
namespace Ralvario.Quokka.Common.PCEFTPOS.Model
{
    public enum TransactionType
    {
        PURCHASE = 'P',
        REFUND = 'R',
    }

    public enum ReceiptCutModeType
    {
        NO_CUT = '0',
        CUT = '1',
    }

    public enum ReceiptPrintModeType
    {
        POS = '0',
        PRINT = '1',
    }

    /// <summary>
    /// Keys the POS can press on the terminal.
    /// </summary>
    public enum EFTPOSKey
    {
        OkCancel = '0',
        SignAccepted = '1',
        SignDeclined = '2',
    }
}
