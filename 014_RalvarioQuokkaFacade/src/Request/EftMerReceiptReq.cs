/*
 * Carries a merchant receipt from an EFTPOS terminal, with its transaction ID, whether a signature
 * is needed, the sending machine and a sequence number.
 */
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    public class EftMerReceiptReq
    {
        
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public string MerchantReceipt { get; set; }        
        public bool SignatureRequired { get; set; }
        public string TransactionId { get; set; }
        public string MachineID { get; set; }
        public int Seq { get; set; }
    }
}
