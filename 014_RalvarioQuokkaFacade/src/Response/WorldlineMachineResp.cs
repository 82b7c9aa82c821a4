/*
 * Holds settings for a terminal reached by host address and port. InitConfig ignores its flag and
 * overwrites IntegrationKey with a fixed value, along with the vendor, product name and version.
 */
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Response
{
    public class WorldlineMachineResp : MachinePairBaseResp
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
            // Both a non-null address and a non-zero port are needed for the address label;
            // otherwise the UNSET label is returned.
            if (EftPosAddress != null && EftPort != 0)
            {
                return string.Format("ANZ[{0}]", EftPosAddress);
            }
            return string.Format("ANZ[UNSET]");
        }

        public override void InitConfig(bool enableEftposProduce)
        {
            IntegrationKey = "<WORLDLINE_INTEGRATION_KEY>";
            PosProductVendor = "CALVOLOR";
            PosProductName = MachineType == MachineTypeEnum.KIOSK ? "RalvarioKiosk" : "RalvarioPOS";
            PosProductVersion = VersionUtils.GetVersion();
        }
    }
}
