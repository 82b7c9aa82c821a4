/*
 * PrinterInstalledDTO carries a single printer name. PrinterManifestDTO.List builds a new list on
 * each call, pairing every supported model with each port type it accepts. It walks eleven model
 * names in a fixed order and adds one entry per port, so the result is grouped by model in that
 * order.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{  	
	public class PrinterInstalledDTO
	{
		public string PrinterName { get; set; }
	}

	public class PrinterManifestDTO
    {
		public string ModelType { get; set; }

		public string PortType { get; set; }

		public static IList<PrinterManifestDTO> List()
		{
			// Seven standard models come first, then Built-in, Bluetooth, Other and NetLabel; each
			// is matched below by exact string.
			List<string> typelist = new List<string>() { 
				"TP801", "TP805", "TP806", "TP809", "MLP2", "HM-E200", "PT562", "Built-in", "Bluetooth", "Other", "NetLabel" };
            IList<PrinterManifestDTO> printerlist = new List<PrinterManifestDTO>();
			
			// The total is 36 entries: 7 standard models × 4 ports = 28, plus 1 for Built-in, 1
			// for Bluetooth, 3 for Other and 3 for NetLabel.
			foreach (var s in typelist) {
                // Built-in and Bluetooth each get a single entry with a fixed port string.
                if(s == "Built-in")
                {
                    var printer = new PrinterManifestDTO
                        {
                            ModelType = s,
                            PortType = "BUILT-IN"
                    };
                    printerlist.Add(printer);
                    continue;
                }
				if(s == "Bluetooth")
                {
                    var printer = new PrinterManifestDTO
                        {
                            ModelType = s,
                            PortType = "BlUETOOTH"
                    };
                    printerlist.Add(printer);
                    continue;
                }
				// NetLabel gets three entries, one for each label port type.
				if(s=="NetLabel")
				{
					var printer = new PrinterManifestDTO
						{
							ModelType = s,
                            PortType = "Zebra"
                    };
                    printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "HPRT"
						};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "XPrinter_TSPL"
						};
					printerlist.Add(printer);
                    continue;
				}

				// Other gets the two Generic port types that PortSettingDesc treats as name-based,
				// plus NET.
				if (s == "Other")
				{
					var printer = new PrinterManifestDTO
					{
						ModelType = s,
						PortType = "Generic"
					};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "Generic Docoment(Label)"
						};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "NET"
						};
					printerlist.Add(printer);
					continue;
				}
				else
				{
					// Each remaining model gets NET, USB, LPT and COM in that order, so TP801
					// alone adds four entries.
					var printer = new PrinterManifestDTO
					{
						ModelType = s,
						PortType = "NET"
					};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "USB"
						};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "LPT"
						};
					printerlist.Add(printer);
					printer = new PrinterManifestDTO
						{
							ModelType = s,
							PortType = "COM"
						};
					printerlist.Add(printer);
					continue;
				}
            }
            return printerlist;
        }
    }
}
