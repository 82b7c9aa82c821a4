/*
 * Query carrying a machine id and a flag for the device's built-in printer.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class PrintJobActiveQuery
    {
        public string MachineID { get; set; }
        public bool DeviceBuiltInPrint { get; set; }
    }
}
