/*
 * Pairing response for a Dojo terminal: it describes itself as Dojo and fills in the POS product
 * vendor, name and version.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Facade.Response
{
    public class DojoMachineResp : MachinePairBaseResp
    {
        public string ResellerId { get; set; }
        public string SoftwareHouseId { get; set; }
        public string TerminalId { get; set; }
        public string PosProductVendor { get; set; }
        public string PosProductName { get; set; }
        public string PosProductVersion { get; set; }

        public override string GetPairDescription()
        {
            return "Dojo";
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            PosProductVendor = "ZIITECH";
            // The product name depends on MachineType: RalvarioKiosk for a digital menu and
            // RalvarioPOS for anything else. The version comes from VersionUtils.
            PosProductName = MachineType == MachineTypeEnum.DigitalMenu ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
