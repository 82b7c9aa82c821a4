/*
 * Printer description with its number, model type, port setting, name and printer type, and no
 * print state.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrinterResp
    {
        public int PrinterNo { get; set; }

        public string ModelType { get; set; }

        public string PortSetting { get; set; }

        public string PrinterName { get; set; }

        public PrinterTypeEnum PrinterType { get; set; }
    }
}
