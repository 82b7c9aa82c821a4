/*
 * Holds a device's print settings in the printerdevice table: default printer numbers for general,
 * mobile and check-list use, a drawer number, Chinese and logo options, feed line counts, and the
 * device's list of PrinterDeviceItem entries.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("printerdevice")]
    public class PrinterDevice : AbstractBuzIdEntity
    {
        public int DefaultPrinterIDNo { get; set; }

        public int MobileDefaultPrinterIDNo { get; set; }
        public int CheckListPrinterIDNo { get; set; }

        public string DefaultDrawerNo { get; set; }

        public bool SupportChinese { get; set; }

        public bool PrintLogoOnPOSPrinter { get; set; }

        public int FeedLinesBeforeCut { get; set; }

        public int FeedLinesBeforePringJob { get; set; }

        public IList<PrinterDeviceItem> PrinterItems { get; set; }
    }
}
