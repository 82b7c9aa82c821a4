/*
 * Describes a business's printer setup. PrinterDeviceDTO holds the default printer numbers, drawer
 * and feed-line settings and a list of per-printer items. Each item's constructor sets all three
 * job list titles to "JOB LIST" and copies to 1, so the required title fields pass validation when
 * no value is given. PrinterDeviceItemReq adds three job list format numbers to an item.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{  	
	public class PrinterDeviceDTO
	{		
		public long BuzId { get; set; }

		public int DefaultPrinterIDNo { get; set; }

		public int MobileDefaultPrinterIDNo { get; set; }

		public int CheckListPrinterIDNo { get; set; }

		public string DefaultDrawerNo { get; set; }

		public bool SupportChinese { get; set; }

		public bool PrintLogoOnPOSPrinter { get; set; }

		[Required]
		public int FeedLinesBeforeCut { get; set; }

		[Required]
		public int FeedLinesBeforePringJob { get; set; }

		public IList<PrinterDeviceItemDTO> Items { get; set; }
	}

	public class PrinterDeviceItemDTO
	{
		public PrinterDeviceItemDTO()
		{
			PhoneOrderJobListTitle = "JOB LIST";
			QuickServiceJobListTitle = "JOB LIST";
			TableOrderJobListTitle = "JOB LIST";
			// Starts at one copy, so an item never begins with zero job list copies.
			JobListCopies = 1;
		}

		public int PrinterNo { get; set; }
             
        public bool Thermal { get; set; }
		[Required]
		public string ModelType { get; set; }
             
		[Required]
		public string PortType { get; set; }

		public string PortSetting { get; set; }

		public string PrinterName { get; set; }

		[Required]
		[MaxLength(50)]
		public string TableOrderJobListTitle { get; set; }

		[Required]
		[MaxLength(50)]
		public string QuickServiceJobListTitle { get; set; }

		[Required]
		[MaxLength(50)]
		public string PhoneOrderJobListTitle { get; set; }

		public bool JobListDuplicate { get; set; }

		public int JobListCopies { get; set; }

		public bool GoWithMessage { get; set; }

		public bool SupportGraphic { get; set; }

		public string PrinterNoDesc
		{
			get{
				// PrinterNo 3 gives "Printer 3".
				return "Printer " + PrinterNo.ToString();
			}
		}

		public string PortSettingDesc
		{
			get{
				// These two port types identify the printer by its installed name; any other port
				// shows PortSetting. The match is exact and case-sensitive against the strings
				// PrinterManifestDTO.List gives model "Other".
				if ((PortType == "Generic") || (PortType == "Generic Docoment(Label)"))
                    return PrinterName;
                return PortSetting;
			}
		}
	}

	public class PrinterDeviceItemReq : PrinterDeviceItemDTO
    {
        public int JobListFormatForPrinter { get; set; }

        public int JobListDescriptionforPrinter { get; set; }

		public int JobListSecondDescription { get; set; }
	}
}
