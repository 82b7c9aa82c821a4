/*
 * Carries a merchant settlement receipt to print for a machine, with a sequence number.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class EftSettlementPrintReq
    {
        public string MachineID { get; set; }
        public string MerchantReceipt { get; set; }
        public int Seq { get; set; }
    }
}
