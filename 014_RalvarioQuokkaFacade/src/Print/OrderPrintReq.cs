/*
 * Request data for printing an order: job kind, order number, item ID string, print-all flag,
 * machine, operator and built-in print flag, plus a split pay command held in a public field.
 */
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Commands;

namespace Ralvario.Quokka.Facade.Print
{
    public class OrderPrintReq
    {
        public SplitPayCommand PayCommand;

        public PrintJobKindEnum JobKind { get; set; }

        public string OrderNo { get; set; }

        public string ItemIDStr { get; set; }

        public bool PrintAll { get; set; }

        public string MachineID { get; set; } 

        public string OpName { get; set; } 

        public bool DeviceBuiltInPrint { get; set; } 
    }
}
