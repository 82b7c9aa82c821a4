/*
 * Holds pairing settings for a terminal reached by host address and port. InitConfig ignores its
 * flag and only fills in the vendor, product name and version, leaving the environment and pair
 * status untouched.
 */
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Response
{
    public class FiserveMachineResp : MachinePairBaseResp
    {
        public string? PosProductVendor { get; set; }

        public string? PosProductName { get; set; }

        public string? PosProductVersion { get; set; }

        public string? MachineID { get; set; }

        public string? EftPosAddress { get; set; }

        public int EftPort { get; set; }
        
        public string? IntegrationKey { get; set; } 

        public override string GetPairDescription()
        {
            // Both conditions are needed. An address with port 0, or a non-zero port with a null
            // address, falls back to the UNSET label.
            if (EftPosAddress != null && EftPort != 0)
            {
                return string.Format("Fiserv[{0}]", EftPosAddress);
            }
            return string.Format("Fiserv[UNSET]");
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            PosProductVendor = "CALVOLOR";
            PosProductName = MachineType == MachineTypeEnum.KIOSK ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
