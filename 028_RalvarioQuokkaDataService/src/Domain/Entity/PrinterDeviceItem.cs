/*
 * Configures one printer in the printerdeviceitem table. GetPrinterType maps the ModelType and
 * PortType strings to a PrinterTypeEnum. UsesEscPosGetPrintBytes and ValidatePrintScope are built
 * on that mapping, so a change to it shifts both. IsConfigCompelete only checks that the two
 * strings are present, and JobListCopies derives the number of job-list copies from a stored count
 * and the duplicate flag.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("printerdeviceitem")]
    public class PrinterDeviceItem : AbstractBaseEntity
    {
        [IdField]
        public int PrinterNo { get; set; }

        public bool Thermal { get; set; }

        public string ModelType { get; set; }

        public string PortType { get; set; }

        public string PortSetting { get; set; }

        public string PrinterName { get; set; }

        public string TableOrderJobListTitle { get; set; }
        public string QuickServiceJobListTitle { get; set; }
        public string PhoneOrderJobListTitle { get; set; }

        public bool JobListDuplicate { get; set; }

        /// <summary>
        /// Starts at 1, so an item that never sets JobListCopies yields 1, or 2 when
        /// JobListDuplicate is on.
        /// </summary>
        private int jobListCopies = 1;

        /// <summary>
        /// Values above 2 are returned unchanged. Otherwise JobListDuplicate forces 2 and writes it
        /// back to the field. For example, 1 with duplicate on gives 2, 3 gives 3, and 0 with
        /// duplicate off gives 0.
        /// </summary>
        public int JobListCopies
        {
            get
            {
                if (jobListCopies > 2)
                {
                    return jobListCopies;

                }

                if (JobListDuplicate)
                {
                    jobListCopies = 2;
                }

                return jobListCopies;
            }
            set
            {
                jobListCopies = value;

            }

        }

        public bool GoWithMessage { get; set; }

        public bool SupportGraphic { get; set; }

        /// <summary>
        /// Returns true only when both ModelType and PortType are non-blank. GetPrinterType still
        /// returns a type for blank values through its fallback branches.
        /// </summary>
        public bool IsConfigCompelete()
        {
            return !(string.IsNullOrWhiteSpace(this.ModelType) || string.IsNullOrWhiteSpace(this.PortType));

        }
        /// <summary>
        /// Returns false for the five label types. NET_LABEL_TSPL is also the NetLabel fallback, so
        /// every NetLabel item returns false, as does an "Other" item with an unmatched port, which
        /// maps to LOCAL_LABEL.
        /// </summary>
        public bool UsesEscPosGetPrintBytes()
        {
            var printerType = GetPrinterType();
            switch (printerType)
            {
                case PrinterTypeEnum.NET_LABEL:
                case PrinterTypeEnum.LOCAL_LABEL:
                case PrinterTypeEnum.NET_LABEL_TSPL:
                case PrinterTypeEnum.NET_LABEL_TSPL_XPRINTER:
                case PrinterTypeEnum.NET_LABEL_ZEBRA:
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// String matches are exact and case-sensitive, and each branch ends in a fallback, so
        /// unknown values still map to a type. Any ModelType other than "Other" or "NetLabel",
        /// including null, takes the last branch. For example, "Thermal" with "NET" gives NET_HPRT,
        /// and with "STAR" gives OTHER_HPRT.
        /// </summary>
        public PrinterTypeEnum GetPrinterType()
        {
            //ModelType
            // Thermal,NetLabel,Other
            //PortType
            // Thermal&NetLabel: NET  
            // Thermal: BlUETOOTH, BUILT-IN, Generic, STAR,OKI,
            // NetLabel: Zebra,HPRT   
            if (this.ModelType == "Other")
            {
                if (this.PortType == "BlUETOOTH")
                {
                    return PrinterTypeEnum.BLUETOOTH;
                }
                else if (this.PortType == "BUILT-IN")
                {
                    return PrinterTypeEnum.DEVICE_BUILT_IN;
                }
                else if (this.PortType == "NET")
                {
                    return PrinterTypeEnum.NET_OTHER;
                }

                else if (this.PortType == "Generic")
                {
                    return PrinterTypeEnum.LOCAL_GENERIC;
                }

                return PrinterTypeEnum.LOCAL_LABEL;
            }
            else if (this.ModelType == "NetLabel")
            {
                if (this.PortType == "Zebra")
                {
                    return PrinterTypeEnum.NET_LABEL_ZEBRA;
                }
                else if (this.PortType == "HPRT")
                {
                    return PrinterTypeEnum.NET_LABEL_TSPL;
                }
                else if (this.PortType == "XPrinter_TSPL")
                {
                    return PrinterTypeEnum.NET_LABEL_TSPL_XPRINTER;
                }


                // HPRT and any unmatched NetLabel port share this type.
                return PrinterTypeEnum.NET_LABEL_TSPL;
            }
            else
            {
                if (this.PortType == "BlUETOOTH")
                {
                    return PrinterTypeEnum.BLUETOOTH;
                }
                else if (this.PortType == "BUILT-IN")
                {
                    return PrinterTypeEnum.DEVICE_BUILT_IN;
                }
                else if (this.PortType == "NET")
                {
                    return PrinterTypeEnum.NET_HPRT;

                }

                return PrinterTypeEnum.OTHER_HPRT;

            }

        }

        /// <summary>
        /// Built-in printers serve only device printing, and every other type serves only
        /// non-device printing, so each item passes for exactly one value of devicePrint.
        /// </summary>
        public bool ValidatePrintScope(bool devicePrint)
        {
            if (devicePrint)
            {
                if (this.GetPrinterType() != PrinterTypeEnum.DEVICE_BUILT_IN)
                {
                    return false;
                }
            }
            else
            {
                if (this.GetPrinterType() == PrinterTypeEnum.DEVICE_BUILT_IN)
                {
                    return false;
                }
            }

            return true;

        }
    }
}
