/*
 * Printer summary with its number, name, port, an error count and a health level.
 */
namespace Ralvario.Quokka.Facade.Print
{
    public class PrinterItemVO
    {
        public int PrinterNo { get; set; }

        public string PrinterName { get; set; }

        public string PrinterPort { get; set; }

        public int ErrorCount { get; set; }

        public int HealthLevel { get; set; }
    }
}
