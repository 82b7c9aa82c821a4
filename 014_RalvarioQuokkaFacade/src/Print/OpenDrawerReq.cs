/*
 * Request data for opening a drawer: operator, machine, reason, business number, drawer number,
 * whether the device's built-in printer is used, and invoke type.
 */
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Print
{
    public class OpenDrawerReq
    {
        public string OpName { get; set; }

        public string MachineID { get; set; } 

        public string Reason { get; set; } 

        public string BusinessNo { get; set; } 

        public string DrawerNo { get; set; }

        public bool DeviceBuiltInPrint { get; set; } 

        public PrintInvokeTypeEnum printInvokeType { get; set; }
    }
}
