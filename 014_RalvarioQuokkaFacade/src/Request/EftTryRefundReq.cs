/*
 * Asks for an EFT refund of Amount against an order number, naming the machine and the operator.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class EftTryRefundReq
    {        
        public string OrderNo { get; set; }
        public string MachineID { get; set; }
        public decimal Amount { get; set; }
        public string OpName { get; set; }
    }
}
